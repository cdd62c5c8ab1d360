/*
 * Gives the player countRewardGold coins (100 unless changed on the component) through the coin
 * manager each time the action runs.
 */
using ACCESS;
using ACCESS.Action;
using ACCESS.Attributes;
using Pirates.Tool;
using UnityEngine;

[Group("Pirates")]
public class RewardPlayerAction_1 : AccessActionBase
{
    public int countRewardGold = 100;

    public override void DoAction(params object[] data)
    {
        GameToolsFactory.GetCoinManager().AddCoins(countRewardGold);
    }
}
