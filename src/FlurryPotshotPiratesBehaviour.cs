/*
 * Exposes the most recently awakened instance as a static singleton and ties analytics sessions to
 * the application lifecycle. Start waits for the end of the first frame, passes its own object to
 * MakeMeDontDestroy, and then, if enabled, starts a session and does the same for the objects
 * named "FlurryAndroidManager" and "prime[31]". Gaining focus starts a session, and losing focus
 * or quitting stops it, but only while the component is enabled.
 */
using System.Xml.Serialization;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FlurryPotshotPiratesBehaviour : MonoBehaviour
{
    private static FlurryPotshotPiratesBehaviour instance;

    public bool EnableDebugAds = false;

    public static FlurryPotshotPiratesBehaviour Instance {
        get { return instance; }
    }

    void Awake ()
    {
        // Each Awake overwrites the static field, so a later instance replaces an earlier one as
        // Instance.
        instance = this;
    }

    IEnumerator Start ()
    {
        // Start runs as a coroutine, so this work happens only after the first frame finishes
        // rendering.
        yield return new WaitForEndOfFrame ();

        this.MakeMeDontDestroy (this.gameObject, false);
        
        if (this.enabled)
        {
            FlurryPotshotPirates.StartSession(this.EnableDebugAds);
            
            GameObject famgo = GameObject.Find("FlurryAndroidManager");
            famgo.GetComponent<FlurryAndroidManager> ().MakeMeDontDestroy (famgo, false);

            this.MakeMeDontDestroy ( GameObject.Find ( "prime[31]" ), false );
        }
    }

    void OnApplicationFocus (bool focus)
    {
        if (this.enabled)
        {
            if (focus)
            {
                FlurryPotshotPirates.StartSession(this.EnableDebugAds);
            }
            else
            {
                FlurryPotshotPirates.StopSession();
            }
        }
    }

    void OnApplicationQuit ()
    {
        if (this.enabled)
        {
            FlurryPotshotPirates.StopSession();
        }
    }
}
