/*
 * Calls one of Unity's GameObject messaging methods, with the same method name, on every object in
 * targets in array order.
 */
using Obvobex.AGUI.Action;
using Obvobex.AGUI.Attributes;
using UnityEngine;

/// <summary>
/// Usees for SendMessage/SendMessageUpwards/BroadcastMessage calls for GameObject.
/// </summary>
[Group("Messages")]
public class ObvobexGuiActionSendUnityMessage : ObvobexGUIActionBase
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
    public SendMessageOptions options = SendMessageOptions.DontRequireReceiver;

    public override void DoAction (params object[] data)
    {
        if (targets != null)
        {
            for (int i = targets.Length , cnt = 0; cnt < i; cnt++)
            {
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
