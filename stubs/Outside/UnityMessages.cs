// Part of the outside stand-ins (not any SDK's code): how outside code answers the game, as a
// plugin's or a web page's UnitySendMessage does: by name, to a GameObject found by name, on the
// main thread at the start of the next frame.
using UnityEngine;

static class UnityMessages
{
    internal static void Send(string gameObjectName, string methodName, string message)
    {
        Player.FromOutside(() =>
        {
            GameObject go = GameObject.Find(gameObjectName);
            if (go == null) Debug.LogError("SendMessage: object " + gameObjectName + " not found!");
            else go.SendMessage(methodName, message);
        });
    }
}
