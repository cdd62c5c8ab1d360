/*
 * Throttles social-network API calls and forwards VK command requests to this handler's events.
 * Deferred calls are queued as VkQueueElem entries, and a coroutine started in Start runs at most
 * one every half second, in arrival order. Listeners for owner info, users info and item purchase
 * are added in Start and again after each level load. A log callback collects warning messages
 * into err until the handler is destroyed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Obvobex.n_Social;
using Obvobex.n_Vk.Message.Data;
using ACCESS.Message;
using ACCESS.Command;
using SocialNetwork.API;
using ACCESS.Data.Json;
using ACCESS.Attributes;
using System;

namespace Social.VK
{
    /// <summary>
    /// Stores a delegate and its requester so the call can run later; Execute passes the requester
    /// as the delegate's argument.
    /// </summary>
    public class VkQueueElem
    {
        Action<object> runAction;
        object requester;

        public VkQueueElem(Action<object> runActionDelegate, object requester)
        {
            runAction = runActionDelegate;
            this.requester = requester;
        }

        public void Execute()
        {
            runAction.Invoke(requester);
        }

    }




    [Group("SocialNet/Vk")]
    public class OnVkCommandHandler : AccessEventHandler
    {

        string err = string.Empty;
        Queue<VkQueueElem> queue = new Queue<VkQueueElem>();


        void Start()
        {
            StartCoroutine(SendApirequest());
            SceneManager.AddOnLevelWasLoadListner(Sybscrible);
            Sybscrible();

            AddLodCallBack();
        }

        internal override void AOnDestroy()
        {
            SceneManager.RemOnLevelWasLoadListner(Sybscrible);
            // Clearing the callback stops LogCallBackHandler from being called after this handler
            // is destroyed.
            Application.RegisterLogCallback(null);
        }

        /// <summary>
        /// Runs at Start and after every level load, adding the three command listeners each time.
        /// </summary>
        void Sybscrible()
        {
            BaseCommand<cmdReqGetOwnerInfo>.AddListener(this, GetOwnerHandler);
            BaseCommand<cmdReqGetUsersInfo>.AddListener(this, GetUserInfoHandler);
            BaseCommand<Purchase.cmdReqBuyItem>.AddListener(this, OnPurchaseHandler);
                        
        }    
        
        /// <summary>
        /// Only enqueues the call; it runs from SendApirequest at the earliest on the next
        /// half-second tick.
        /// </summary>
        public void OnExecuteApiRequestHandler(VkQueueElem request)
        {
            queue.Enqueue(request);
        }

        /// <summary>
        /// Loops for the component's lifetime. With three entries queued, the last runs about 1.5
        /// seconds later. An element is dequeued before Execute, so one that throws is removed, and
        /// the exception ends this coroutine.
        /// </summary>
        IEnumerator SendApirequest()
        {
            while (true)
            {
                yield return new WaitForSeconds(0.5f);
                if (queue.Count > 0)
                {                                        
                    queue.Dequeue().Execute();                    
                }
            }
        }

        void GetUserInfoHandler(cmdReqGetUsersInfo obj0)
        {
            OnEvent(obj0);
        }

        void GetOwnerHandler(cmdReqGetOwnerInfo obj0)
        {
            OnEvent(obj0);
        }

        void OnPurchaseHandler(Purchase.cmdReqBuyItem obj0)
        {
            Debug.Log("OnPurchaseHandler");
            OnEvent(obj0);
        }

        void AddLodCallBack()
        {            
            Application.RegisterLogCallback(LogCallBackHandler);
        }

        /// <summary>
        /// Only warnings are kept, each appended on a new line, so err keeps growing while the
        /// callback is registered.
        /// </summary>
        void LogCallBackHandler(string condition, string stackTrace, LogType type)
        {
            if (type != LogType.Warning)
                return;            
            err += "\n" + condition;
        }
    }
}
