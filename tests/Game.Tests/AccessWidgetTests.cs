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
using Fill = AccessLayoutScript.Fill;
using AlignH = AccessLayoutScript.AlignHorizontal;
using AlignV = AccessLayoutScript.AlignVertical;
using Units = AccessLayoutScript.Units;

public class AccessWidgetTests : PlayerTest
{
    class CountedArea : AccessScrollAreaScript
    {
        internal int parses;
        public override void Parse(AccessLayoutScript _parent, bool doParent = true) { parses++; base.Parse(_parent, doParent); }
    }

    [Fact]
    public void AnAutoScrollViewIsNotRebuiltEveryFrame()
    {
        Root();
        GameObject hbar = Player.Prefab("HBar");
        AccessHScrollbarScript h = hbar.AddComponent<AccessHScrollbarScript>();
        h.height = 20; h.fill = Fill.X; h.alignVertical = AlignV.BOTTOM; h.material = Mat();
        GameObject vbar = Player.Prefab("VBar");
        AccessVScrollbarScript v = vbar.AddComponent<AccessVScrollbarScript>();
        v.width = 20; v.fill = Fill.Y; v.alignHorizontal = AlignH.RIGHT; v.material = Mat();
        // Two 300x200 views, each with a 600 px high area: one as wide as its panel, one 270 px wide.
        var areas = new List<CountedArea>();
        foreach (float width in new[] { 0f, 270f })
        {
            AccessScrollViewScript view = Node<AccessScrollViewScript>(gui, "View", n => { n.width = 300; n.height = 200; n.hscrollbarPrefab = hbar; n.vscrollbarPrefab = vbar; });
            AccessScrollPanelScript panel = Node<AccessScrollPanelScript>(view, "Panel", n => n.fill = Fill.ALL);
            areas.Add(Node<CountedArea>(panel, "Area", n => { if (width == 0) n.fill = Fill.X; else n.width = width; n.height = 600; }));
        }
        Open();
        Player.Step(2);
        int[] before = areas.ConvertAll(a => a.parses).ToArray();
        Player.Step(5);
        Assert.Equal(before, areas.ConvertAll(a => a.parses).ToArray());
    }

    Camera cam;
    AccessGUIScript gui;

    public AccessWidgetTests()
    {
        Manager.ClearListeners();
        AccessEventHandler.TimeScale = 1f;
    }

    internal static Material Mat() { return new Material(Shader.Find("GUI")); }

    // A bitmap font of 20 px lines: every glyph 8x16 and 10 px of advance, the space included.
    internal static string FontXml()
    {
        var chars = new StringBuilder();
        foreach (char c in " |abcd")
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
        gui.fill = Fill.ALL;
        gui.material = Mat();
        return go;
    }

    void Open() { gui.gameObject.SetActive(true); }

    internal static T Node<T>(Component parent, string name, Action<T> set = null) where T : AccessLayoutScript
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
        Assert.True(Mathf.Abs(expected.x - actual.x) < 1e-3f && Mathf.Abs(expected.y - actual.y) < 1e-3f, expected + " != " + actual);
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
            n.width = 50; n.widthUnits = Units.PERCENTS; n.height = 200;
            n.alignHorizontal = AlignH.RIGHT; n.padding = 10; n.addCollider = true;
        });
        AccessPanelScript b = Node<AccessPanelScript>(a, "B", n =>
        {
            n.fill = Fill.X; n.height = 50; n.heightUnits = Units.PERCENTS;
            n.alignVertical = AlignV.BOTTOM;
        });
        AccessPanelScript c = Node<AccessPanelScript>(gui, "C", n =>
        {
            n.width = 100; n.height = 100; n.alignHorizontal = AlignH.CENTER;
            n.alignVertical = AlignV.CENTER; n.pivot = new Vector2(-1, -1); n.zOrderInc = 3;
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
            t.isWordWrap = true; t.textAlignHorizontal = AlignH.RIGHT;
        });
        AccessTextScript shadowed = Node<AccessTextScript>(gui, "Shadowed", t => { t.usePercents = false; t.size = 20; t.text = "a"; t.addShadow = true; t.isFreeTransform = true; });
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

        // A text placed by hand steps in front of its shadow once, not again at each change.
        float z = shadowed.transform.localPosition.z;
        shadowed.SetText("b");
        shadowed.SetText("c");
        Assert.Equal(z, shadowed.transform.localPosition.z);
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
            Centre(n, 200, 100);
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
        AccessCheckboxScript box = Node<AccessCheckboxScript>(gui, "Checkbox", n => { Centre(n, 200, 100); n.checkChangedMessageName = MessageName.Click_HelpButton; });
        AccessCheckButtonScript check = Node<AccessCheckButtonScript>(box, "Check", n => n.fill = Fill.ALL);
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

    static GUIStyle Custom(string name)
    {
        GUIStyle s = Styled(new GUIStyle { name = name }, 2, Tex(), Tex(), Tex());
        s.onNormal.background = Tex(); s.onHover.background = Tex(); s.onActive.background = Tex();
        return s;
    }

    // List > ScrollView > ScrollPanel > ScrollArea > Table, one 30 px row made from the row prefab
    // (Row > ListItem > Text) per item, top left, 300 wide, two rows shown.
    internal static AccessListScript List(Component parent, params string[] items)
    {
        GameObject rowPrefab = Player.Prefab("ListRow");
        rowPrefab.AddComponent<AccessRowScript>().height = 30;
        var itemGo = new GameObject("Item");
        itemGo.transform.parent = rowPrefab.transform;
        AccessListItemScript item = itemGo.AddComponent<AccessListItemScript>();
        item.fill = Fill.ALL; item.addCollider = true; item.material = Mat();
        var textGo = new GameObject("Text");
        textGo.transform.parent = itemGo.transform;
        AccessTextScript text = textGo.AddComponent<AccessTextScript>();
        text.usePercents = false; text.size = 20;

        AccessListScript list = Node<AccessListScript>(parent, "List", n =>
        {
            n.width = 300; n.numItemsShown = 2; n.items.AddRange(items); n.listRowPrefab = rowPrefab;
            n.selChangedMessageName = MessageName.Click_FireButton; n.selSetMessageName = MessageName.Click_HelpButton;
        });
        AccessScrollViewScript view = Node<AccessScrollViewScript>(list, "ScrollView", n => { n.fill = Fill.ALL; n.config = AccessScrollViewScript.Config.NONE; });
        AccessScrollPanelScript panel = Node<AccessScrollPanelScript>(view, "ScrollPanel", n => { n.fill = Fill.ALL; n.addCollider = true; n.scrollYAxis = true; });
        AccessScrollAreaScript area = Node<AccessScrollAreaScript>(panel, "ScrollArea", n => { n.fill = Fill.X; n.isSizeFromContent = true; });
        Node<AccessTableScript>(area, "Table", n => n.fill = Fill.X);
        return list;
    }

    internal static GUISkin ListSkin()
    {
        var skin = ScriptableObject.CreateInstance<GUISkin>();
        skin.customStyles = new[] { Custom("List"), Custom("ListItem"), Custom("Combobox") };
        Styled(skin.button, 2, Tex(), Tex(), Tex());
        return skin;
    }

    static void Click(float x, float y)
    {
        Player.SetMouse(x, y, 0);
        Player.Step(1);
        Player.SetMouse(x, y);
        Player.Step(1);
    }

    [Fact]
    public void ListMakesARowPerItemAndAClickSelectsOne()
    {
        Root(ListSkin());
        AccessListScript list = List(gui, "a", "b", "c");
        Open();
        var changed = new List<int>();
        var set = new List<int>();
        Manager.MessageRegister<AccessListScript>(this, MessageName.Click_FireButton, l => changed.Add(l.Selection));
        Manager.MessageRegister<AccessListScript>(this, MessageName.Click_HelpButton, l => set.Add(l.Selection));
        Player.Step(1);

        AccessListItemScript[] rows = list.GetComponentsInChildren<AccessListItemScript>();
        Assert.Equal(new[] { "a", "b", "c" }, Array.ConvertAll(rows, r => r.GetComponentInChildren<AccessTextScript>().text));
        Assert.True(rows[0].isOn);
        // Two rows shown: the list is 60 px high at the top; rows go down from its top.
        Near(World(150, 770), list.transform.position);
        Near(World(150, 755), rows[1].transform.position);

        Player.SetMouse(150, 755, 0);
        Player.Step(1);
        // Held: the pressed look (the code's "Hover"); the row becomes the list's pending choice.
        Assert.Equal(AccessStyleState.ACTIVE, rows[1].State);
        Assert.Empty(changed);
        Player.SetMouse(150, 755);
        Player.Step(1);
        Assert.Equal(new[] { 1 }, changed);
        Assert.Equal(AccessStyleState.ON_HOVER, rows[1].State);
        Assert.True(rows[1].isOn);
        Assert.False(rows[0].isOn);

        // A row outside the panel (the third, below the two shown) takes no click.
        Click(150, 725);
        Assert.Equal(new[] { 1 }, changed);

        list.Selection = 2;
        Player.Step(1);
        Assert.Equal(new[] { 2 }, set);
        Assert.True(rows[2].isOn);
        Assert.False(rows[1].isOn);

        list.AddItem("d");
        Assert.Equal(4, list.GetComponentsInChildren<AccessListItemScript>().Length);
    }

    [Fact]
    public void ComboboxOpensItsListAndCopiesTheChosenItem()
    {
        Root(ListSkin());
        AccessComboboxScript combo = Node<AccessComboboxScript>(gui, "Combobox", n => { n.width = 300; n.height = 40; n.addCollider = true; });
        AccessTextInputScript input = Node<AccessTextInputScript>(combo, "Input", n => { n.usePercents = false; n.size = 20; n.fill = Fill.ALL; });
        Node<AccessButtonScript>(combo, "Button", n =>
        {
            n.width = 40; n.fill = Fill.Y; n.alignHorizontal = AlignH.RIGHT;
            n.addCollider = true; n.buttonDownMessageName = MessageName.Click_ShopButton;
        });
        AccessListScript list = List(combo, "a", "b", "c");
        Open();
        Player.Step(1);
        Assert.Equal("a", input.text);
        Assert.False(list.gameObject.activeSelf);

        Click(280, 780);
        Assert.True(list.gameObject.activeSelf);
        // The list hangs under the 40 px combobox: its second row is at 800 - 40 - 45.
        Click(150, 715);
        Assert.Equal(1, list.Selection);
        Assert.Equal("b", input.text);
        Assert.False(list.gameObject.activeSelf);
    }

    // Presses at (x, y) and moves by (dx, dy) in steps, the button still held.
    static void Drag(float x, float y, float dx, float dy, int steps)
    {
        Player.SetMouse(x, y, 0);
        Player.Step(1);
        for (int i = 1; i <= steps; i++)
        {
            Player.SetMouse(x + dx * i / steps, y + dy * i / steps, 0);
            Player.Step(1);
        }
    }

    static void Release(float x, float y)
    {
        Player.SetMouse(x, y);
        Player.Step(1);
    }

    [Fact]
    public void ScrollViewDragsWithInertiaAndBounceAndItsScrollbarFollowsAndDrives()
    {
        var skin = ScriptableObject.CreateInstance<GUISkin>();
        Styled(skin.verticalScrollbarUpButton, 2, Tex(), Tex(), Tex());
        Styled(skin.verticalScrollbarDownButton, 2, Tex(), Tex(), Tex());
        Styled(skin.verticalScrollbarThumb, 2, Tex(), Tex(), Tex());
        Styled(skin.verticalScrollbar, 2, Tex());
        Root(skin);
        // A 300x200 view at the top left; a 600 px high area in a 280 px wide panel; a 20 px
        // scrollbar on the right with 20 px arrow buttons around its track.
        AccessScrollViewScript view = Node<AccessScrollViewScript>(gui, "View", n => { n.width = 300; n.height = 200; n.config = AccessScrollViewScript.Config.VERTICAL; });
        AccessScrollPanelScript panel = Node<AccessScrollPanelScript>(view, "Panel", n => { n.fill = Fill.ALL; n.addCollider = true; n.scrollYAxis = true; });
        AccessScrollAreaScript area = Node<AccessScrollAreaScript>(panel, "Area", n => { n.fill = Fill.X; n.height = 600; });
        AccessVScrollbarScript bar = Node<AccessVScrollbarScript>(view, "VScrollbar", n => { n.width = 20; n.fill = Fill.Y; n.alignHorizontal = AlignH.RIGHT; });
        Node<AccessVScrollbarUButtonScript>(bar, "Up", n =>
        {
            n.height = 20; n.fill = Fill.X; n.addCollider = true;
            n.buttonDownMessageName = MessageName.Access_GUILayout_VScrollbarUButtonDown;
            n.buttonMessageName = MessageName.Access_GUILayout_VScrollbarUButton;
            n.buttonUpMessageName = MessageName.Access_GUILayout_VScrollbarUButtonUp;
        });
        AccessVScrollbarAreaScript track = Node<AccessVScrollbarAreaScript>(bar, "Track", n => { n.fill = Fill.ALL; n.paddingTop = 20; n.paddingBottom = 20; n.addCollider = true; });
        AccessVScrollbarHandleScript handle = Node<AccessVScrollbarHandleScript>(track, "Handle", n => { n.fill = Fill.X; n.addCollider = true; });
        Open();
        Player.Step(1);
        float ry = gui.ratioScreenToWorld.y;
        // The area's top meets the panel's; the handle is a third of the 160 px track, at its top.
        Near(World(140, 500), area.transform.position);
        Near(World(290, 780 - 80 / 3f), handle.transform.position);

        // Dragged up 100 px, the content follows the pointer, then goes on by itself ...
        Drag(140, 700, 0, 100, 4);
        Assert.Equal(World(0, 600).y, area.transform.position.y, 4);
        Release(140, 800);
        float released = area.transform.position.y;
        Player.Step(1);
        Assert.True(area.transform.position.y > released);
        // ... and comes back to rest with its bottom on the panel's bottom, the handle at the end.
        Run(10);
        Near(World(140, 900), area.transform.position);
        Near(World(290, 620 + 80 / 3f), handle.transform.position);

        // The handle dragged up 100 px from the bottom puts the area at the matching place.
        Drag(290, 640, 0, 100, 2);
        Release(290, 740);
        float max = 0.5f * (160 - 160 / 3f);
        float ratio = (100 - max) / max;
        Assert.Equal(700 + 0.5f * -ratio * 600 + 0.5f * ratio * 200, (area.transform.position.y / ry) + 400, 1);

        // The up arrow moves the area down one step, then again and again while held.
        float before = area.transform.position.y;
        Player.SetMouse(290, 790, 0);
        Player.Step(1);
        Assert.Equal(before - view.deltaScrollButtons.y, area.transform.position.y, 4);
        Run(0.5f);
        Assert.True(area.transform.position.y < before - 3 * view.deltaScrollButtons.y);
        Player.SetMouse(290, 790);
        Player.Step(1);
        float after = area.transform.position.y;
        Player.Step(5);
        Assert.Equal(after, area.transform.position.y, 5);
    }

    // w x h px in the screen's centre, with a collider.
    static void Centre(AccessLayoutScript n, float w, float h)
    {
        n.width = w; n.height = h; n.addCollider = true;
        n.alignHorizontal = AlignH.CENTER;
        n.alignVertical = AlignV.CENTER;
    }

    [Fact]
    public void SlidePanelSnapsToPagesOnSwipeAndBySwitchPageAndSetPage()
    {
        Root();
        // Three 400 px pages side by side in a panel at the screen's centre: one world unit a page.
        AccessSlidePanelScript slide = Node<AccessSlidePanelScript>(gui, "Slide", n => { Centre(n, 400, 300); n.posXMax = 2; });
        AccessSlidePanelAreaScript area = Node<AccessSlidePanelAreaScript>(slide, "Area");
        for (int i = 0; i < 3; i++)
            Node<AccessSlidePageScript>(area, "Page", n => { n.fill = Fill.ALL; n.posX = i; });
        Open();
        Player.Step(1);
        Assert.Equal(0, slide.posX);
        Assert.Equal(1f, area.transform.position.x, 4);

        // A short swipe to the left (60 px of 400) still goes on to the next page.
        Drag(600, 400, -60, 0, 3);
        Release(540, 400);
        Run(3);
        Assert.Equal(1, slide.posX);
        Assert.Equal(0f, area.transform.position.x, 4);

        slide.SwitchPage(2, 0);
        Run(3);
        Assert.Equal(2, slide.posX);
        Assert.Equal(-1f, area.transform.position.x, 4);

        slide.SetPage(1, 0);
        Assert.Equal(0f, area.transform.position.x, 4);
        Player.Step(1);
        Assert.Equal(1, slide.posX);

        // Dragged past the first page, the area follows at half speed (after the first 25 px
        // step) and springs back.
        slide.SetPage(0, 0);
        Drag(600, 400, 100, 0, 4);
        Assert.Equal(1f + 62.5f * gui.ratioScreenToWorld.x, area.transform.position.x, 3);
        Release(700, 400);
        Run(3);
        Assert.Equal(0, slide.posX);
        Assert.Equal(1f, area.transform.position.x, 4);
    }

    [Fact]
    public void InvokeMetodRecreatesItsSlidePanelOnItsMessage()
    {
        Root();
        AccessSlidePanelScript slide = Node<AccessSlidePanelScript>(gui, "Slide", n => { Centre(n, 400, 300); n.posXMax = 2; });
        slide.gameObject.AddComponent<InvokeMetod>().waitEvent = Obvobex.AGUI.Message.Name.Achievement_New;
        AccessSlidePanelAreaScript area = Node<AccessSlidePanelAreaScript>(slide, "Area");
        Open();
        Player.Step(1);
        Assert.Equal(1f, area.transform.position.x, 4);

        slide.width = 200;                    // half-width pages: the area's centre moves in once rebuilt
        Player.Step(1);
        Assert.Equal(1f, area.transform.position.x, 4);
        Obvobex.AGUI.Message.Manager.MessageCall(this, "Achievement_New");
        Assert.Equal(0.5f, area.transform.position.x, 4);
    }

    [Fact]
    public void ElasticPanelFollowsTheDragAtHalfSpeedPastItsOriginAndSpringsBack()
    {
        Root();
        AccessElasticPanelScript elastic = Node<AccessElasticPanelScript>(gui, "Elastic", n => Centre(n, 400, 300));
        AccessElasticPanelAreaScript area = Node<AccessElasticPanelAreaScript>(elastic, "Area");
        Open();
        Player.Step(1);

        // The first 25 px move the area in full, the next 75 px by half.
        Drag(600, 400, 100, 0, 4);
        float rx = gui.ratioScreenToWorld.x;
        Assert.Equal(62.5f * rx, area.transform.position.x, 4);
        Release(700, 400);
        Run(5);
        Assert.Equal(0f, area.transform.position.x, 4);
    }

    [Fact]
    public void JoystickDragGivesPosWithinTheUnitSquareAndADoubleTapSendsItsMessage()
    {
        Root();
        AccessJoystickScript stick = Node<AccessJoystickScript>(gui, "Joystick", n => Centre(n, 200, 200));
        Open();
        int taps = 0;
        Manager.MessageRegister(this, "JoystickDoubleTap", () => taps++);
        Run(1);

        // sensitivity 0.5 world units = 200 px: 100 px right is half way; 400 px up is clamped.
        Drag(600, 400, 100, 0, 2);
        Assert.Equal(0.5f, stick.pos.x, 4);
        Assert.Equal(0f, stick.pos.y, 4);
        Player.SetMouse(700, 800, 0);
        Player.Step(1);
        Assert.True(stick.pos.magnitude <= 1.0001f && stick.pos.y > 0.9f);
        Release(700, 800);
        Assert.Equal(Vector2.zero, stick.pos);
        Assert.Equal(0, taps);

        // Two presses within 0.3 s make a double tap; a third right after starts a new count.
        Player.Step(20);
        Click(600, 400);
        Click(600, 400);
        Assert.Equal(1, taps);
        Click(600, 400);
        Assert.Equal(1, taps);
    }

    [Fact]
    public void ClickFocusesATextFieldAndTheKeyboardTextShowsInItsInput()
    {
        var skin = ScriptableObject.CreateInstance<GUISkin>();
        Texture2D focused = Tex();
        Styled(skin.textField, 2, Tex(), Tex()).focused.background = focused;
        Root(skin);
        AccessTextFieldScript field = Node<AccessTextFieldScript>(gui, "Field", n => Centre(n, 300, 40));
        AccessTextInputScript input = Node<AccessTextInputScript>(field, "Input", n => { n.usePercents = false; n.size = 20; n.text = "ab"; n.fill = Fill.ALL; });
        Open();
        Player.Step(1);
        Assert.Null(Player.Keyboard);

        Click(700, 400);
        Assert.Equal(AccessStyleState.FOCUSED, field.State);
        Assert.Same(focused, field.GetComponent<MeshRenderer>().material.mainTexture);
        Assert.Equal(2, input.Cursor);
        Assert.Equal("ab", Player.Keyboard.text);

        Player.Keyboard.text = "abc";
        Player.Step(1);
        Assert.Equal("abc", input.text);
        Assert.Equal(12, input.GetComponent<MeshFilter>().sharedMesh.vertices.Length);
        Assert.Equal(new Vector2(30, 20), input.TextSize);
    }

    [Fact]
    public void LabelMovesItsTextIntoAScrollViewWhenAskedAndBack()
    {
        GameObject viewPrefab = Player.Prefab("ScrollView");
        AccessScrollViewScript view = viewPrefab.AddComponent<AccessScrollViewScript>();
        view.config = AccessScrollViewScript.Config.NONE;
        AccessScrollPanelScript panel = Node<AccessScrollPanelScript>(view, "Panel", n => { n.fill = Fill.ALL; n.addCollider = true; });
        Node<AccessScrollAreaScript>(panel, "Area");
        Root();
        AccessLabelScript label = Node<AccessLabelScript>(gui, "Label", n => { Centre(n, 200, 40); n.addCollider = false; n.isScroll = true; n.scrollViewPrefab = viewPrefab; });
        AccessTextScript text = Node<AccessTextScript>(label, "Text", n => { n.usePercents = false; n.size = 20; n.text = "a\nb\nc"; });
        Open();
        Player.Step(1);

        AccessScrollAreaScript area = text.transform.parent.GetComponent<AccessScrollAreaScript>();
        Assert.NotNull(area);
        AccessScrollViewScript made = label.GetComponentInChildren<AccessScrollViewScript>();
        // One scroll step is one line of the font.
        Assert.Equal(20 * gui.ratioScreenToWorld.y, made.deltaScrollButtons.y, 5);
        // The area takes the text's size (10x60 px) and starts at the label's top left.
        Near(World(505, 420 - 30), area.transform.position);

        // Dragging the label's text up shows its last line.
        Drag(600, 400, 0, 20, 2);
        Release(600, 420);
        Run(5);
        Near(World(505, 380 + 30), area.transform.position);

        label.isScroll = false;
        label.Recreate();
        Assert.Same(label.transform, text.transform.parent);
        Assert.True(made == null);
    }
}
