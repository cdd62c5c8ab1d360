/*
 * Plays the intro splash. Awake shows the first texture fully transparent, two thirds of the
 * screen wide at a 2.5:1 aspect and centred. The Start coroutine then fades it in and out, swaps
 * to the second texture, fades that in and out, and loads scene index 1. Each fade runs as its own
 * Fade coroutine, and Start only waits fixed two-second intervals rather than for a fade to end.
 */
using UnityEngine;
using System.Collections;

public class Logo : MonoBehaviour {
    public Texture[] texs;
    public GUITexture logo;
    private Color color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
    private Color color2 = new Color(1.0f, 1.0f, 1.0f, 1.0f);
    private float SCwidth;
    private float SCheight;
    private float LGwidth;
    private float LGheight;
    private float px;
    private float py;
    private int fadeId;

    void Awake()
    {

        // texs must hold at least two textures, since Start later switches to texs[1].
        logo.texture = texs[0];
        logo.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);

        SCwidth = Screen.width;
        SCheight = Screen.height;

        // On a 1200×800 screen the logo is 800×320, and the centring below puts its corner at px =
        // 600 - 400 = 200 and py = 400 - 160 = 240.
        LGwidth = (SCwidth / 3) * 2;
        LGheight = LGwidth / 2.5f;

        px = (SCwidth / 2) - (LGwidth / 2);
        py = (SCheight / 2) - (LGheight / 2);

        logo.pixelInset = new Rect(px, py, LGwidth, LGheight);
    }

    IEnumerator Start()
    {
        yield return new WaitForSeconds(2);
	
        StartCoroutine(Fade(color, color2, 0.008f));
        yield return new WaitForSeconds(2);
        StartCoroutine(Fade(color2, color, 0.1f));
        yield return new WaitForSeconds(2);
	
        logo.texture = texs[1];
	
        StartCoroutine(Fade(color, color2, 0.01f));
        yield return new WaitForSeconds(2);
        StartCoroutine(Fade(color2, color, 0.1f));
        yield return new WaitForSeconds(2);
	
        Application.LoadLevel(1);
    }

    /// <summary>
    /// Each fixed-update step moves a toward b by the speed fraction of the remaining gap, so the
    /// change slows near b; 0.1 closes far faster than 0.008.
    /// </summary>
    IEnumerator Fade(Color a, Color b, float speed)
    {
        // A newer fade takes over logo.color, so this one ends once another has started.
        int id = ++fadeId;
        while (a != b && id == fadeId)
        {
            yield return new WaitForFixedUpdate();
            a = Color.Lerp(a, b, speed);
            logo.color = a;
        }
    }

    void Update()
    {
    }
}
