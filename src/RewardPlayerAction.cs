/*
 * GUI action that adds countRewardGold coins, 100 by default, through the coin manager each time
 * it fires.
 */
using Obvobex.AGUI.Action;
using Obvobex.AGUI.Attributes;
using Obvobex.AGUI.MonoBehaviours;
using Pirates.Tool;
using UnityEngine;

[Group("Pirates")]
public class RewardPlayerAction : ObvobexGUIActionBase
{
    public int countRewardGold = 100;

    public override void DoAction(params object[] data)
    {
        GameToolsFactory.GetCoinManager().AddCoins(countRewardGold);
    }
    
}
