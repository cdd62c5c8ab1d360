/*
 * Sets a rigidbody's isKinematic flag to the configured value when triggered; with no body set,
 * nothing happens.
 */
using Obvobex.AGUI.Action;
using Obvobex.AGUI.Attributes;
using UnityEngine;

/// <summary>
/// Simple kinematic setter.
/// </summary>
[Group("Rigidbody")]
public class ObvobexGuiActionSetIsKinematic : ObvobexGUIActionBase
{
    public Rigidbody body;
    public bool isKinematic;

    public override void DoAction (params object[] data)
    {
        if (body != null)
            body.isKinematic = isKinematic;
    }
}
