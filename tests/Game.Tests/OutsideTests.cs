// Jobs of the social/purchase/anti-tamper part whose whole path is in the build.
using UnityEngine;
using WebPage;
using Xunit;

public class OutsideTests : PlayerTest
{
    [Fact]
    public void DemoFindsTheBuildFakeShowsItsWarningAndQuits()
    {
        var warning = new GameObject("warning");
        warning.SetActive(false);
        new GameObject("demo").AddComponent<Demo>().text = warning;

        // Run(2.9f) simulates 2.9 seconds, just short of the three-second delay, so the warning
        // must still be hidden.
        Run(2.9f);
        Assert.False(warning.activeSelf, "the check runs three seconds after the start");
        // Another 0.2 seconds crosses the three-second mark, so the warning object itself is now
        // active.
        Run(0.2f);
        Assert.True(warning.activeSelf, "a fake build shows the warning");
        Assert.False(Player.QuitRequested);
        // 2.1 seconds after the warning appears is past the two-second quit delay.
        Run(2.1f);
        Assert.True(Player.QuitRequested, "and quits two seconds later");
    }

    [Fact]
    public void VkCommunicatorGetsTheStartParamsFromThePage()
    {
        var page = new VkPage { viewerId = "7001", apiId = "42" };
        page.Open();
        var communicator = new GameObject("VkApp").AddComponent<VKCommunicator>();

        // Three frames let the communicator read the page's start parameters.
        Player.Step(3);

        Assert.Equal("7001", communicator.Params["viewer_id"]);
        Assert.Equal(page.AuthKey, communicator.Params["auth_key"]);
        Assert.Equal("42", communicator.Params["api_id"]);
        // Seven entries in all; only three are checked by value.
        Assert.Equal(7, communicator.Params.Count);
    }
}
