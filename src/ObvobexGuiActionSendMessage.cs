/*
 * Sends message, then every entry of moreMessages, through Manager.MessageCall with the handler's
 * GameObject as sender. A per-frame counter stops runaway message chains.
 */
using Obvobex.AGUI.Action;
using Obvobex.AGUI.Attributes;
using Obvobex.AGUI.Message;
using UnityEngine;

/// <summary>
/// Sends the event message to the MessageChannel.
/// </summary>
[Group("Messages")]
public class ObvobexGuiActionSendMessage : ObvobexGUIActionBase
{
    public Name message;
    public Name[] moreMessages;

    [HideInInspector]
    public bool moreMessageNamesFoldoutOpen;

    int _lastFrame = 0;
    int _loopCount = 0;

    public override void DoAction(params object[] data)
    {
        // Counts triggers within one rendered frame; the call that finds the count above 1000
        // logs an error, quits the player or pauses the editor, and sends nothing.
        if (_lastFrame == Time.renderedFrameCount)
        {
            if (_loopCount > 1000)
            {
                Debug.LogError(string.Format("Infinity loop detected! Sender : {0}, Message : {1}", handler.gameObject.name, message.ToString()));

                if (!Application.isEditor)
                    Application.Quit();
                else
                    Debug.Break();
                return;
            }
            _loopCount++;
        }
        else
        {
            _lastFrame = Time.renderedFrameCount;
            _loopCount = 1;
        }

        Manager.MessageCall(handler.gameObject, message.ToString());

        if (moreMessages != null)
        {
            for (int i = moreMessages.Length, cnt = 0; cnt < i; cnt++)
                Manager.MessageCall(handler.gameObject, moreMessages[cnt].ToString());
        }
    }
}
