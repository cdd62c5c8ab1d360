/*
 * Checks the logo splash: scene 0, built by Program.BuildLogoScene, shows a GUITexture that starts
 * transparent, fades in, swaps to its second texture, then loads scene 1 and destroys scene 0's
 * objects.
 */
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class StartTests : PlayerTest
{
    [Fact]
    public void LogoSplashFadesBothTexturesThenLoadsSceneOne()
    {
        Player.RegisterScene(0, "Logo", Program.BuildLogoScene);
        Application.LoadLevel(0);
        Player.Step();
        GUITexture shown = Object.FindObjectOfType<GUITexture>();
        Logo logo = Object.FindObjectOfType<Logo>();

        Assert.Equal(new Rect(200, 240, 800, 320), shown.pixelInset);
        Assert.Equal("logo1", shown.texture.name);
        Assert.Equal(0f, shown.color.a);

        // Run times add up: by 3 s alpha passes 0.1, at 7.5 s logo2 shows in scene 0, and by 11.5
        // s scene 1 is loaded.
        Run(3f);
        Assert.True(shown.color.a > 0.1f, "the first texture fades in after two seconds");
        Run(4.5f);
        Assert.Equal("logo2", shown.texture.name);
        Assert.Equal(0, Application.loadedLevel);

        Run(4f);
        Assert.Equal(1, Application.loadedLevel);
        Assert.True(logo == null, "scene 0's objects are gone with the load");
    }
}
