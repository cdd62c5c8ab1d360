/*
 * On Awake, configures every Rigidbody on this object and its children: it optionally puts them to
 * sleep and sets their sleep thresholds.
 */
using UnityEngine;

[PrefabsInspector(typeof(SceneDynamics), "TORREDOR/Inspectors/Open/Dynamic objects Inspector", "TORREDOR/Inspectors/Add Dynamic objects Component", "Dynamics")]
public class SceneDynamics : MonoBehaviour
{
    public bool sleepOnAwake = true;
    public float sleepVelocity = 0.35f;
    public float sleepAngularVelocity = 0.14f;

    void Awake()
    {
        DeathObject dObject = GetComponent<DeathObject>();
        // Objects that also carry a DeathObject are left untouched.
        if (dObject == null)
        {
            Rigidbody[] bodyArray = gameObject.GetComponentsInChildren<Rigidbody>();
            foreach (Rigidbody body in bodyArray)
            {
                if (sleepOnAwake == true)
                    body.Sleep();
                // Thresholds apply even when sleepOnAwake is false.
                body.sleepVelocity = sleepVelocity;
                body.sleepAngularVelocity = sleepAngularVelocity;
            }
        }
    }
}
