// Does Unity's part for the start: registers scene 0, the Logo splash, built from the real classes
// (a GameObject with a GUITexture and Logo, two blank placeholder textures), loads it on a
// 1200x800 screen and runs the player loop until Logo loads scene 1 or a frame limit.
using System;
using UnityEngine;

public static class Program
{
    /// Scene 0 as the scene file holds it: the fields are set before the object wakes.
    public static void BuildLogoScene()
    {
        var go = new GameObject("Logo");
        go.SetActive(false);
        GUITexture texture = go.AddComponent<GUITexture>();
        Logo logo = go.AddComponent<Logo>();
        logo.texs = new Texture[] { new Texture2D(1, 1) { name = "logo1" }, new Texture2D(1, 1) { name = "logo2" } };
        logo.logo = texture;
        go.SetActive(true);
    }

    public static int Main(string[] args)
    {
        int frameLimit = args.Length > 0 ? int.Parse(args[0]) : 3000;
        Player.SetScreen(1200, 800);
        Player.RegisterScene(0, "Logo", BuildLogoScene);
        Application.LoadLevel(0);
        Player.Step();

        GUITexture shown = UnityEngine.Object.FindObjectOfType<GUITexture>();
        Console.WriteLine("scene " + Application.loadedLevel + ": logo at " + shown.pixelInset + " on " + Screen.width + "x" + Screen.height);
        string last = "";
        int frames = 1;
        while (frames < frameLimit && Application.loadedLevel == 0)
        {
            frames += Player.Step();
            if (shown == null) break;
            string now = shown.texture.name + " alpha " + (shown.color.a < 0.01f ? "0" : shown.color.a > 0.99f ? "1" : "between");
            if (now != last) Console.WriteLine("t=" + Time.time.ToString("F2") + "s: " + now);
            last = now;
        }
        Console.WriteLine("t=" + Time.time.ToString("F2") + "s: loaded level " + Application.loadedLevel + " after " + frames + " frames");
        return Application.loadedLevel == 1 ? 0 : 1;
    }
}
