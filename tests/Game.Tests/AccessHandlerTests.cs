using ACCESS.FSM;
using UnityEngine;
using Xunit;

public class AccessHandlerTests : PlayerTest
{
    [Fact]
    public void ClickOnTheObjectRunsTheClickActions()
    {
        var camGo = new GameObject("GuiCamera");
        Camera cam = camGo.AddComponent<Camera>();
        cam.orthographic = true;
        cam.orthographicSize = 400;
        camGo.transform.position = new Vector3(0, 0, -10);
        camGo.AddComponent<AccessGuiCamera>();

        var button = new GameObject("Button");
        button.SetActive(false);
        button.AddComponent<BoxCollider>().size = new Vector3(100, 100, 1);
        button.AddComponent<AccessBase>();
        AccessOnClick click = button.AddComponent<AccessOnClick>();
        AccessActionSetFSMState set = button.AddComponent<AccessActionSetFSMState>();
        set.state = FSMStates.AIM_ON;
        typeof(ACCESS.Action.AccessActionBase).GetField("handler", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(set, click);
        button.SetActive(true);
        FSMCore.SetStateActive(FSMStates.AIM_OFF, this);

        Player.SetMouse(600, 400, 0);
        Player.Step(2);
        Player.SetMouse(600, 400);
        Player.Step(2);
        Assert.True(FSMCore.IsActive(FSMStates.AIM_ON));
    }
}
