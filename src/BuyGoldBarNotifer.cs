/*
 * Shows a gold count in a child text label: on Awake and after every level load it registers for
 * the RefrechGold shop message and fetches the label again, then writes each received count
 * followed by receiveMessage.
 */
using UnityEngine;
using Obvobex.AGUI.Message;
using Pirates.Tool;

public class BuyGoldBarNotifer : MonoBehaviour
{
    public string receiveMessage = string.Empty;

    AccessTextScript label;

    protected void Awake()
    {
        SceneManager.AddOnLevelWasLoadListner(OnlevelWasLoaded);
        Sybscrible();
    }

    protected void OnDestroy()
    {
        SceneManager.RemOnLevelWasLoadListner(OnlevelWasLoaded);
    }

    void OnlevelWasLoaded()
    {
        Sybscrible();
    }

    void Sybscrible()
    {
        Manager.MessageRegister<int>(this, ShopCommand.RefrechGold.ToString(), RefrechGoldHandler);
        label = GetComponentInChildren<AccessTextScript>();
    }

    void RefrechGoldHandler(int count)
    {
        // The label may be missing, for example before it exists in the hierarchy, so updates are
        // skipped rather than dereferencing null.
        if (label != null)
            label.SetText(count.ToString() + " " + receiveMessage);
    }
}
