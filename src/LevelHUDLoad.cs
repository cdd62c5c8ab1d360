/*
 * Gives the level-button logic of LevelHUDLoadNm a class name outside Pirates.Tool.
 */
using Pirates.Tool;
using UnityEngine;


public class LevelHUDLoad : LevelHUDLoadNm
{

}
