/*
 * Requests data over the message manager and waits for the matching answer. The constructor
 * registers for the response, then sends the request with requestData and itself as requester. The
 * handler ignores answers for any other requester and stores the first matching one. It then
 * unregisters and marks itself ready, so InProgres turns false. Until then GetData returns the
 * default of TAnsver.
 */
using System;
using ACCESS.Message;

namespace Game.Tool
{
    public class DataWaiter<TRequest,TAnsver> : IWaiter
    {
        string responceMsg;

        TAnsver dataElem;
        TRequest requestData;

        bool isReady = false;

        public DataWaiter(string getDataRequestMsg, TRequest requestData, string OnDataResponceMsg)
        {
            responceMsg = OnDataResponceMsg;
            // Registering before sending means an answer sent back during the MessageCall is still
            // received.
            Manager.MessageRegister<TAnsver, object>(this, OnDataResponceMsg, OnResponceHandler);
            Manager.MessageCall<TRequest, object>(this, getDataRequestMsg, requestData, this);
        }

        public TAnsver GetData()
        {
            return dataElem;
        }

        void OnResponceHandler(TAnsver data, object requester)
        {
            if (requester == null)
                return;
            if (!requester.Equals(this))
                return;
            dataElem = data;
            Manager.MessageUnRegister<TAnsver,object>(this, responceMsg, OnResponceHandler);
            isReady = true;
        }

        public bool InProgres()
        {
            return !isReady;
        }

    }
}
