/*
 * Spawns a copy of source, or of a random randomSource entry, and places it under parentTo with
 * the configured local position, rotation and scale. The copy is remembered so it can be destroyed
 * by a timer or by the next trigger.
 */
using Obvobex.AGUI.Action;
using Obvobex.AGUI.Attributes;
using UnityEngine;

using Random = UnityEngine.Random;

/// <summary>
/// Instantiate any game object.
/// </summary>
[Group("Object")]
public class ObvobexGuiActionInstantiate : ObvobexGUIActionBase
{
    public GameObject source;
    public GameObject[] randomSource;
    public Transform parentTo;
    public Vector3 localPosition;
    public Vector3 localRotation;
    public Vector3 localScale = Vector3.one;

    public bool destroyByTimer = false;
    public bool destroyByNextEvent = false;
    public float destroyAfter;

    GameObject _lastInstance;

    public override void DoAction(params object[] data)
    {
        // With destroyByNextEvent, a trigger that finds the last copy still alive only destroys
        // it, so triggers alternate between spawning and destroying.
        if (_lastInstance && destroyByNextEvent)
        {
            Destroy(_lastInstance);
            return;
        }

        // The random pick is used only with two or more entries and stays in source.
        if (randomSource != null && randomSource.Length > 1)
            source = randomSource[Random.Range(0, randomSource.Length)];

        if (source)
        {
            GameObject newObj = Instantiate(source) as GameObject;

            Transform transform = newObj.transform;
            if (parentTo)
                transform.parent = parentTo;

            transform.localPosition = localPosition;
            transform.localRotation = Quaternion.Euler(localRotation);
            transform.localScale = localScale;

            _lastInstance = newObj;

            if (destroyByTimer)
                Destroy(newObj, destroyAfter);
        }
    }
}
