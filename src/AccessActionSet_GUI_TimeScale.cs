/*
 * Writes timeScale into the static AccessEventHandler.TimeScale, which all event handlers share;
 * the default of 0 applies unless it is changed in the inspector.
 */
using UnityEngine;

/// <summary>
/// Sets access event system time scale. Do not affect to the UnityEngine.Time!
/// </summary>
[ACCESS.Attributes.Group("Time")]
public class AccessActionSet_GUI_TimeScale : ACCESS.Action.AccessActionBase
{
    #region Public Members

    public float timeScale = 0f;

    #endregion

    #region ACCESS Action implementation

    public override void DoAction(params object[] data)
    {
        AccessEventHandler.TimeScale = timeScale;
    }

    #endregion
}
