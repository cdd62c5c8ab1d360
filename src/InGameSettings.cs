/*
 * Waits for the end of the first frame, then writes GameLevelsManager's campaign-and-level text
 * into the assigned label.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class InGameSettings : MonoBehaviour
{

    public AccessTextScript levelNumberLabel;

    protected IEnumerator Start()
    {
        yield return new WaitForEndOfFrame();
        levelNumberLabel.SetText(GameLevelsManager.GetCompanyAndLevelNumber());
    }
}
