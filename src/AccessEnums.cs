/// <summary>
/// Shared enumerations for layout element kinds, style states, trigger phases, request formats and
/// campaigns. The two layout enums name the same kinds but number them differently, so converting
/// between them by raw value gives the wrong kind.
/// </summary>
public enum AccessLayoutType
{
    GUI = 0,
    Panel = 1,
    StylePanel = 2,
    Table = 3,
    Column = 4,
    Row = 5,
    Cell = 6,
    SlidePanel = 7,
    SlidePanelArea = 8,
    SlidePage = 9,
    ScrollPanel = 10,
    ScrollArea = 11,
    ElasticPanel = 12,
    ElasticPanelArea = 13,
    ScrollView = 14,
    HScrollbar = 15,
    HScrollbarLButton = 16,
    HScrollbarRButton = 17,
    HScrollbarArea = 18,
    HScrollbarHandle = 19,
    VScrollbar = 20,
    VScrollbarUButton = 21,
    VScrollbarDButton = 22,
    VScrollbarArea = 23,
    VScrollbarHandle = 24,
    Joystick = 25,
    Text = 26,
    TextInput = 27,
    Label = 28,
    TextField = 29,
    Image = 30,
    Button = 31,
    Checkbox = 32,
    CheckButton = 33,
    List = 34,
    ListItem = 35,
    Combobox = 36,
    Map = 37,
    Custom = 38,
    // A plain layout node never sets its type, so it keeps the default, the same value as GUI.
    Layout = 0
}

/// <summary>
/// Several names share each of the eight values, so turning a value into text may give any of its
/// names; compare by value, not by text.
/// </summary>
public enum AccessStyleState
{
    NORMAL = 0,
    ACTIVE = 1,
    HOVER = 2,
    FOCUSED = 3,
    ON_NORMAL = 4,
    ON_ACTIVE = 5,
    ON_HOVER = 6,
    ON_FOCUSED = 7,
    // Checkbox names: unchecked or checked, idle, hovered or pressed.
    NORMAL_HOVER = HOVER,
    NORMAL_PRESSED = ACTIVE,
    CHECKED = ON_NORMAL,
    CHECKED_HOVER = ON_HOVER,
    CHECKED_PRESSED = ON_ACTIVE,
    // List item names, by what the item shows: "Hover" while held, "Pressed" while only hovered.
    Normal = NORMAL,
    Hover = ACTIVE,
    Pressed = HOVER,
    Selected = ON_NORMAL,
    SelectedHover = ON_ACTIVE,
    SelectedPressed = ON_HOVER
}

/// <summary>
/// Phases of a trigger contact: enter, stay and exit.
/// </summary>
public enum GCS_TriggerEventType
{
    TriggerEnter = 0,
    TriggerStay = 1,
    TriggerExit = 2
}

/// <summary>
/// GUI and Map are left out here, so each kind is one below its AccessLayoutType value (Panel is 0
/// here and 1 there). Custom is two below: 36 here and 38 there.
/// </summary>
public enum LayoutType
{
    Panel = 0,
    StylePanel = 1,
    Table = 2,
    Column = 3,
    Row = 4,
    Cell = 5,
    SlidePanel = 6,
    SlidePanelArea = 7,
    SlidePage = 8,
    ScrollPanel = 9,
    ScrollArea = 10,
    ElasticPanel = 11,
    ElasticPanelArea = 12,
    ScrollView = 13,
    HScrollbar = 14,
    HScrollbarLButton = 15,
    HScrollbarRButton = 16,
    HScrollbarArea = 17,
    HScrollbarHandle = 18,
    VScrollbar = 19,
    VScrollbarUButton = 20,
    VScrollbarDButton = 21,
    VScrollbarArea = 22,
    VScrollbarHandle = 23,
    Joystick = 24,
    Text = 25,
    TextInput = 26,
    Label = 27,
    TextField = 28,
    Image = 29,
    Button = 30,
    Checkbox = 31,
    CheckButton = 32,
    List = 33,
    ListItem = 34,
    Combobox = 35,
    Custom = 36
}

public enum RequestFormat
{
    XML = 0,
    JSON = 1
}

/// <summary>
/// Values are unordered and include large and negative numbers. GeolocationAchievement parses
/// location and world-part names into these members and stores them by name, so names must stay
/// unique and must match exactly.
/// </summary>
public enum TypeCampaign
{
    none=0,
    First = 1,
    Second = 2,

    NorthAmerica = 9,
    Africa = 7,
    Europe = 8,
    Asia = 6,
    SouthAmerica = 10,
    ArtTeam = 4,
    Russia = 11,
    AustraliaOceania = 5,
    Wonder = 12,
    
    MoskowRedSquare = 3,
    Victoria = 2103273110,
    GrandCanyon = 2074109465,
    MachuPikchu = 1917597643,
    Coliseum = 1042395189,
    Stonehenge = 87937586,
    Hollywood = 105481580,
    SydneyTheatre = 2085076226,
    EasterIsland = -275065928,
    Liberty = -596466443,
    BigBarrierRif = -750059669,
    Egipt = -1108771581,
    AnghorWat = 1079475669,
    Jiesus = 1034529604,
    MockowCity = 1959065138,
    BigBen = -2019628613,
    ForbiddenCity = -848957819,
    LuzhnikiStadium = -1992487809,
    MilfordSound = 1889702972,
    Serengeti = -327929598,
    Airport = 13,
    Himedzi=39361448,
    Third=45,

    BonusLevels = -23213,
    BonusFirst = -20196613,
    BonusSecond = -20613,
    BonusThird=-1232,
    AllGeo=-956


}

/// <summary>
/// Numbering starts at 1, so the default value 0 matches no member.
/// </summary>
public enum TypeCompaignLevel
{
	Compaign =1,
	GEO =2,
	Bonus=3
	
}
