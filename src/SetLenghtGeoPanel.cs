/*
 * Sizes the slide panel's scroll range from a level count: posYMin becomes countLevelsInScreen
 * minus the count, then the panel is rebuilt. The count comes from the SetLevelsCount message or,
 * on the bonus campaign click, from the number of bonus campaigns.
 */
using UnityEngine;
using Obvobex.AGUI.GUI;
using Obvobex.AGUI.Message;
using Pirates.Tool;

public class SetLenghtGeoPanel : MonoBehaviour
{
    private AccessSlidePanelScript slidePanel;

    public int countLevelsInScreen = 3;

    protected void Awake()
    {
        slidePanel = GetComponent<AccessSlidePanelScript>();

        Manager.MessageRegister<int>(this, LevelHUDLoadNm.SetLevelsCount, SetLenghtPanelSize);
        Manager.MessageRegister(this, Name.Click_Campaign_Bonus.ConvertToString(), Bonus);
    }

    private void SetLenghtPanelSize(int size)
    {
        // With 3 levels per screen and 10 levels, posYMin becomes -7.
        slidePanel.posYMin = countLevelsInScreen - size;
        slidePanel.Recreate();
    }

    private void Bonus()
    {
        int count = GameLevelsManager.GetAllCompaignInfo().FindAll((c) => c.type == TypeCompaignLevel.Bonus).Count;

        slidePanel.posYMin = countLevelsInScreen - count;
        slidePanel.Recreate();
    }
}
