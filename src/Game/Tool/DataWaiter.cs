/*
 * Sends a request carrying only itself as requester and waits for the response addressed to it,
 * storing the data and unregistering when it arrives. Polling InProgres also enforces a limit of
 * waitRequestTime seconds after construction. Past that limit the waiter flags a TimeOut error and
 * unregisters, so a later answer is not received.
 */
using System;
using ACCESS.Message;
using UnityEngine;

namespace Game.Tool
{
    public class DataWaiter<T> : IWaiter
    {
        public const int waitRequestTime = 5;

        string responceMsg;

        T dataElem;

        bool isReady = false;
        bool isError = false;


        /// <summary>
        /// Time.time at construction plus waitRequestTime; Time.time is scaled game time, so a
        /// lowered timescale delays the timeout.
        /// </summary>
        float waitToTime;

        public TypeWaiterError Error;

        public DataWaiter(string getDataRequestMsg, string OnDataResponceMsg)
        {
            responceMsg = OnDataResponceMsg;
            Manager.MessageRegister<T, object>(this, OnDataResponceMsg, OnResponceHandler);
            Manager.MessageCall<object>(this, getDataRequestMsg, this);
            waitToTime = Time.time + waitRequestTime;           
        }

        public T GetData()
        {
            return dataElem;
        }

        public bool IsError
        {
            get { return isError; }
        }

        void OnResponceHandler(T data, object requester)
        {            
            if (requester == null)
                return;
            if (!requester.Equals(this))
                return;
            dataElem = data;
            Manager.MessageUnRegister<T, object>(this, responceMsg, OnResponceHandler);
            isReady = true;
        }
        

        /// <summary>
        /// The deadline is checked only here, so the timeout fires on the first poll past it.
        /// Example: built at Time.time 10, a poll at 15.2 sets the error and returns false, and
        /// every later call also returns false.
        /// </summary>
        public bool InProgres()
        {
            if (!isReady && !isError && Time.time > waitToTime)
            {
                isError = true;
                Error = TypeWaiterError.TimeOut;
                Manager.MessageUnRegister<T, object>(this, responceMsg, OnResponceHandler);
            }

            return !isReady && !isError;
        }
    }
}
