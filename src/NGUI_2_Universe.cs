/*
 * Forwards NGUI input events from this object to MessageManager as messages named "NGUI/" plus the
 * event name. Each message carries the event value, if there is one, and this GameObject as the
 * sender. For each event, its own flag decides whether the message goes to target or through the
 * untargeted overload.
 */
using UnityEngine;
using Obvobex.Vizio.Runtime;

[AddComponentMenu("NGUI/UNIVERSE/Forward Events")]
public class NGUI_2_Universe : MonoBehaviour
{
    /// <summary>
    /// Receiver used only for events whose flag is set; if it is null, those events fall back to
    /// the untargeted send.
    /// </summary>
    public GameObject target;
    /// <summary>
    /// Each flag selects targeted delivery for one event; all default to false, so by default every
    /// event is sent untargeted.
    /// </summary>
    public bool onHover   = false;
    public bool onPress   = false;
    public bool onClick   = false;
    public bool onSelect  = false;
    public bool onDrag    = false;
    public bool onDrop    = false;
    public bool onInput   = false;
    public bool onSubmit  = false;
    /// <summary>
    /// Values are cast to object to pass as message parameters; for example, hovering with onHover
    /// true and a target set sends NGUI/OnHover with true and this GameObject to target.
    /// </summary>
    void OnHover              (bool isOver) { if (onHover && target != null)   MessageManager.instance.SendMessage(target, "NGUI/OnHover",  (object)isOver, (object)gameObject); else MessageManager.instance.SendMessage("NGUI/OnHover",  (object)isOver, (object)gameObject); }
    void OnPress              (bool pressed){ if (onPress && target != null)   MessageManager.instance.SendMessage(target, "NGUI/OnPress",  (object)pressed, (object)gameObject); else MessageManager.instance.SendMessage("NGUI/OnPress",  (object)pressed, (object)gameObject); }
    /// <summary>
    /// Click and submit carry no value, so only the sender GameObject is passed.
    /// </summary>
    void OnClick              (){ if (onClick && target != null)               MessageManager.instance.SendMessage(target, "NGUI/OnClick",                     (object)gameObject); else MessageManager.instance.SendMessage("NGUI/OnClick",                     (object)gameObject); }
    void OnSelect             (bool selected){ if (onSelect && target != null) MessageManager.instance.SendMessage(target, "NGUI/OnSelect",  (object)selected, (object)gameObject); else MessageManager.instance.SendMessage("NGUI/OnSelect",  (object)selected, (object)gameObject); }
    void OnDrag               (Vector2 delta) { if (onDrag && target != null)  MessageManager.instance.SendMessage(target, "NGUI/OnDrag",  (object)delta,   (object)gameObject); else MessageManager.instance.SendMessage("NGUI/OnDrag",  (object)delta,   (object)gameObject); }
    void OnDrop               (GameObject go) { if (onDrop && target != null)  MessageManager.instance.SendMessage(target, "NGUI/OnDrop",  (object)go,      (object)gameObject); else MessageManager.instance.SendMessage("NGUI/OnDrop",  (object)go,      (object)gameObject); }
    void OnInput              (string text){ if (onInput && target != null)    MessageManager.instance.SendMessage(target, "NGUI/OnInput", (object)text,    (object)gameObject); else MessageManager.instance.SendMessage("NGUI/OnInput", (object)text,    (object)gameObject); }
    void OnSubmit             (){ if (onSubmit && target != null)              MessageManager.instance.SendMessage(target, "NGUI/OnSubmit",                   (object)gameObject); else MessageManager.instance.SendMessage("NGUI/OnSubmit",                   (object)gameObject); }
}
