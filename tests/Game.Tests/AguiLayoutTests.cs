// The Obvobex.AGUI widget set on LayoutScript, on ObvobexGUIEventHandler.
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using OManager = Obvobex.AGUI.Message.Manager;

/// <summary>
/// Each test builds a GUI tree in code, activates it and drives frames through the PlayerTest
/// harness. The asserted rects imply a 1200 by 800 screen with its origin at the bottom left, so a
/// widget at the top left reaches down from y 800.
/// </summary>
public class AguiLayoutTests : PlayerTest
{
    [Fact]
    public void AComboboxRowOverAPlainColliderTakesATapWithoutThrowing()
    {
        GameObject root = Gui(ListSkin());
        ListScript list = Combobox(root, out TextInputScript text);
        // With the panel's collider off, a tap on a row hits the row item's own collider. The
        // large box behind it, which has no layout component, lies on the same ray.
        list.transform.Find("View/Panel").GetComponent<ScrollPanelScript>().addCollider = false;
        var scenery = new GameObject("Scenery");                     // behind the GUI, no layout on it
        scenery.AddComponent<BoxCollider>().size = new Vector3(5000, 5000, 1);
        // At z 100 the box lies behind the GUI as seen from the camera at z -10. Its 5000 by 5000
        // size covers the whole screen.
        scenery.transform.position = new Vector3(0, 0, 100);
        var errors = new List<string>();
        // Collects the text of each logged exception, so a throw inside the GUI's touch handling
        // fails the final assertion instead of passing unseen.
        Application.RegisterLogCallback((t, s, type) => { if (type == LogType.Exception) errors.Add(t); });
        root.SetActive(true);
        Player.Step();
        // (185, 785) falls inside the combobox's 30 px button, which spans x 170 to 200 and y 770
        // to 800, so this press opens the list.
        Press(185, 785);
        Release(185, 785);
        Assert.True(list.gameObject.activeSelf);

        Press(100, 725);                                               // a row, the scenery right behind it
        Release(100, 725);
        // Only the exception log is checked here. The tap on the row must not throw.
        Assert.Empty(errors);
    }

    /// <summary>
    /// Filled by the message listeners in the order their messages arrive. Tests compare it whole
    /// or by index.
    /// </summary>
    readonly List<string> log = new List<string>();
    Camera cam;
    GUIScript gui;

    public AguiLayoutTests()
    {
        // The message manager is reached through its type, not through an instance, and xUnit
        // makes a new instance for each test. Without this call, listeners registered by an
        // earlier test would still fire into that test's log.
        OManager.ClearListeners();
    }

    // The GUI root as a scene holds it: an orthographic camera that raycasts touches, and the root
    // layout, inactive until its tree is built.
    GameObject Gui(GUISkin skin = null)
    {
        var camGo = new GameObject("GuiCamera");
        cam = camGo.AddComponent<Camera>();
        cam.orthographic = true;
        // Placed at z -10, so the GUI built around z 0 lies in front of the camera and a larger z
        // is farther away.
        camGo.transform.position = new Vector3(0, 0, -10);
        camGo.AddComponent<ObvobexGuiCamera>();
        var root = new GameObject("GUI");
        // Unity holds back Awake and OnEnable for components added under an inactive object. Every
        // widget field a test sets is therefore in place when SetActive(true) starts them.
        root.SetActive(false);
        gui = root.AddComponent<GUIScript>();
        gui.guiCamera = cam;
        gui.skin = skin;
        return root;
    }

    /// <summary>
    /// Creates a named child under parent, adds layout T with a material from the GUI shader, and
    /// returns it. The caller sets its size, fill and alignment before the root is activated.
    /// </summary>
    internal static T Add<T>(GameObject parent, string name) where T : LayoutScript
    {
        var go = new GameObject(name);
        go.transform.parent = parent.transform;
        T layout = go.AddComponent<T>();
        layout.material = new Material(Shader.Find("GUI"));
        return layout;
    }

    static Texture2D Tex(int w, int h) { return new Texture2D(w, h); }

    /// <summary>
    /// Gives each of six states a 16x16 background. Tests compare a widget's State with these state
    /// objects by reference. The focused state is not among them, so the text field test sets its
    /// background itself.
    /// </summary>
    static GUIStyle Style(string name)
    {
        var style = new GUIStyle { name = name };
        foreach (GUIStyleState s in new[] { style.normal, style.hover, style.active, style.onNormal, style.onHover, style.onActive })
            s.background = Tex(16, 16);
        return style;
    }

    // The rect a layout's quad covers on screen (its transform is snapped to whole pixels).
    Rect ScreenRect(LayoutScript l)
    {
        // Vertex 0 and vertex 2 are taken as the quad's lower left and upper right corners, as the
        // positive widths asserted bear out. For a text mesh this is the first character's quad.
        Vector3[] v = l.GetComponent<MeshFilter>().sharedMesh.vertices;
        Vector3 a = cam.WorldToScreenPoint(l.transform.TransformPoint(v[0]));
        Vector3 b = cam.WorldToScreenPoint(l.transform.TransformPoint(v[2]));
        // Rounding absorbs float error from the world-to-screen transform, so rects compare
        // exactly. y grows upwards from the bottom of the screen.
        return new Rect(Mathf.Round(a.x), Mathf.Round(a.y), Mathf.Round(b.x - a.x), Mathf.Round(b.y - a.y));
    }

    [Fact]
    public void LayoutTreePlacesAPanelATableAndAnImage()
    {
        GameObject root = Gui();
        PanelScript panel = Add<PanelScript>(root, "Panel");
        panel.width = 50; panel.widthUnits = LayoutScript.Units.PERCENTS; panel.height = 400;
        panel.alignHorizontal = LayoutScript.AlignHorizontal.CENTER;
        panel.padding = 10;
        TableScript table = Add<TableScript>(panel.gameObject, "Table");
        // Table width 230 is 10 + 100 + 10 + 100 + 10, with the column gap at both edges as well
        // as between the columns. Height 95 is 5 + 40 + 5 + 40 + 5 in the same way.
        table.rowHeight = 40; table.colWidth = 100; table.colSpacing = 10; table.rowSpacing = 5;
        var cells = new List<CellScript>();
        foreach (string row in new[] { "top", "bottom" })
        {
            RowScript r = Add<RowScript>(table.gameObject, row);
            cells.Add(Add<CellScript>(r.gameObject, "a"));
            cells.Add(Add<CellScript>(r.gameObject, "b"));
        }
        ImageScript image = Add<ImageScript>(panel.gameObject, "Image");
        image.texture = Tex(64, 32);
        image.alignHorizontal = LayoutScript.AlignHorizontal.RIGHT;
        image.alignVertical = LayoutScript.AlignVertical.BOTTOM;
        root.SetActive(true);
        Player.Step();

        // The panel is 600 wide from x 300 and 400 tall from y 400 to 800. Padding takes 10 from
        // each side, which gives 310, 410, 580 by 380.
        Assert.Equal(new Rect(310, 410, 580, 380), ScreenRect(panel));               // 50% of 1200, centred, top, padded 10
        Assert.Equal(new Rect(310, 694, 230, 95), ScreenRect(table));                // from 2x100 cells and 5/10 gaps; centre snapped down
        // The table renames its cells as Cell followed by row and column numbers, and its rows as
        // Row followed by a row number, counting from 1.
        Assert.Equal(new[] { "Cell11", "Cell12", "Cell21", "Cell22" }, cells.ConvertAll(c => c.name));
        // cells[2] is row 2, column 1. Its x of 320 is the table's 310 plus one 10 px gap. Row 1's
        // cell sits 45 higher, at 745: one row height plus one row gap.
        Assert.Equal(new Rect(320, 700, 100, 40), ScreenRect(cells[2]));
        Assert.Equal(new Rect(430, 745, 100, 40), ScreenRect(cells[1]));
        Assert.Equal("Row1", cells[0].transform.parent.name);
        // 826 is the panel's inner right edge of 890 less the 64 px texture width. y 410 is the
        // panel's inner bottom.
        Assert.Equal(new Rect(826, 410, 64, 32), ScreenRect(image));                 // the texture's size, right, bottom
        Assert.Same(image.texture, image.renderer.material.mainTexture);
        Assert.Equal(4, image.GetComponent<MeshFilter>().sharedMesh.vertices.Length);
    }

    [Fact]
    public void ButtonAndCheckboxChangeStateAndSendTheirMessages()
    {
        GUISkin skin = ScriptableObject.CreateInstance<GUISkin>();
        skin.button = Style("button");
        skin.toggle = Style("toggle");
        GameObject root = Gui(skin);
        ButtonScript button = Add<ButtonScript>(root, "Button");
        // At the default top left, the 200 by 100 button covers x 0 to 200 and y 700 to 800, where
        // the presses below land.
        button.width = 200; button.height = 100; button.addCollider = true;
        button.buttonDownMessageName = "Down"; button.buttonMessageName = "Held"; button.buttonUpMessageName = "Up";
        CheckboxScript box = Add<CheckboxScript>(root, "Checkbox");
        // Bottom aligned, the 50 by 50 checkbox covers x 0 to 50 and y 0 to 50, so (25, 25) hits
        // it.
        box.width = 50; box.height = 50; box.alignVertical = LayoutScript.AlignVertical.BOTTOM; box.addCollider = true;
        box.checkChangedMessageName = "Checked";
        CheckButtonScript check = Add<CheckButtonScript>(box.gameObject, "Check");
        // The inner check fills the checkbox and shows the toggle style's states, which the last
        // assertions read.
        check.fill = LayoutScript.Fill.ALL;
        root.SetActive(true);
        // Registered after activation but before the first frame, so these listeners receive every
        // message from the presses below.
        OManager.MessageRegister<ButtonBaseScript>(this, "Down", b => log.Add("down"));
        OManager.MessageRegister<ButtonBaseScript>(this, "Held", b => log.Add("held"));
        OManager.MessageRegister<ButtonBaseScript>(this, "Up", b => log.Add("up"));
        OManager.MessageRegister<CheckboxScript>(this, "Checked", c => log.Add("checked " + c.IsChecked));
        Player.Step();
        Assert.Same(skin.button.normal, button.State);

        Press(100, 750);
        // A press spans two frames. The first sends the down message and one held message, and the
        // second sends another held, giving three entries before the release.
        Assert.Equal(new[] { "down", "held", "held" }, log);
        Assert.Same(skin.button.active, button.State);
        Release(100, 750);
        Assert.Equal("up", log[3]);
        Assert.Same(skin.button.normal, button.State);

        Press(300, 750); // not on the button: no message, the button stays normal
        Release(300, 750);
        // Still four entries: down, held twice, up.
        Assert.Equal(4, log.Count);

        Press(25, 25);
        // While held, the check shows the active state. Once released and checked, it shows
        // onNormal.
        Assert.Same(skin.toggle.active, check.State);
        Release(25, 25);
        Assert.True(box.IsChecked);
        Assert.Equal("checked True", log[4]);
        Assert.Same(skin.toggle.onNormal, check.State);
    }

    [Fact]
    public void ScrollPanelDragsItsAreaAndSpringsBackPastTheEdge()
    {
        GameObject root = Gui();
        ScrollPanelScript panel = Add<ScrollPanelScript>(root, "Scroll");
        panel.width = 400; panel.height = 300;
        // Centred, the 400 by 300 panel spans x 400 to 800 and y 250 to 550. The 900 px area hangs
        // from the panel's top down to y -350.
        panel.alignHorizontal = LayoutScript.AlignHorizontal.CENTER; panel.alignVertical = LayoutScript.AlignVertical.CENTER;
        ScrollAreaScript area = Add<ScrollAreaScript>(panel.gameObject, "Area");
        area.width = 400; area.height = 900;
        root.SetActive(true);
        Player.Step();
        Assert.Equal(new Rect(400, 250, 400, 300), ScreenRect(panel));
        Assert.Equal(550, ScreenRect(area).yMax);                 // top-aligned in the panel

        Drag(600, 300, 0, 50, 4);                                   // up 200 px: the content follows the finger
        // Four frames of 50 px move the press from y 300 to 500, which lifts the area's top from
        // 550 to 750.
        Assert.Equal(750, ScreenRect(area).yMax);
        // The two-argument SetMouse, as in Release, lets go of the button at the drag's last
        // point. The area then moves on by itself.
        Player.SetMouse(600, 500);
        Run(3f);                                                    // inertia, then friction, inside the bounds
        float top = ScreenRect(area).yMax;
        // The top has risen past 750, while the bottom, 900 below it, stays at or under the
        // panel's bottom at 250. The area has therefore stopped inside its scroll range.
        Assert.True(top > 750 && ScreenRect(area).yMin <= 250, "top " + top);

        Drag(600, 300, 0, -100, 10);                                // far past the top edge, at half speed
        // Past the top edge, the area's top sits more than 100 px below the panel's top at 550.
        Assert.True(ScreenRect(area).yMax < 550 - 100);
        Player.SetMouse(600, -700);
        Run(5f);
        Assert.Equal(550, ScreenRect(area).yMax);                 // sprung back to the panel's top
    }

    [Fact]
    public void ScrollViewAddsAndDropsItsScrollbarsToFitItsContent()
    {
        // The view adds copies of these prefabs only when its content overflows, as the assertions
        // below check by type.
        GameObject hbar = Player.Prefab("HScrollbar");
        HScrollbarScript h = hbar.AddComponent<HScrollbarScript>();
        // The horizontal bar is 20 high and fills the width at the bottom. The vertical bar is 20
        // wide and fills the height at the right.
        h.height = 20; h.fill = LayoutScript.Fill.X; h.alignVertical = LayoutScript.AlignVertical.BOTTOM;
        GameObject vbar = Player.Prefab("VScrollbar");
        VScrollbarScript v = vbar.AddComponent<VScrollbarScript>();
        v.width = 20; v.fill = LayoutScript.Fill.Y; v.alignHorizontal = LayoutScript.AlignHorizontal.RIGHT;
        GameObject root = Gui(ScriptableObject.CreateInstance<GUISkin>());
        ScrollViewScript view = Add<ScrollViewScript>(root, "View");
        view.width = 400; view.height = 300; view.hscrollbarPrefab = hbar; view.vscrollbarPrefab = vbar;
        ScrollPanelScript panel = Add<ScrollPanelScript>(view.gameObject, "Panel");
        panel.fill = LayoutScript.Fill.ALL;
        ScrollAreaScript area = Add<ScrollAreaScript>(panel.gameObject, "Area");
        area.width = 390; area.height = 900;
        root.SetActive(true);
        Player.Step();

        // 900 is taller than the view: a vertical bar; 390 is then wider than 400 - 20: a horizontal one too
        VScrollbarScript vertical = view.GetComponentInChildren<VScrollbarScript>();
        HScrollbarScript horizontal = view.GetComponentInChildren<HScrollbarScript>();
        // The vertical bar stops at y 520, above the 20 px horizontal bar. The horizontal bar
        // stops at x 380, short of the vertical one. The panel keeps the 380 by 280 left between
        // them.
        Assert.Equal(new Rect(380, 520, 20, 280), ScreenRect(vertical));
        Assert.Equal(new Rect(0, 500, 380, 20), ScreenRect(horizontal));
        Assert.Equal(new Rect(0, 520, 380, 280), ScreenRect(panel));

        // At 200 by 100 the content fits in 400 by 300 with no bars. Recreate rebuilds the view,
        // which drops both bars and gives the panel the whole view.
        area.height = 100;
        area.width = 200;
        view.Recreate();
        Player.Step();
        Assert.Null(view.GetComponentInChildren<VScrollbarScript>());
        Assert.Null(view.GetComponentInChildren<HScrollbarScript>());
        Assert.Equal(new Rect(0, 500, 400, 300), ScreenRect(panel));
    }

    // A child made inside a prefab: built inactive, so it wakes only in Instantiated copies.
    static T PrefabChild<T>(GameObject parent, string name) where T : LayoutScript
    {
        var go = new GameObject(name);
        go.SetActive(false);
        go.transform.parent = parent.transform;
        T layout = go.AddComponent<T>();
        layout.material = new Material(Shader.Find("GUI"));
        go.SetActive(true);
        return layout;
    }

    // A list as a scene holds it: rows of 30 from a row prefab (an item with a collider and its
    // text), in a scroll view whose panel takes the clicks, showing two rows.
    internal static ListScript List(GameObject parent, params string[] items)
    {
        GameObject rowPrefab = Player.Prefab("ListRow");
        // Each row is 30 high. With two rows shown, the list's panel comes out 60 high.
        rowPrefab.AddComponent<RowScript>().height = 30;
        ListItemScript itemPrefab = PrefabChild<ListItemScript>(rowPrefab, "Item");
        // The item fills its row and carries its own collider, which is what a tap on a row hits.
        itemPrefab.fill = LayoutScript.Fill.ALL; itemPrefab.addCollider = true;
        TextScript textPrefab = PrefabChild<TextScript>(itemPrefab.gameObject, "Text");
        textPrefab.usePercents = false; textPrefab.size = 20; textPrefab.fill = LayoutScript.Fill.ALL;

        ListScript list = Add<ListScript>(parent, "List");
        // The list is 200 wide, and its rows come from rowPrefab, one for each entry in items.
        list.width = 200; list.numItemsShown = 2; list.listRowPrefab = rowPrefab;
        list.items.AddRange(items);
        list.selSetMessageName = "ListSet"; list.selChangedMessageName = "ListChanged";
        ScrollViewScript view = Add<ScrollViewScript>(list.gameObject, "View");
        view.fill = LayoutScript.Fill.ALL; view.config = ScrollViewScript.Config.NONE;
        ScrollPanelScript panel = Add<ScrollPanelScript>(view.gameObject, "Panel");
        panel.fill = LayoutScript.Fill.ALL; panel.addCollider = true;
        ScrollAreaScript area = Add<ScrollAreaScript>(panel.gameObject, "Area");
        // Only the height is fixed: 30 for each item, 90 for three. The width follows the view
        // through Fill.X.
        area.fill = LayoutScript.Fill.X; area.height = 30 * items.Length;
        Add<TableScript>(area.gameObject, "Table").fill = LayoutScript.Fill.ALL;
        return list;
    }

    internal static GUISkin ListSkin()
    {
        GUISkin skin = ScriptableObject.CreateInstance<GUISkin>();
        // Three custom styles, named for the list, its items and the combobox, plus a button style
        // for the combobox's button.
        skin.customStyles = new[] { Style("List"), Style("ListItem"), Style("Combobox") };
        skin.button = Style("button");
        return skin;
    }

    [Fact]
    public void ListMakesARowAnItemAndSelectsFromCode()
    {
        GameObject root = Gui(ListSkin());
        Fonts(cam);
        ListScript list = List(root, "ONE", "TWO", "THREE");
        // With no item selected at build, the log holds only the set message sent by the Selection
        // change below.
        list.sel = -1;
        root.SetActive(true);
        ScrollPanelScript panel = list.GetComponentInChildren<ScrollPanelScript>();
        TableScript table = list.GetComponentInChildren<TableScript>();
        OManager.MessageRegister<ListScript>(this, "ListSet", l => log.Add("set " + l.Selection));
        Player.Step();

        ListItemScript[] items = table.GetComponentsInChildren<ListItemScript>();
        Assert.Equal(3, items.Length);
        Assert.Equal("TWO", items[1].GetComponentInChildren<TextScript>().text);
        Assert.Equal(new Rect(0, 740, 200, 60), ScreenRect(panel));      // the list shows two rows of 30
        // The first row sits at the top, from y 770 to 800.
        Assert.Equal(new Rect(0, 770, 200, 30), ScreenRect(items[0].transform.parent.GetComponent<RowScript>()));

        list.Selection = 1;
        Player.Step();
        Assert.Equal(new[] { "set 1" }, log);
        Assert.True(items[1].isOn);
        Assert.False(items[0].isOn);
        // Valid indices for three items are 0 to 2.
        list.Selection = 3;                                            // no such item: ignored
        Assert.Equal(1, list.Selection);

        // Adding an item after the build adds a fourth item to the table at once, without another
        // frame.
        list.AddItem("FOUR");
        Assert.Equal(4, table.GetComponentsInChildren<ListItemScript>().Length);
    }

    /// A 200x30 combobox at the top left of the GUI: its text, a button at the right that opens
    /// its list of ONE, TWO, THREE.
    ListScript Combobox(GameObject root, out TextInputScript text)
    {
        // The combobox's text input needs the bitmap fonts, so they are built first.
        Fonts(cam);
        ComboboxScript combo = Add<ComboboxScript>(root, "Combo");
        combo.width = 200; combo.height = 30; combo.addCollider = true;
        text = Add<TextInputScript>(combo.gameObject, "Text");
        text.usePercents = false; text.size = 20; text.fill = LayoutScript.Fill.ALL;
        ButtonScript button = Add<ButtonScript>(combo.gameObject, "Button");
        // 30 wide at the right and filling the height, the button spans x 170 to 200 and y 770 to
        // 800.
        button.width = 30; button.fill = LayoutScript.Fill.Y; button.alignHorizontal = LayoutScript.AlignHorizontal.RIGHT;
        // Its down message is named Open. In the combobox test, a press here shows the list.
        button.addCollider = true; button.buttonDownMessageName = "Open";
        // The list is a child of the combobox and stays hidden until the button is pressed.
        return List(combo.gameObject, "ONE", "TWO", "THREE");
    }

    [Fact]
    public void ComboboxOpensItsListOnItsButtonAndTakesTheClickedItem()
    {
        GameObject root = Gui(ListSkin());
        ListScript list = Combobox(root, out TextInputScript text);
        root.SetActive(true);
        Player.Step();
        Assert.Equal("ONE", text.text);                                // the selected item, 0
        Assert.False(list.gameObject.activeSelf);

        // Inside the combobox's button.
        Press(185, 785);
        Release(185, 785);
        Assert.True(list.gameObject.activeSelf);
        Assert.Equal(new Rect(0, 710, 200, 60), ScreenRect(list.GetComponentInChildren<ScrollPanelScript>())); // under the box

        Press(100, 725);                                               // the second row
        Release(100, 725);
        // Picking an item selects it, copies its text into the box and hides the list again.
        Assert.Equal(1, list.Selection);
        Assert.Equal("TWO", text.text);
        Assert.False(list.gameObject.activeSelf);
    }

    [Fact]
    public void SlidePanelSnapsToThePageItIsDraggedToward()
    {
        GameObject root = Gui();
        SlidePanelScript slider = Add<SlidePanelScript>(root, "Slider");
        // posXMax 2 allows pages 0, 1 and 2. The slider starts on page 0.
        slider.width = 400; slider.height = 300; slider.posXMax = 2;
        slider.alignHorizontal = LayoutScript.AlignHorizontal.CENTER; slider.alignVertical = LayoutScript.AlignVertical.CENTER;
        SlidePanelAreaScript area = Add<SlidePanelAreaScript>(slider.gameObject, "Area");
        var pages = new List<SlidePageScript>();
        for (int i = 0; i < 3; i++)
        {
            SlidePageScript page = Add<SlidePageScript>(area.gameObject, "Page" + i);
            // Page i is placed i widths to the right: page 0 from x 400, page 1 from x 800, page 2
            // from x 1200.
            page.posX = i; page.fill = LayoutScript.Fill.ALL;
            pages.Add(page);
        }
        root.SetActive(true);
        Player.Step();
        Assert.Equal(new Rect(400, 250, 400, 300), ScreenRect(pages[0]));
        Assert.Equal(new Rect(800, 250, 400, 300), ScreenRect(pages[1]));

        Drag(600, 400, -25, 0, 4);                                    // a quarter page to the left
        // The release comes 100 px left of the start, a quarter of the 400 px page, and the slider
        // settles on page 1.
        Player.SetMouse(500, 400);
        Run(3f);
        Assert.Equal(1, slider.posX);
        Assert.Equal(new Rect(400, 250, 400, 300), ScreenRect(pages[1]));

        Drag(600, 400, 20, 0, 3);                                     // held still before the release: no flick
        // After twelve still frames, the 60 px offset alone decides, and it is too small to leave
        // page 1.
        Player.Step(12);
        Player.SetMouse(660, 400);
        Run(3f);
        Assert.Equal(1, slider.posX);
        Assert.Equal(new Rect(400, 250, 400, 300), ScreenRect(pages[1]));

        Drag(600, 400, -100, 0, 4);                                   // past the last page: springs back
        Player.SetMouse(200, 400);
        Run(3f);
        Assert.Equal(2, slider.posX);
        Assert.Equal(new Rect(400, 250, 400, 300), ScreenRect(pages[2]));
    }

    [Fact]
    public void ElasticPanelStretchesUnderADragAndSpringsBack()
    {
        GameObject root = Gui();
        ElasticPanelScript elastic = Add<ElasticPanelScript>(root, "Elastic");
        // At the default top left, the panel spans x 0 to 400 and y 500 to 800, where its area
        // must return.
        elastic.width = 400; elastic.height = 300;
        ElasticPanelAreaScript area = Add<ElasticPanelAreaScript>(elastic.gameObject, "Area");
        root.SetActive(true);
        Player.Step();

        // Five frames of 20 px drag the finger 100 px right from x 200.
        Drag(200, 700, 20, 0, 5);
        Assert.True(ScreenRect(area).x > 0);                          // pulled right (at half speed)
        Player.SetMouse(300, 700);
        Run(5f);
        Assert.Equal(new Rect(0, 500, 400, 300), ScreenRect(area));
    }

    // A mouse drag: press at (x, y), move by (dx, dy) a frame for the given frames, still held.
    static void Drag(float x, float y, float dx, float dy, int frames)
    {
        // The first frame is the press itself. Each later frame moves the held button one step,
        // ending at (x + frames * dx, y + frames * dy).
        Player.SetMouse(x, y, 0);
        Player.Step();
        for (int i = 1; i <= frames; i++)
        {
            Player.SetMouse(x + i * dx, y + i * dy, 0);
            Player.Step();
        }
    }

    // The GUI's bitmap fonts: one font "normal" at size 20 whose capitals are 10x16 and advance 12,
    // with a space and the text cursor '|'.
    internal static GUITextScript Fonts(Camera cam)
    {
        var chars = new System.Text.StringBuilder();
        // Each capital's glyph sits along the top row of the texture, 10 px per letter in alphabet
        // order: A at x 0, Z at x 250.
        for (char c = 'A'; c <= 'Z'; c++)
            chars.Append("<char id=\"" + (int)c + "\" x=\"" + (c - 'A') * 10 + "\" y=\"0\" width=\"10\" height=\"16\" xoffset=\"0\" yoffset=\"2\" xadvance=\"12\" page=\"0\" chnl=\"0\" />");
        // Character 124 is the cursor glyph, 2 by 20, at y 20 of the texture.
        chars.Append("<char id=\"124\" x=\"0\" y=\"20\" width=\"2\" height=\"20\" xoffset=\"0\" yoffset=\"0\" xadvance=\"2\" page=\"0\" chnl=\"0\" />");
        // The space has no size, so it draws an empty quad, but it still advances 6.
        chars.Append("<char id=\"32\" x=\"0\" y=\"0\" width=\"0\" height=\"0\" xoffset=\"0\" yoffset=\"0\" xadvance=\"6\" page=\"0\" chnl=\"0\" />");
        // BMFont-style XML with size 20 and line height 20 on a 256 by 256 page, matching the
        // texture given below.
        string xml = "<font><info size=\"20\" /><common lineHeight=\"20\" scaleW=\"256\" scaleH=\"256\" /><pages /><chars>" + chars + "</chars><kernings /></font>";
        var go = new GameObject("Fonts");
        // The object stays inactive while its camera, material and font list are set, so the
        // component starts with all of them in place.
        go.SetActive(false);
        GUITextScript fonts = go.AddComponent<GUITextScript>();
        fonts.guiCamera = cam;
        fonts.fontMaterial = new Material(Shader.Find("Font"));
        fonts.fonts.Add(new AccessBmFont.FontData { name = "normal", texture = Tex(256, 256), infoFile = Player.TextAsset("normal", xml) });
        go.SetActive(true);
        return fonts;
    }

    [Fact]
    public void TextIsLaidOutInGlyphsOfItsBitmapFont()
    {
        GameObject root = Gui();
        cam.orthographicSize = 1;
        Fonts(cam);
        TextScript text = Add<TextScript>(root, "Text");
        text.text = "AB C";
        text.usePercents = false; text.size = 40;   // twice the font's size
        text.alignHorizontal = LayoutScript.AlignHorizontal.CENTER; text.alignVertical = LayoutScript.AlignVertical.CENTER;
        root.SetActive(true);
        Player.Step();

        // The advances are 12 for A, 12 for B, 6 for the space and 12 for C, doubled at size 40:
        // 84 wide. The height of 40 is twice the line height of 20.
        Assert.Equal(new Vector2(2 * (12 + 12 + 6 + 12), 40), text.TextSize);
        // The 84 px line, centred on x 600, starts at 558. Centred on y 400, the 40 px line has
        // its top at 420. The doubled y offset of 2 puts the 32 px glyph's top at 416 and its
        // bottom at 384.
        Assert.Equal(new Rect(558, 384, 20, 32), ScreenRect(text));   // the first glyph, twice its size, the line centred
        Mesh mesh = text.GetComponent<MeshFilter>().sharedMesh;
        Assert.Equal(4 * 4, mesh.vertices.Length);             // one quad a character, the space too
        // vertices[12] is the first corner of the fourth quad, the C, at character index 3.
        Assert.Equal(3, text.GetCharAtPos(text.transform.TransformPoint(mesh.vertices[12])));   // the C

        // SetText rebuilds the mesh at once: one glyph, 24 wide, four vertices.
        text.SetText("A");
        Assert.Equal(new Vector2(24, 40), text.TextSize);
        Assert.Equal(4, text.GetComponent<MeshFilter>().sharedMesh.vertices.Length);
    }

    [Fact]
    public void AShadowedTextOutsideTheLayoutingKeepsItsDepthWhenItChanges()
    {
        GameObject root = Gui();
        // With layouting off, the text keeps the place it was given, the case this test covers for
        // repeated SetText calls.
        gui.enableLayouting = false;
        Fonts(cam);
        TextScript text = Add<TextScript>(root, "Text");
        text.text = "A";
        text.addShadow = true;
        root.SetActive(true);
        Player.Step();
        // The depth after the first frame. The two text changes that follow must leave it
        // unchanged.
        float z = text.transform.localPosition.z;

        text.SetText("B");
        text.SetText("C");
        Assert.Equal(z, text.transform.localPosition.z);
        // The camera looks along +z, so a larger local z places the shadow farther away than the
        // text.
        Assert.Equal(0.001f, text.transform.Find("Shadow").localPosition.z); // behind the text
    }

    [Fact]
    public void TextFieldTakesFocusOnAClickAndTheKeyboardText()
    {
        GUISkin skin = ScriptableObject.CreateInstance<GUISkin>();
        skin.textField = Style("textfield");
        // Style leaves the focused state out, so its background is set here.
        skin.textField.focused.background = Tex(16, 16);
        GameObject root = Gui(skin);
        Fonts(cam);
        TextFieldScript field = Add<TextFieldScript>(root, "Field");
        field.width = 300; field.height = 50;
        TextInputScript input = Add<TextInputScript>(field.gameObject, "Input");
        input.text = "AB"; input.usePercents = false; input.size = 20; input.fill = LayoutScript.Fill.ALL;
        root.SetActive(true);
        Player.Step();
        Assert.Same(skin.textField.hover, field.State);             // no collider: input everywhere

        Player.SetMouse(12, 790, 0);                                  // on the B
        Player.Step();
        Assert.True(field.isFocused);
        Assert.Same(skin.textField.focused, field.State);
        // At size 20 each capital advances 12, so A spans x 0 to 12 and B starts at x 12. The
        // cursor goes before B, at index 1.
        Assert.Equal(1, input.Cursor);
        Assert.Equal("AB", Player.Keyboard.text);

        // Typing is simulated by changing the keyboard's text. The release frame carries it into
        // the input, which now has three glyphs and twelve vertices.
        Player.Keyboard.text = "ABC";
        Player.SetMouse(12, 790);
        Player.Step();
        Assert.Equal("ABC", input.text);
        Assert.Equal(3 * 4, input.GetComponent<MeshFilter>().sharedMesh.vertices.Length);
    }

    // A press as the host gives it: the touch that the GUI camera raycasts and the mouse button.
    static void Press(float x, float y)
    {
        // The Began frame starts the press, and the Stationary frame keeps it down for a second
        // frame, so each press spans two frames.
        Player.SetTouches(Player.Touch(0, x, y, TouchPhase.Began));
        Player.SetMouse(x, y, 0);
        Player.Step();
        Player.SetTouches(Player.Touch(0, x, y, TouchPhase.Stationary));
        Player.Step();
    }

    static void Release(float x, float y)
    {
        // An Ended frame, then a frame with no touches, with the mouse button up in both.
        Player.SetTouches(Player.Touch(0, x, y, TouchPhase.Ended));
        Player.SetMouse(x, y);
        Player.Step();
        Player.SetTouches();
        Player.Step();
    }
}
