/*
 * Maps each command type to a message key, which is its full type name plus "cmd", and routes
 * commands through ACCESS.Message.Manager under that key. BaseCommand<T> registers, unregisters
 * and sends handlers keyed by T. CommandWaiter sends a request and listens on the response type's
 * key. It accepts only a response whose requester equals its own, then unregisters and marks
 * itself ready. Callers poll InProgress until it returns false, then read GetData.
 */
using System;
using System.Collections.Generic;
 using System.Runtime.CompilerServices;
 using ACCESS.Message;

namespace ACCESS.Command
{
    public static class CommandNameCash
    {
        /// <summary>
        /// Filled on first use and never pruned, so each type's key string is built only once.
        /// </summary>
        private static Dictionary<Type, string> messageNameCash = new Dictionary<Type, string>();
        public static string ToStringGetFast(this Type typeMsg)
        {
            string result = string.Empty;
            // On a miss, TryGetValue leaves result null, and the assignment inside Add replaces it
            // before it is stored and returned; for example, Social.cmdReqGetOwnerInfo maps to
            // "Social.cmdReqGetOwnerInfocmd".
            if (!messageNameCash.TryGetValue(typeMsg, out result))
            {
                messageNameCash.Add(typeMsg, result = typeMsg.FullName + "cmd");
            }
            return result;
        }
    }

    public class BaseCommand<T> 
    {
        /// <summary>
        /// CommandWaiter sets this to itself; a responder must copy it into its response for the
        /// waiter to accept that response.
        /// </summary>
        public object requester;

        public static void AddListener(object listner, Manager.AllInOne<T> handler)
        {
            Manager.MessageRegister(listner, typeof(T).ToStringGetFast(), handler);
        }

        public static void RemoveListener(object listner, Manager.AllInOne<T> handler)
        {
            Manager.MessageUnRegister(listner, typeof(T).ToStringGetFast(), handler);
        }

        public static void CmdCall(object invoker, T elem)
        {
            Manager.MessageCall(invoker, typeof(T).ToStringGetFast(), elem);
        }

        public virtual void Call(object invoker, T elem)
        {
            ACCESS.Message.Manager.MessageCall(invoker, typeof(T).ToStringGetFast(), elem);
        }
    }

    public class CommandWaiter<TReqCmd, TRespCmd> : IWaiter where TReqCmd : BaseCommand<TReqCmd> where TRespCmd : BaseCommand<TRespCmd>
    {
        private TReqCmd req;
        private TRespCmd resp;
        private bool isReady = false;

        public CommandWaiter(TReqCmd req)
        {
            this.req = req;
            // The listener is added before Call, so a response raised synchronously during the
            // call is still caught.
            req.requester = this;
            BaseCommand<TRespCmd>.AddListener(this, OnResponceHandler);
            req.Call(this, req);
        }

        public TRespCmd GetData()
        {
            return resp;
        }

        private void OnResponceHandler(TRespCmd responce)
        {
            // Every waiter for this response type listens on the same key, so responses tagged for
            // another waiter are ignored here; req.requester is this waiter.
            if (!responce.requester.Equals(req.requester))
            {
                return;
            }
            resp = responce;
            BaseCommand<TRespCmd>.RemoveListener(this, OnResponceHandler);
            isReady = true;
        }

        /// <summary>
        /// Stays true indefinitely if no matching response ever arrives.
        /// </summary>
        public bool InProgress()
        {
            return !isReady;
        }
    }
}
