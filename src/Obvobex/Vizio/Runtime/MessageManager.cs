/*
 * Sends a named message with its arguments to graphs: to every enabled VizioComponent, to one, or to
 * those on one GameObject. A graph starts the entries it keys by that message name.
 */
using System.Linq;
using UnityEngine;

namespace Obvobex.Vizio.Runtime
{
    public class MessageManager
    {
        public static readonly MessageManager instance = new MessageManager();

        public static void SendMsg(string msg, params object[] args)
        {
            foreach (VizioComponent graph in VizioComponent.enabledGraphs.ToList())
                if (graph != null)
                    graph.OnMessage(msg, args);
        }

        public static void SendMsg(VizioComponent target, string msg, params object[] args)
        {
            if (target != null)
                target.OnMessage(msg, args);
        }

        public void SendMessage(GameObject target, string msg, params object[] args)
        {
            foreach (VizioComponent graph in target.GetComponents<VizioComponent>())
                graph.OnMessage(msg, args);
        }

        public void SendMessage(string msg, params object[] args)
        {
            SendMsg(msg, args);
        }
    }
}
