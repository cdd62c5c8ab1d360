/*
 * Drives one level button. Assigning a name through SetLevelName looks up the level's info and
 * sets the label, up to three star marks, the lock, open or complete plane and an optional strip
 * of used power-up icons. Clicking an open level sends OnLoadLevel and loads it at the end of the
 * frame; clicking a locked one asks the shop to unlock it. Purchase and campaign-click messages
 * re-apply the current name after 0.1 seconds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Obvobex.AGUI.Message;
using Pirates.Tool;
using UnityEngine;

[AddComponentMenu("NGUI/TORREDOR/Select Level")]
public class SelectLevel : MonoBehaviour
{
    private const string prefPieceName = "PowerUp_Icons";
    private const string prefPieceNameLight = "PowerUp_Iconslight";

    [SerializeField]
    private bool drawOriginalName;

    private AccessTextScript levelLabel;
    [SerializeField] private string levelName;

    private Pirates.Tool.LevelDataInfo levelInfo;

    private static Material _materialCompleted;
    private static Material _materialUnCompleted;

    private bool _loadingInProgress;

    private string LevelName
    {
        get { return levelName; }
        set
        {
            levelName = value;
            // An empty name hides every child renderer and keeps levelName empty; the level info
            // is still looked up and applied either way.
            SetVisual = (levelName != string.Empty);
            levelInfo = GameToolsFactory.Instanse.LevelScoreManager.GetLevelInfo(levelName);

            InitButton(levelInfo);
        }
    }

    private List<MeshRenderer> LevelStars
    {
        get
        {
            // Builds a new list with three FindChild lookups on every read, so each index access
            // repeats them.
            return new List<MeshRenderer>()
                {
                    transform.FindChild("X_Red_Small_01").GetComponent<MeshRenderer>(),
                    transform.FindChild("X_Red_Small_02").GetComponent<MeshRenderer>(),
                    transform.FindChild("X_Red_Small_03").GetComponent<MeshRenderer>()
                };
        }
    }

    protected void Awake()
    {
        Manager.MessageRegister(this, Name.Shop_PurcharaseOpetLevelsDone.ConvertToString(),RefrechHandler);
        Manager.MessageRegister(this, Name.Click_Campaign.ConvertToString(), RefrechHandler);
    }

    private void RefrechHandler()
    {
        // Coroutines can only start on an active object, so hidden buttons skip the refresh.
        if (gameObject.activeInHierarchy)
        {
            StartCoroutine(RefrechAgain());
        }
    }

    private IEnumerator RefrechAgain()
    {
        yield return new WaitForSeconds(0.1f);
        // Re-assigning the same name re-reads the level info, picking up purchases or progress.
        if (!string.IsNullOrEmpty(levelName))
        {
            LevelName = levelName;
        }
    }

    private void Start()
    {
        // Hides every child renderer and clears levelName, including a serialized one.
        // SetLevelName therefore has to be called after Start for the button to show a level.
        SetVisual = false;
        levelLabel = GetComponentInChildren<AccessTextScript>();
        levelLabel.enabled = true;

        if (drawOriginalName)
        {
            GetComponent<BoxCollider>().enabled = true;
        }
    }

    private void InitButton(LevelDataInfo levelInfo)
    {
        // The label stays empty for a locked level unless drawOriginalName is set.
        levelLabel.SetText(string.Empty);

        if (levelInfo.IsOpen || drawOriginalName)
        {
            levelLabel.SetText(GetLevelButtonText());
        }

        SetLevelStars(levelInfo.Stars);

        // Complete shows the brown plane, open but not complete shows the blue one, and not open
        // shows the lock. For example, a level that is open and complete shows brown only.
        SetLevelIsComplete = levelInfo.IsComplete;
        SetLevelIsOpen = levelInfo.IsOpen && !levelInfo.IsComplete;
        SetLevelIsLock = !levelInfo.IsOpen;

        SetUsedPowerWraps(levelInfo.usedPowerWraps);
    }

    private string GetLevelButtonText()
    {
        if (!drawOriginalName)
        {
            // Takes the third underscore-separated part of the object name as a number, so
            // Level_Button_07 shows "7". Fewer than three parts or a non-numeric part throws.
            return int.Parse(gameObject.name.Split('_')[2]).ToString();
        }
        return GameLevelsManager.GetOfficialName(levelName);
    }

    private void SetLevelStars(int count)
    {
        // Hides all three marks, then shows the first count of them; for example, 2 shows marks 01
        // and 02.
        for (int i = 0; i < 3; i++)
        {
            LevelStars[i].enabled = false;
        }
        for (int j = 0; j < count; j++)
        {
            LevelStars[j].enabled = true;
        }
    }

    public string SetLevelName
    {
        set { LevelName = value; }
    }

    public void OnSelectLevelHandler()
    {
        if (!levelInfo.IsOpen)
        {
            // A locked button buys its geo point when it draws the official name, otherwise its
            // level type. A type found among all campaign infos gets RequestBuyUnlock, and any
            // other type gets BuyUnlock.
            TypeCampaign buyType = drawOriginalName ? levelInfo.typeGeoPoint : levelInfo.typeLevel;

            if (GameLevelsManager.GetAllCompaignInfo().Exists((c) => c.typeCampaign == buyType))
            {
                Manager.MessageCall(this, ShopCommand.RequestBuyUnlock.ToString(), buyType);
            }
            else
            {
                Manager.MessageCall(this, ShopCommand.BuyUnlock.ToString(), buyType);
            }
        }
        else
        {
            Manager.MessageCall(this, Name.OnLoadLevel.ConvertToString());
            StartCoroutine(LoadAfter());
        }
    }

    private IEnumerator LoadAfter()
    {
        // The flag is never cleared, so repeated clicks on the same button start at most one load.
        if (_loadingInProgress)
        {
            yield break;
        }
        _loadingInProgress = true;

        yield return new WaitForEndOfFrame();
        SceneManager.Instance.LoadLevel(levelName);
    }

    public bool SetVisual
    {
        set
        {
            foreach (MeshRenderer meshRenderer in GetComponentsInChildren<MeshRenderer>())
            {
                meshRenderer.enabled = value;
            }
            if (!value)
            {
                levelName = string.Empty;
            }
        }
    }

    private bool SetLevelIsLock
    {
        set
        {
            // These three setters find their child renderer on first use and cache it in the
            // fields below.
            if (setLevelIsLock == null)
            {
                setLevelIsLock = transform.FindChild("Button_Level_Lock").GetComponent<MeshRenderer>();
            }

            setLevelIsLock.enabled = value;
        }
    }

    private bool SetLevelIsComplete
    {
        set
        {
            if (completePlane == null)
            {
                completePlane = transform.FindChild("Button_Level_Brown").GetComponent<MeshRenderer>();
            }

            completePlane.enabled = value;
        }
    }

    private bool SetLevelIsOpen
    {
        set
        {
            if (openPlane == null)
            {
                openPlane = transform.FindChild("Button_Level_Blue").GetComponent<MeshRenderer>();
            }

            openPlane.enabled = value;
        }
    }

    MeshRenderer setLevelIsLock = null;
    MeshRenderer completePlane = null;
    MeshRenderer openPlane = null;

    GameObject powerWrapsIcons;

    private GameObject PowerWrapsIcons
    {
        get
        {
            if (powerWrapsIcons == null)
            {
                // Instantiated lazily from Resources and placed as a child at the button's origin.
                // SetUsedPowerWraps destroys it when no power-ups were used.
                powerWrapsIcons = (GameObject)Instantiate(Resources.Load(prefPieceName));

                powerWrapsIcons.transform.parent = transform;
                powerWrapsIcons.transform.localPosition = Vector3.zero;
            }

            return powerWrapsIcons;
        }
    }

    Dictionary<TypeItem, GameObject> powerWraps;

    private Dictionary<TypeItem, GameObject> GetParsedPowerWraps
    {
        get
        {
            if (powerWraps == null)
            {
                powerWraps = new Dictionary<TypeItem, GameObject>();

                // Maps each TypeItem to the icon child whose name equals the enum name. Two such
                // children with the same name make Add throw, and items without a child get no
                // entry.
                foreach (TypeItem p in Enum.GetValues(typeof(TypeItem)))
                {
                    foreach (Transform transform in PowerWrapsIcons.GetComponentsInChildren<Transform>())
                    {
                        if (transform.name == p.ToString())
                        {
                            powerWraps.Add(p, transform.gameObject);
                        }
                    }
                }
            }

            return powerWraps;
        }
    }

    private void SetUsedPowerWraps(List<TypeItem> usedPower)
    {
        // With no used power-ups, the icon strip is destroyed and the map dropped, so the next
        // non-empty list builds both again.
        if (usedPower.Count == 0)
        {
            if (powerWrapsIcons != null)
            {
                Destroy(powerWrapsIcons);
                if (powerWraps != null)
                {
                    powerWraps.Clear();
                }
                powerWraps = null;
            }
            return;
        }

        IndicateForAll(usedPower, GetParsedPowerWraps);
    }

    private void IndicateForAll(List<TypeItem> usedPower, Dictionary<TypeItem, GameObject> powerWrapsObj)
    {
        //Unselect
        Dictionary<TypeItem, GameObject>.ValueCollection valeyCollection = GetParsedPowerWraps.Values;
        foreach (GameObject powerWrapGo in valeyCollection)
        {
            powerWrapGo.renderer.enabled = false;
        }

        //Coloring
        foreach (TypeItem item in usedPower)
        {
            // Every used item needs an entry in the map; otherwise the indexer throws
            // KeyNotFoundException.
            GetParsedPowerWraps[item].renderer.enabled = true;
        }
    }

    private void IndicateForOne(List<TypeItem> usedPower, Dictionary<TypeItem, GameObject> powerWrapsObj)
    {
        Dictionary<TypeItem, GameObject>.ValueCollection valeyCollection = GetParsedPowerWraps.Values;
        foreach (GameObject powerWrapGo in valeyCollection)
        {
            powerWrapGo.renderer.enabled = false;
        }

        // Shows only the PowerUp icon when any power-up was used, whatever the list holds.
        if (usedPower.Count > 0)
        {
            powerWrapsObj[TypeItem.PowerUp].renderer.enabled = true;
        }
    }
}
