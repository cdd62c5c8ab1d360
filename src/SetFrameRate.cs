/*
 * Sets the application's target frame rate to 40 on Awake.
 */
using UnityEngine;

public class SetFrameRate : MonoBehaviour
{
    void Awake()
    {
        Application.targetFrameRate = 40;
    }
}
