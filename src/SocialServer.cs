/*
 * Connects a TCP game client on a background thread, logs in with the owner's social identity, and
 * keeps the coin count in step with the server. Network callbacks add commands to a shared locked
 * list. A coroutine drains that list each frame and republishes the commands on the main thread as
 * invokeBaseCommand messages, which OnPlayerUpdateHandler consumes. The connect callback only sets
 * a flag; Update then starts pinging, draining and login on the main thread. Local coin changes
 * are sent as save commands, except while a server update is being applied.
 */
using System.Collections;
using System.Collections.Generic;
using ACCESS.Command;
using Obvobex.AGUI.Message;
using GServer;
using Pirates.Tool;
using Social;
using UnityEngine;
using Manager = Obvobex.AGUI.Message.Manager;

public class SocialServer : MonoBehaviour
{
    public const string invokeBaseCommand = "invokeBaseCommand";
    private GTCPClientUnity client;
    private string playerId;
    private bool enableSaveDataToServer = false;
    private System.Threading.Thread connector;
    /// <summary>
    /// Static and shared between network callbacks and the drain coroutine; every access locks on
    /// the list itself.
    /// </summary>
    private static List<GServer.IGCommand> receiveCommands = new List<IGCommand>();
    private bool _onConnectHandlerReceived;

    private IEnumerator Start()
    {
        yield return new WaitForEndOfFrame();
        
        client = new GTCPClientUnity();

        ComUpdatePlayerData.AddEvent(OnPlayerEventUpdateHandler);
        ComSocketConnect.AddEvent(OnConnectHandler);
        ComSocketDisconnect.AddEvent(OnDisconnectHandler);

        GError.OnError = OnError;
        Debug.LogWarning("connecting");
        // The connect call runs on its own thread, so the game frame is not blocked while it
        // connects.
        connector = new System.Threading.Thread(Connector);
        connector.Start();
        
        // Re-registers after every level load as well as immediately.
        SceneManager.AddOnLevelWasLoadListner(SybscribeToMsg);
        SybscribeToMsg();

        this.MakeMeDontDestroy(gameObject, false);
    }

    void Update()
    {
        if (this._onConnectHandlerReceived)
        {
            // The flag is cleared before the coroutines start, so each connect event starts them
            // exactly once.
            this._onConnectHandlerReceived = false;
            this.StartCoroutine(ping());
            StartCoroutine(CheckCommand());
            StartCoroutine(AuthAndLogin());
        }
    }

    void Connector()
    {
        client.Connect(ServerAddress.Host, ServerAddress.Port);
    }

    void SybscribeToMsg()
    {
        Manager.MessageRegister<IGCommand>(this, invokeBaseCommand, OnPlayerUpdateHandler);
        Manager.MessageRegister<CoinInfo>(this, CoinsCommand.UpdateCountCoins.ToString(), ClientUpdateCoinsInfoHandler);
    }

    void OnError(string err)
    {
        Debug.LogWarning("On server error: " + err);
    }

    void OnDisconnectHandler(ComSocketDisconnect com)
    {
        Debug.Log("On disconnect");
        lock (receiveCommands)
        {
            receiveCommands.Add(com);
        }
    }

    void OnConnectHandler(ComSocketConnect com)
    {
        Debug.LogWarning("On connect");
        // Runs from the network side, so only the flag is set here; the coroutines are started
        // later in Update.
        this._onConnectHandlerReceived = true;
    }

    IEnumerator ping()
    {
        while (true)
        {
            yield return new WaitForSeconds(9f);
            client.OnPingTimer();
        }
    }

    IEnumerator CheckCommand()
    {
        while (true)
        {
            yield return new WaitForEndOfFrame();
            lock (receiveCommands)
            {
                // Messages are dispatched while the lock is held, and Clear runs inside the same
                // lock, so a command added mid-drain waits for the next frame instead of being
                // lost.
                foreach (var com in receiveCommands)
                {
                    Manager.MessageCall(this, invokeBaseCommand, com);
                }
                receiveCommands.Clear();
            }
        }
    }

    void OnDestroy()
    {
        client.Close();
        // Waits at most 1000 ms for the connect thread to finish.
        connector.Join(1000);
    }

    IEnumerator AuthAndLogin()
    {
        yield return null;
        //request data about a player from his social net
        var waitOwnerInfo = new CommandWaiter<cmdReqGetOwnerInfo, cmdRespOwnerInfo>(new cmdReqGetOwnerInfo());
        // Polls once per frame until the owner-info response matching this waiter arrives.
        while (waitOwnerInfo.InProgress())
        {
            yield return null;
        }
        BaseSocialUser owner = waitOwnerInfo.GetData().ownerInfo;
        Debug.LogWarning("AuthAndLogin receive data: " + owner.socialId);
        playerId = owner.socialId;
        client.SendCommand(new ComGetPlayerDataRequest() { PlayerId = owner.socialId, PlayerPwd = owner.authKey });
    }

    void OnPlayerEventUpdateHandler(ComUpdatePlayerData com)
    {
        lock (receiveCommands)
        {
            receiveCommands.Add(com);
        }
    }

    void OnPlayerUpdateHandler(IGCommand cmd)
    {
        if (cmd is ComSocketDisconnect)
        {
            // Stops the ping, drain and login coroutines; Update starts them again on the next
            // connect event.
            StopAllCoroutines();
        }
        if (!(cmd is ComUpdatePlayerData))
        {
            return;
        }
        var com = (ComUpdatePlayerData)cmd;
        enableSaveDataToServer = true;

        Debug.LogWarning("Update player data: " + com.PlayerId + " " + com.PlayerMoney);
        var coin = GameToolsFactory.GetCoinManager();
        int myCoin = coin.GetCountCoins();
        // Saving is off while the local count is replaced, so coin-update messages raised by these
        // calls are not sent back to the server; for example, local 120 and server 80 gives cost
        // 120 to reach zero, then add 80.
        enableSaveDataToServer = false;
        coin.CostCoins(myCoin);
        coin.AddCoins(com.PlayerMoney);
        enableSaveDataToServer = true;
    }

    void ClientUpdateCoinsInfoHandler(CoinInfo coinInfo)
    {
        // Skips changes until the first server update has enabled saving, and skips them again
        // while that update is being applied.
        if (!enableSaveDataToServer)
        {
            return;
        }
        Debug.Log("update coins: " + coinInfo.count);
        client.SendCommand(new ComSaveData() { PlayerMoney = coinInfo.count, PlayerId = playerId });
    }
}
