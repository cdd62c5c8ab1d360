/*
 * Sets a rigidbody's isKinematic flag to the configured value when triggered; with no body set,
 * nothing happens.
 */
using UnityEngine;

/// <summary>
/// Simple kinematic setter.
/// </summary>
[ACCESS.Attributes.Group("Rigidbody")]
public class AccessActionSetIsKinematic : ACCESS.Action.AccessActionBase
{
    public Rigidbody body;
    public bool isKinematic;

    public override void DoAction (params object[] data)
    {
        if (body != null)
            body.isKinematic = isKinematic;
    }
}
