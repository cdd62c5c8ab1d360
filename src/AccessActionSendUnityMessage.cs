/*
 * Calls one of Unity's GameObject messaging methods, with the same method name, on every object in
 * targets in array order.
 */
using UnityEngine;

/// <summary>
/// Usees for SendMessage/SendMessageUpwards/BroadcastMessage calls for GameObject.
/// </summary>
[ACCESS.Attributes.Group("Messages")]
public class AccessActionSendUnityMessage : ACCESS.Action.AccessActionBase
{
    public enum UnityMessageType
    {
        SendMessage,
        SendMessageUpwards,
        BroadcastMessage
    }

    public string message;
    public UnityMessageType messageType;
    public GameObject[] targets;
    /// <summary>
    /// With this default, a target that has no matching method is skipped without an error.
    /// </summary>
    public SendMessageOptions options = SendMessageOptions.DontRequireReceiver;

    public override void DoAction (params object[] data)
    {
        if (targets != null)
        {
            for (int i = targets.Length , cnt = 0; cnt < i; cnt++)
            {
                // SendMessage reaches the target's own components, SendMessageUpwards also reaches
                // its parents, and BroadcastMessage also reaches its children.
                switch (messageType)
                {
                case UnityMessageType.SendMessage:
                    targets[cnt].SendMessage(message, options);
                    break;
                case UnityMessageType.SendMessageUpwards:
                    targets[cnt].SendMessageUpwards(message, options);
                    break;
                case UnityMessageType.BroadcastMessage:
                    targets[cnt].BroadcastMessage(message, options);
                    break;
                }
            }
        }
    }
}
