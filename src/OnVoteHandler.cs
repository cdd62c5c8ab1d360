/*
 * Offers a vote prompt widget from an object that survives scene loads and re-registers for the
 * vote buttons after each level load. A prompt is possible only when no cancel or confirm is
 * stored, the network is reachable, the game is in play, and any Late delay has passed. An
 * eligible check starts a timer, and the widget is instantiated on the first eligible check after
 * that timer ends. Resuming from pause after the widget was shown sends Vote_RewardPlayer.
 */
using System.Collections;
using ACCESS.Attributes;
using Obvobex.AGUI.FSM;
using Obvobex.AGUI.Message;
using UnityEngine;

[Group ("Pirates/GUI")]
public class OnVoteHandler : AccessEventHandler
{
    /// <summary>
    /// PlayerPrefs keys: canceled records that a choice was made, and late holds a Unix-seconds
    /// time before which no timer is started.
    /// </summary>
    const string canceled = "voteCanceled";
    const string late = "voteLate";

    public GameObject widgetPrefab;
    public GameObject widgetPrefabLight;

    bool isActive;
    bool showAfterLoadScene;

    /// <summary>
    /// Delay in seconds before the widget becomes due; WaitForSeconds runs on scaled time.
    /// </summary>
    public float timeShowAfterRunGame = 300;
    
    void Start()
    {
        this.MakeMeDontDestroy(gameObject, false);
        SceneManager.AddOnLevelWasLoadListner(Sybscrible);
        // Runs once now for the current scene, as well as after each later load.
        Sybscrible();
    }
    
    internal override void AOnDestroy()
    {
        Desybscrible();
    }

    void Sybscrible()
    {
        Manager.MessageRegister(this, Obvobex.AGUI.Message.MessageNamesExtender.ConvertToString(Obvobex.AGUI.Message.Name.Vote_Button_Canceled), OnVoteCanceled);
        Manager.MessageRegister(this, Obvobex.AGUI.Message.MessageNamesExtender.ConvertToString(Obvobex.AGUI.Message.Name.Vote_Button_Confirm), OnvoteConfirm);
        Manager.MessageRegister(this, Obvobex.AGUI.Message.MessageNamesExtender.ConvertToString(Obvobex.AGUI.Message.Name.Vote_Button_Late), OnVoteLast);
        StartCoroutine(OnLevelLoadUpdate());
    }

    void Desybscrible()
    {
        Manager.MessageUnRegister(this, Obvobex.AGUI.Message.MessageNamesExtender.ConvertToString(Obvobex.AGUI.Message.Name.Vote_Button_Canceled), OnVoteCanceled);
        Manager.MessageUnRegister(this, Obvobex.AGUI.Message.MessageNamesExtender.ConvertToString(Obvobex.AGUI.Message.Name.Vote_Button_Confirm), OnvoteConfirm);
        Manager.MessageUnRegister(this, Obvobex.AGUI.Message.MessageNamesExtender.ConvertToString(Obvobex.AGUI.Message.Name.Vote_Button_Late), OnVoteLast);
    }

    IEnumerator OnLevelLoadUpdate()
    {
        yield return new WaitForEndOfFrame();  
        CheckInstance();
    }



    void CheckInstance()
    {
        // OnVoteCanceled and OnvoteConfirm both set this key, so either button stops every later
        // prompt; the stored value is never read.
        if (PlayerPrefs.HasKey(canceled))        
            return;
        
        if (Application.internetReachability == NetworkReachability.NotReachable)
            return;

        if (!FSMCore.GetStateCondition(FSMStates.Game_InPlay))
            return;
        
        // Set by WaitBeforeShow, so the widget appears at the next check after the delay, that is
        // the next level load, not when the timer ends.
        if (showAfterLoadScene)
        {
            Instance();
            showAfterLoadScene = false;
            return;
        }        

        float lateTime = PlayerPrefs.GetFloat(late, 0);
        // Example: pressing Late at Unix time 1000 stores 87400, so checks return here until the
        // clock passes that value.
        if (lateTime > (float)(System.DateTime.UtcNow - new System.DateTime(1970, 1, 1)).TotalSeconds)
            return;
        
        StartCoroutine(WaitBeforeShow());
    }

    void Instance()
    {
        isActive = true;
        if (LightUtil.IsLightVersion())
        {
            Instantiate(widgetPrefabLight);
        }
        else
        {
            Instantiate(widgetPrefab);
        }
    }

    IEnumerator WaitBeforeShow()
    {
        yield return new WaitForSeconds(timeShowAfterRunGame);
        showAfterLoadScene = true;
    }

    /// <summary>
    /// Only a resume (pause false) after the widget was instantiated sends the reward, and clearing
    /// isActive makes it one reward per shown widget.
    /// </summary>
    protected void OnApplicationPause(bool pause)
    {
        if(!isActive)
            return;
        if (pause)
            return;
        Manager.MessageCall(this, Obvobex.AGUI.Message.MessageNamesExtender.ConvertToString(Obvobex.AGUI.Message.Name.Vote_RewardPlayer));
        isActive = false;
    }

    void OnVoteCanceled()
    {
        PlayerPrefs.SetInt(canceled, 0);
    }

    void OnvoteConfirm()
    {
        PlayerPrefs.SetInt(canceled, 1);
    }

    void OnVoteLast()
    {
        // Stores now plus 86400 seconds, which postpones the prompt by a day.
        PlayerPrefs.SetFloat(late, (float)(System.DateTime.UtcNow - new System.DateTime(1970, 1, 1)).TotalSeconds + 60*60*24); //day
    }
}
