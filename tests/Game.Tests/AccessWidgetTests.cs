// The ACCESS GUI widgets, each built as a scene would hold it: an orthographic GUI camera, the fonts
// and atlases holder, an inactive GUI root filling the 1200x800 screen with the widget tree under
// it, then activated; input through Player, frames stepped.
using System;
using System.Collections.Generic;
using System.Text;
using ACCESS.Message;
using AccessBmFont;
using UnityEngine;
using Xunit;

public class AccessWidgetTests : PlayerTest
{
    Camera cam;
    AccessGUIScript gui;

    public AccessWidgetTests()
    {
        Manager.ClearListeners();
        AccessEventHandler.TimeScale = 1f;
    }

    static Material Mat() { return new Material(Shader.Find("GUI")); }

    // A bitmap font of 20 px lines: every glyph 8x16 and 10 px of advance, the space included.
    static string FontXml()
    {
        var chars = new StringBuilder();
        foreach (char c in " abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789")
            chars.AppendFormat("<char id=\"{0}\" x=\"0\" y=\"0\" width=\"8\" height=\"16\" xoffset=\"1\" yoffset=\"2\" xadvance=\"10\" page=\"0\" chnl=\"15\"/>", (int)c);
        return "<font><info size=\"20\"/><common lineHeight=\"20\" scaleW=\"64\" scaleH=\"64\"/><pages><page id=\"0\" file=\"f.png\"/></pages><chars>"
            + chars + "</chars><kernings/></font>";
    }

    // The camera, the resources and an inactive GUI root; Open() activates the root.
    GameObject Root(GUISkin skin = null)
    {
        var camGo = new GameObject("GuiCamera");
        cam = camGo.AddComponent<Camera>();
        cam.orthographic = true;
        camGo.transform.position = new Vector3(0, 0, -10);
        camGo.AddComponent<AccessGuiCamera>();

        var res = new GameObject("GuiResources");
        res.SetActive(false);
        AccessFontsScript fonts = res.AddComponent<AccessFontsScript>();
        fonts.fontMaterial = Mat();
        fonts.fonts.Add(new FontData { name = "normal", texture = new Texture2D(64, 64), infoFile = Player.TextAsset("normal", FontXml()) });
        AccessGUIAtlasesScript atlases = res.AddComponent<AccessGUIAtlasesScript>();
        atlases.atlasMaterial = Mat();
        res.SetActive(true);

        var go = new GameObject("GUI");
        go.SetActive(false);
        gui = go.AddComponent<AccessGUIScript>();
        gui.guiCamera = cam;
        gui.skin = skin ?? ScriptableObject.CreateInstance<GUISkin>();
        gui.fonts = fonts;
        gui.guiAtlases = atlases;
        gui.fill = AccessLayoutScript.Fill.ALL;
        gui.material = Mat();
        return go;
    }

    void Open() { gui.gameObject.SetActive(true); }

    static T Node<T>(Component parent, string name, Action<T> set = null) where T : AccessLayoutScript
    {
        var go = new GameObject(name);
        go.transform.parent = parent.transform;
        T node = go.AddComponent<T>();
        node.material = Mat();
        if (set != null) set(node);
        return node;
    }

    // World position of a screen point on the GUI plane (camera 1 unit high over 800 px).
    static Vector2 World(float x, float y, float w = 1200, float h = 800) { return new Vector2((x - w / 2) / (h / 2), (y - h / 2) / (h / 2)); }

    static void Near(Vector2 expected, Vector3 actual)
    {
        Assert.True(Mathf.Abs(expected.x - actual.x) < 1e-3f && Mathf.Abs(expected.y - actual.y) < 1e-3f, "expected " + expected + ", was " + actual);
    }

    static GUIStyle Styled(GUIStyle s, int border, params Texture2D[] normalHoverActive)
    {
        s.border = new RectOffset(border, border, border, border);
        s.normal.background = normalHoverActive[0];
        if (normalHoverActive.Length > 1) s.hover.background = normalHoverActive[1];
        if (normalHoverActive.Length > 2) s.active.background = normalHoverActive[2];
        return s;
    }

    static Texture2D Tex(int w = 16, int h = 16) { return new Texture2D(w, h); }

    [Fact]
    public void LayoutPlacesNestedNodesByTheirRectsAndAgainWhenTheScreenChanges()
    {
        Root();
        AccessPanelScript a = Node<AccessPanelScript>(gui, "A", n =>
        {
            n.width = 50; n.widthUnits = AccessLayoutScript.Units.PERCENTS; n.height = 200;
            n.alignHorizontal = AccessLayoutScript.AlignHorizontal.RIGHT; n.padding = 10; n.addCollider = true;
        });
        AccessPanelScript b = Node<AccessPanelScript>(a, "B", n =>
        {
            n.fill = AccessLayoutScript.Fill.X; n.height = 50; n.heightUnits = AccessLayoutScript.Units.PERCENTS;
            n.alignVertical = AccessLayoutScript.AlignVertical.BOTTOM;
        });
        AccessPanelScript c = Node<AccessPanelScript>(gui, "C", n =>
        {
            n.width = 100; n.height = 100; n.alignHorizontal = AccessLayoutScript.AlignHorizontal.CENTER;
            n.alignVertical = AccessLayoutScript.AlignVertical.CENTER; n.pivot = new Vector2(-1, -1); n.zOrderInc = 3;
        });
        Open();
        Player.Step(1);

        // A: x 600..1200, y 600..800, padded by 10 -> centre (900, 700); B fills A's x, lower half.
        Near(World(900, 700), a.transform.position);
        Near(World(900, 655), b.transform.position);
        Assert.Equal(-0.001f, a.transform.localPosition.z, 5);
        // C: centred 100x100, its origin on the bottom-left corner; zOrderInc sets its depth.
        Near(World(550, 350), c.transform.position);
        Assert.Equal(-0.003f, c.transform.localPosition.z, 5);
        // A collider the size of A's padded rect (580x180 px) with a kinematic body.
        Near(new Vector2(580 / 400f, 180 / 400f), a.GetComponent<BoxCollider>().size);
        Assert.True(a.GetComponent<Rigidbody>().isKinematic);
        Assert.Equal(4, c.GetComponent<MeshFilter>().sharedMesh.vertices.Length);

        Player.SetScreen(800, 600);
        Player.Step(1);
        Near(World(600, 500, 800, 600), a.transform.position);
        Near(World(600, 455, 800, 600), b.transform.position);
    }

    [Fact]
    public void TablePutsRowsTopDownAndCellsLeftToRight()
    {
        Root();
        AccessTableScript table = Node<AccessTableScript>(gui, "Table", t => { t.rowHeight = 50; t.colWidth = 100; t.colSpacing = 10; });
        var cells = new List<AccessCellScript>();
        for (int r = 0; r < 2; r++)
        {
            AccessRowScript row = Node<AccessRowScript>(table, "Row");
            cells.Add(Node<AccessCellScript>(row, "Cell"));
            cells.Add(Node<AccessCellScript>(row, "Cell", c => c.colSpan = r + 1));
        }
        Open();

        // Cells are 100 wide after 10 px spacing, a cell spanning two columns takes both widths and
        // the spacing between them, and the table sizes itself to its widest row: 340x100, top left.
        Assert.Equal(new[] { "Cell11", "Cell12", "Cell21", "Cell22" }, cells.ConvertAll(c => c.name));
        Near(World(170, 750), table.transform.position);
        Near(World(60, 775), cells[0].transform.position);
        Near(World(170, 775), cells[1].transform.position);
        Near(World(60, 725), cells[2].transform.position);
        Near(World(225, 725), cells[3].transform.position);
    }

    [Fact]
    public void StyledBoxGetsANineSliceMeshAndSwitchesItsLookWithItsState()
    {
        var skin = ScriptableObject.CreateInstance<GUISkin>();
        Texture2D normal = Tex(), hover = Tex();
        Styled(skin.box, 4, normal, hover).hover.textColor = Color.red;
        Root(skin);
        AccessStylePanelScript box = Node<AccessStylePanelScript>(gui, "Box", n => { n.width = 200; n.height = 100; });
        AccessTextScript text = Node<AccessTextScript>(box, "Text", t => { t.usePercents = false; t.size = 20; t.text = "ab"; });
        AccessImageScript image = Node<AccessImageScript>(gui, "Image", n => n.texture = Tex(32, 16));
        Open();

        Mesh mesh = box.GetComponent<MeshFilter>().sharedMesh;
        Assert.Equal(16, mesh.vertices.Length);
        Assert.Equal(54, mesh.triangles.Length);
        float rx = gui.ratioScreenToWorld.x;
        // Corners at +-100 px, inner lines 4 px in; the border's UVs 4/16 in.
        Assert.Equal(-100 * rx, mesh.vertices[0].x, 5);
        Assert.Equal(-96 * rx, mesh.vertices[1].x, 5);
        Assert.Equal(96 * rx, mesh.vertices[2].x, 5);
        Assert.Equal(0.25f, mesh.uv[1].x, 5);
        Assert.Same(normal, box.GetComponent<MeshRenderer>().material.mainTexture);

        box.State = AccessStyleState.HOVER;
        Assert.Same(hover, box.GetComponent<MeshRenderer>().material.mainTexture);
        Assert.Equal(Color.red, text.color);

        // The image's quad takes the texture's size.
        Vector3[] quad = image.GetComponent<MeshFilter>().sharedMesh.vertices;
        Assert.Equal(4, quad.Length);
        Assert.Equal(32 * rx, quad[2].x - quad[0].x, 5);
    }

    [Fact]
    public void TextGetsOneGlyphQuadPerCharacterWrapsAlignsAndReportsItsSize()
    {
        Root();
        AccessTextScript free = Node<AccessTextScript>(gui, "Free", t => { t.usePercents = false; t.size = 20; t.text = "abc"; });
        AccessTextScript wrapped = Node<AccessTextScript>(gui, "Wrapped", t =>
        {
            t.usePercents = false; t.size = 40; t.text = "abc ab"; t.width = 70; t.height = 100;
            t.isWordWrap = true; t.textAlignHorizontal = AccessLayoutScript.AlignHorizontal.RIGHT;
        });
        Open();

        // Unsized text takes its size from the glyph advances and the line height.
        Assert.Equal(new Vector2(30, 20), free.TextSize);
        Assert.Equal(12, free.GetComponent<MeshFilter>().sharedMesh.vertices.Length);

        // Twice the font size: "abc" (60 px) fits 70, the space breaks the line, "ab" goes right.
        Assert.Equal(new Vector2(60, 80), wrapped.TextSize);
        Vector3[] v = wrapped.GetComponent<MeshFilter>().sharedMesh.vertices;
        Assert.Equal(20, v.Length);
        float rx = gui.ratioScreenToWorld.x;
        Assert.Equal(wrapped.GetCharPos(0).y - 40, wrapped.GetCharPos(4).y, 3);
        Assert.Equal(wrapped.GetCharPos(1).x, wrapped.GetCharPos(4).x, 3);
        Assert.Equal(v[0].x + 20 * rx, v[12].x, 4);
        Assert.Equal(40, wrapped.GetLineWidth(1), 3);
    }

    // A 200x100 button or checkbox in the screen's centre, with a collider.
    void Center(AccessLayoutScript n)
    {
        n.width = 200; n.height = 100; n.addCollider = true;
        n.alignHorizontal = AccessLayoutScript.AlignHorizontal.CENTER;
        n.alignVertical = AccessLayoutScript.AlignVertical.CENTER;
    }

    [Fact]
    public void ButtonSendsDownHeldAndUpAndShowsNormalHoverActive()
    {
        var skin = ScriptableObject.CreateInstance<GUISkin>();
        Texture2D normal = Tex(), hover = Tex(), active = Tex();
        Styled(skin.button, 4, normal, hover, active);
        Root(skin);
        AccessButtonScript button = Node<AccessButtonScript>(gui, "Button", n =>
        {
            Center(n);
            n.buttonDownMessageName = MessageName.Click_FireButton;
            n.buttonMessageName = MessageName.Click_HelpButton;
            n.buttonUpMessageName = MessageName.Click_ShopButton;
        });
        Open();
        var log = new List<string>();
        Manager.MessageRegister<AccessButtonBaseScript>(this, MessageName.Click_FireButton, b => { Assert.Same(button, b); log.Add("down"); });
        Manager.MessageRegister<AccessButtonBaseScript>(this, MessageName.Click_HelpButton, b => log.Add("held"));
        Manager.MessageRegister<AccessButtonBaseScript>(this, MessageName.Click_ShopButton, b => log.Add("up"));
        Material mat = button.GetComponent<MeshRenderer>().material;

        Player.SetMouse(0, 0);
        Player.Step(2);
        Assert.Equal(AccessStyleState.NORMAL, button.State);
        Player.SetMouse(600, 400);
        Player.Step(1);
        Assert.Equal(AccessStyleState.HOVER, button.State);
        Assert.Same(hover, mat.mainTexture);
        Player.SetMouse(600, 400, 0);
        Player.Step(2);
        Assert.Equal(AccessStyleState.ACTIVE, button.State);
        Assert.Same(active, mat.mainTexture);
        Assert.Equal(new[] { "down", "held", "held" }, log);

        // Released off the button: the up message still comes, and the button goes back to normal.
        Player.SetMouse(0, 0);
        Player.Step(1);
        Assert.Equal(new[] { "down", "held", "held", "up" }, log);
        Assert.Equal(AccessStyleState.NORMAL, button.State);
        Assert.Same(normal, mat.mainTexture);
    }

    [Fact]
    public void ClickTogglesACheckboxAndSendsItsMessage()
    {
        var skin = ScriptableObject.CreateInstance<GUISkin>();
        Texture2D off = Tex(), on = Tex(), onHover = Tex();
        Styled(skin.toggle, 2, off).onNormal.background = on;
        skin.toggle.onHover.background = onHover;
        Root(skin);
        AccessCheckboxScript box = Node<AccessCheckboxScript>(gui, "Checkbox", n => { Center(n); n.checkChangedMessageName = MessageName.Click_HelpButton; });
        AccessCheckButtonScript check = Node<AccessCheckButtonScript>(box, "Check", n => n.fill = AccessLayoutScript.Fill.ALL);
        Open();
        var sent = new List<bool>();
        Manager.MessageRegister<AccessCheckboxScript>(this, MessageName.Click_HelpButton, c => sent.Add(c.IsChecked));
        Material mat = check.GetComponent<MeshRenderer>().material;

        Player.SetMouse(600, 400, 0);
        Player.Step(1);
        Assert.Empty(sent);
        Assert.Equal(AccessStyleState.NORMAL_PRESSED, check.State);
        Player.SetMouse(600, 400);
        Player.Step(1);
        Assert.Equal(new[] { true }, sent);
        Assert.Equal(AccessStyleState.CHECKED_HOVER, check.State);
        Assert.Same(onHover, mat.mainTexture);
        Player.SetMouse(0, 0);
        Player.Step(1);
        Assert.Equal(AccessStyleState.CHECKED, check.State);
        Assert.Same(on, mat.mainTexture);

        // A press that ends off the checkbox toggles it too, as the press began on it.
        Player.SetMouse(600, 400, 0);
        Player.Step(1);
        Player.SetMouse(0, 0);
        Player.Step(1);
        Assert.Equal(new[] { true, false }, sent);
        Assert.False(box.IsChecked);
    }
}
