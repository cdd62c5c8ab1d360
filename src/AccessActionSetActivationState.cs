/*
 * Turns renderers and colliders on, off, or to the opposite of each one's current state, either on
 * the handler alone or on the handler and all its children. The renderer and collider parts are
 * set independently, and None skips a part.
 */
using ACCESS.Action;
using UnityEngine;

/// <summary>
/// Set colliider and/or renderer activation flag.
/// </summary>
[ACCESS.Attributes.Group("Activate")]
public class AccessActionSetActivationState : ACCESS.Action.AccessActionBase
{
    public ActionOnOff setRenderer;
    public bool childrensRenderers;

    public ActionOnOff SetCollider;
    public bool childrensColliders;

    /// <summary>
    /// The child renderer and collider arrays are filled on first use and then reused, so children
    /// added or activated later are not affected.
    /// </summary>
    Renderer[] _renderers;
    Renderer _renderer;

    Collider[] _colliders;

    public override void DoAction(params object[] data)
    {
        #region Renderer
        if (setRenderer != ActionOnOff.None)
        {
            // The single renderer is cached once found. It is fetched even in children mode but
            // only used outside it.
            if (!_renderer)
                _renderer = handler._Renderer(true);

            if (childrensRenderers)
            {
                // GetComponentsInChildren includes the handler's own object and, by default, skips
                // inactive children.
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
                    // PingPong flips each renderer on its own, so a mix of on and off renderers
                    // stays mixed, just inverted.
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
            // Unlike the renderer, the single collider is looked up again on every trigger and
            // never cached.
            Collider collider = handler._Collider(false);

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
