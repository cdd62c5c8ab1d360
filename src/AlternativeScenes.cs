/*
 * Holds a second list of scenes; a CannonBallsSceneController that points at this object reads
 * its scenes from here instead of its own.
 */
using UnityEngine;

public class AlternativeScenes : MonoBehaviour
{
    [SerializeField]
    CannonBallsSceneController.Scene[] scenes;

    public CannonBallsSceneController.Scene[] GetScenes
    {
        get { return scenes; }
    }
}
