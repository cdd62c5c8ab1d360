/*
 * Keeps this object across scene loads and sets the target frame rate on Awake. After each level
 * load it can also reset every DeathObject's awakeLevel to 1.
 */
using UnityEngine;

public class PhysicsController : MonoBehaviour
{
    public bool useOldPhysics = false;
    public int targetFrameRate = 30;
    void Awake()
    {
        DontDestroyOnLoad(gameObject);
        Application.targetFrameRate = targetFrameRate;
    }

    void OnLevelWasLoaded(int level)
    {
        if (useOldPhysics)
        {
            foreach (DeathObject deathObject in FindObjectsOfType(typeof(DeathObject)) as DeathObject[])
            {
                deathObject.awakeLevel = 1;
            }
        }
    }
}
