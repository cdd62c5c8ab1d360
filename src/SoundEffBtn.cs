/*
 * Gives SoundEffBtnNm's sound toggle a class name outside Pirates.BtnHandlers.
 */
using UnityEngine;
using Pirates.BtnHandlers;

public class SoundEffBtn : SoundEffBtnNm {

}
