/*
 * At the end of the first frame after Start, enables every AccessTextScript found on this object
 * or its children.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class CampaignWidget : MonoBehaviour
{
    void Start()
    {
        StartCoroutine(Activate());
    }

    IEnumerator Activate()
    {
        yield return new WaitForEndOfFrame();
        AccessTextScript[] all = GetComponentsInChildren<AccessTextScript>();
        foreach (var item in all)
        {
            item.enabled = true;
        }
    }
}
