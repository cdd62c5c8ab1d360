/*
 * Keeps a single persistent AutoCtrl and links coin purchases to the Android side. PayCoins hands
 * a product id to the current Unity activity's Pay method, and Success turns a product id string
 * into a coin reward credited through the shared coin manager.
 */
using UnityEngine;
using Pirates.Tool;
using Obvobex.AGUI;
using Obvobex.AGUI.Message;
using Obvobex.AGUI.FSM;
using Obvobex.AGUI.Animations;
using Obvobex.AGUI.Console;
using ACCESS.Message;
using Obvobex.AGUI.VisualEffects;
using xmLibrary;
using Obvobex.AGUI.HTML;
using static CannonBallsSceneController;
using Obvobex.AGUI.Slots.Items;
using Obvobex.AGUI.Inventory.Wallet;
using Slots;
using ACCESS.Message.Events;
using ACCESS.VizioRuntimeScripts;
using ACCESS.NetDataRuntimeScript;

public class AutoCtrl : MonoBehaviour
{

    /// <summary>
    /// Set by the first instance to run Awake, so other code can reach it through the class.
    /// </summary>
    public static AutoCtrl instance; //A reference to our game control script so we can access it statically.

    void Start()
    {

    }

    void Awake()
    {
        //if not, set instance to this
        if (instance == null)
        {

            instance = this;
            // Keeps the object alive across scene loads so the static reference stays valid.
            DontDestroyOnLoad(this);

            //If instance already exists and it's not this:
        }

        else
        {
            // Any later copy removes its whole game object, which leaves one instance.
            Destroy(gameObject);
        }
    }


    // Update is called once per frame
    void Update()
    {

    }
    /// <summary>
    /// Shared by all instances; while it is false, PayCoins does nothing.
    /// </summary>
    public static bool canbuy = true;
    public void PayCoins(int id)
    {
        if (canbuy)
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jo.Call("Pay", id.ToString());
            }
        }


    }
    public void Success(string id)
    {
        // Ids other than "0" to "3" fall through and add nothing; for example, "2" credits 2000
        // coins.
        switch (id)
        {
            case "0":
                AddCoins(300);
                break;
            case "1":
                AddCoins(600);
                break;
            case "2":
                AddCoins(2000);
                break;
            case "3":
                AddCoins(5000);
                break;
        }
    }

    private void AddCoins(int rewardCoinsCount)
    {
        GameToolsFactory.GetCoinManager().AddCoins(rewardCoinsCount);
    }



}
