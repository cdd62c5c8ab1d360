/*
 * Turns renderers and colliders on, off, or to the opposite of each one's current state, either on
 * the handler alone or on the handler and all its children. The renderer and collider parts are
 * set independently, and None skips a part.
 */
using Obvobex.AGUI.Action;
using Obvobex.AGUI.Attributes;
using UnityEngine;

/// <summary>
/// Set colliider and/or renderer activation flag.
/// </summary>
[Group("Activate")]
public class ObvobexGuiActionSetActivationState : ObvobexGUIActionBase
{
    public ActionOnOff setRenderer;
    public bool childrensRenderers;

    public ActionOnOff SetCollider;
    public bool childrensColliders;

    /// <summary>
    /// The child renderer and collider arrays are filled on first use and then reused.
    /// </summary>
    Renderer[] _renderers;
    Renderer _renderer;

    Collider[] _colliders;

    public override void DoAction(params object[] data)
    {
        #region Renderer
        if (setRenderer != ActionOnOff.None)
        {
            if (!_renderer)
                _renderer = handler.renderer;

            if (childrensRenderers)
            {
                if (_renderers == null)
                    _renderers = handler.GetComponentsInChildren<Renderer>();

                int count = _renderers.Length;

                if (setRenderer != ActionOnOff.PingPong)
                {
                    for (int i = 0; i < count; i++)
                        _renderers[i].enabled = (setRenderer == ActionOnOff.On);
                }
                else
                {
                    for (int i = 0; i < count; i++)
                        _renderers[i].enabled = !_renderers[i].enabled;
                }
            }
            else
            {
                if (setRenderer != ActionOnOff.PingPong)
                {
                    if (_renderer != null)
                        _renderer.enabled = setRenderer == ActionOnOff.On;
                }
                else
                {
                    if (_renderer != null)
                        _renderer.enabled = !_renderer.enabled;
                }
            }
        }
        #endregion

        #region Collider
        if (SetCollider != ActionOnOff.None)
        {
            Collider collider = handler.collider;

            if (childrensColliders)
            {
                if (_colliders == null)
                    _colliders = handler.GetComponentsInChildren<Collider>();

                int count = _colliders.Length;

                if (SetCollider != ActionOnOff.PingPong)
                {
                    for (int i = 0; i < count; i++)
                        _colliders[i].enabled = SetCollider == ActionOnOff.On;
                }
                else
                {
                    for (int i = 0; i < count; i++)
                        _colliders[i].enabled = !_colliders[i].enabled;
                }
            }
            else
            {
                if (SetCollider != ActionOnOff.PingPong)
                {
                    if (collider != null)
                        collider.enabled = SetCollider == ActionOnOff.On;
                }
                else
                {
                    if (collider != null)
                        collider.enabled = !collider.enabled;
                }
            }
        }
        #endregion
    }
}
