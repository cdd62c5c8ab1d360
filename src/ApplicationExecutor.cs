/*
 * Applies a configured list of actions to UnityEngine.Application each time DoAction runs. Every
 * row of itemTable either calls an Application method or assigns an Application property, and the
 * row's itemNameUin is matched against fixed case values to pick which one. The row's itemNumber
 * then selects, from the serialized list for that method or property shape, the entry whose uin
 * equals it, and that entry supplies the arguments or the value. Rows run in stored order, and a
 * row whose itemNameUin has no case, or whose itemNumber matches no entry, does nothing.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using ACCESS.Utility;

//////////////////////////////////////////////////////////////////////////
// Executors created with ExecutorGenerator could be used as is or for  //
// further modification (adding your own conditions). But you shouldn't //
// delete previously generated functionality                            //
//////////////////////////////////////////////////////////////////////////

[ACCESS.Attributes.Group("Application")]
public class ApplicationExecutor : ACCESS.Action.AccessActionBase
{
    //All available variables information who have one value:
    [SerializeField]
    private List<ItemTable> itemTable = new List<ItemTable>();
    /// <summary>
    /// Holds the same fourteen itemNameUin values that DoAction's two switch statements handle:
    /// eleven in the method switch and three in the property switch.
    /// </summary>
    private int[] ObjectUins = { -1575992651, 66763526, 51792154, 228613299, 1109237939, -1340319304, 111362732, -1558360133, -1609845409, 121812400, -1543957754, 306815926, 1007070858, 67893685 };
    /// <summary>
    /// Each value list below holds entries for one Application property, and DoAction applies the
    /// entry whose uin equals a row's itemNumber, so different rows can point at different entries
    /// of the same list.
    /// </summary>
    [SerializeField]
    private List<VariableDataThreadPrioritybackgroundLoadingPriority> VariableDataThreadPrioritybackgroundLoadingPriorityItems = new List<VariableDataThreadPrioritybackgroundLoadingPriority>();
    [SerializeField]
    private List<VariableDataBoolrunInBackground> VariableDataBoolrunInBackgroundItems = new List<VariableDataBoolrunInBackground>();
    [SerializeField]
    private List<VariableDataInttargetFrameRate> VariableDataInttargetFrameRateItems = new List<VariableDataInttargetFrameRate>();
    //Available argumemtns lists for methods
    [SerializeField]
    private List<MethodArgument> MethodArgumentItems = new List<MethodArgument>();
    /// <summary>
    /// Argument lists are grouped by parameter shape rather than by method, so
    /// MethodArgumentIntindexItems serves both the LoadLevel and LoadLevelAdditive index cases, and
    /// an itemNumber is looked up in whichever shared list its case reads.
    /// </summary>
    [SerializeField]
    private List<MethodArgumentIntindex> MethodArgumentIntindexItems = new List<MethodArgumentIntindex>();
    [SerializeField]
    private List<MethodArgumentStringname> MethodArgumentStringnameItems = new List<MethodArgumentStringname>();
    [SerializeField]
    private List<MethodArgumentStringfilenameIntsuperSize> MethodArgumentStringfilenameIntsuperSizeItems = new List<MethodArgumentStringfilenameIntsuperSize>();
    [SerializeField]
    private List<MethodArgumentStringfilename> MethodArgumentStringfilenameItems = new List<MethodArgumentStringfilename>();
    [SerializeField]
    private List<MethodArgumentStringfunctionNameObjectArrayargs> MethodArgumentStringfunctionNameObjectArrayargsItems = new List<MethodArgumentStringfunctionNameObjectArrayargs>();
    [SerializeField]
    private List<MethodArgumentStringscript> MethodArgumentStringscriptItems = new List<MethodArgumentStringscript>();
    [SerializeField]
    private List<MethodArgumentStringurl> MethodArgumentStringurlItems = new List<MethodArgumentStringurl>();

    /// <summary>
    /// One configured action: DoAction reads method to choose between the method switch and the
    /// property switch, itemNameUin to choose the case, and itemNumber to find the matching
    /// argument or value entry.
    /// </summary>
    [Serializable]
    private class ItemTable
    {
        /// <summary>
        /// Compared with the case labels in DoAction; a value with no matching case makes the row
        /// do nothing.
        /// </summary>
        public int itemNameUin;
        /// <summary>
        /// Matched against the uin of entries in the list the case reads, not used as a list
        /// position; for example, itemNumber 7 finds the entry whose uin is 7 wherever that entry
        /// sits in the list.
        /// </summary>
        public int itemNumber;
        public bool zeroArgsCount;
        /// <summary>
        /// When true, the row goes to the method switch; when false, to the property switch.
        /// </summary>
        public bool method;
        public bool opened;
    }

    [Serializable]
    private class VariableDataThreadPrioritybackgroundLoadingPriority
    {
        /// <summary>
        /// Hidden in the Inspector; it is the key a row's itemNumber must equal for this value to
        /// be applied.
        /// </summary>
        [HideInInspector]
        public int uin;
        public ThreadPriority backgroundLoadingPriority;
    }

    [Serializable]
    private class VariableDataBoolrunInBackground
    {
        [HideInInspector]
        public int uin;
        public bool runInBackground;
    }

    [Serializable]
    private class VariableDataInttargetFrameRate
    {
        [HideInInspector]
        public int uin;
        public int targetFrameRate;
    }

    /// <summary>
    /// Carries only a uin and serves the parameterless Quit and CancelQuit cases; an entry with the
    /// matching uin must still exist, or the call is skipped.
    /// </summary>
    [Serializable]
    private class MethodArgument
    {
         [HideInInspector]
         public int uin;
    }

    [Serializable]
    private class MethodArgumentIntindex
    {
         [HideInInspector]
         public int uin;
         public int index;
    }

    [Serializable]
    private class MethodArgumentStringname
    {
         [HideInInspector]
         public int uin;
         public string name;
    }

    /// <summary>
    /// filename and superSize from one entry are passed together to the two-argument
    /// CaptureScreenshot call in DoAction.
    /// </summary>
    [Serializable]
    private class MethodArgumentStringfilenameIntsuperSize
    {
         [HideInInspector]
         public int uin;
         public string filename;
         public int superSize;
    }

    [Serializable]
    private class MethodArgumentStringfilename
    {
         [HideInInspector]
         public int uin;
         public string filename;
    }

    /// <summary>
    /// functionName and args from the matched entry are handed to Application.ExternalCall.
    /// </summary>
    [Serializable]
    private class MethodArgumentStringfunctionNameObjectArrayargs
    {
         [HideInInspector]
         public int uin;
         public string functionName;
         public object[] args;
    }

    [Serializable]
    private class MethodArgumentStringscript
    {
         [HideInInspector]
         public int uin;
         public string script;
    }

    [Serializable]
    private class MethodArgumentStringurl
    {
         [HideInInspector]
         public int uin;
         public string url;
    }

    /// <summary>
    /// Walks itemTable once from first to last row, so actions take effect in stored order. For
    /// example, take a row with method true, itemNameUin -1609845409 and itemNumber 3, where
    /// MethodArgumentIntindexItems holds entries with uin 1 and 3 and index 0 and 2. That row
    /// reaches the -1609845409 case, skips the first entry, matches the second and calls
    /// LoadLevel(2).
    /// </summary>
    public override void DoAction(params object[] data)
    {
        //Getting table length
        int lenTable = itemTable.Count;
        //Proceed every row
        for (int i = 0; i < lenTable; i++)
        {
            var row = itemTable[i];
            //Checking what to use: method or variable
            if (row.method)
            {
				switch (row.itemNameUin)
				{    
                    // Each case takes its list's count, scans for the first entry whose uin equals
                    // row.itemNumber, makes the call with that entry and stops scanning. With
                    // duplicate uins only the first entry is used, and with an empty list or no
                    // match nothing is called.
                    case 67893685:
                        int MethodArguments67893685 = MethodArgumentItems.Count;
                        for (int l = 0; l < MethodArguments67893685; l++)
                        {
                            if (MethodArgumentItems[l].uin == row.itemNumber)
                            {
                                UnityEngine.Application.Quit();
                                // This break leaves only the inner for loop; the break after the
                                // loop leaves the switch, and the outer loop moves on to the next
                                // row.
                                break;
                            }
                        }
                        break;

                    // Reads MethodArgumentItems just as the Quit case does, so whether anything is
                    // called depends only on an entry with the matching uin being present.
                    case 228613299:
                        int MethodArguments228613299 = MethodArgumentItems.Count;
                        for (int l = 0; l < MethodArguments228613299; l++)
                        {
                            if (MethodArgumentItems[l].uin == row.itemNumber)
                            {
                                UnityEngine.Application.CancelQuit();
                                break;
                            }
                        }
                        break;

                    // Loads a level by the matched entry's integer index; the string-name case
                    // below reads MethodArgumentStringnameItems instead.
                    case -1609845409:
                        int MethodArguments_1609845409 = MethodArgumentIntindexItems.Count;
                        for (int l = 0; l < MethodArguments_1609845409; l++)
                        {
                            if (MethodArgumentIntindexItems[l].uin == row.itemNumber)
                            {
                                UnityEngine.Application.LoadLevel(MethodArgumentIntindexItems[l].index);
                                break;
                            }
                        }
                        break;

                    case 121812400:
                        int MethodArguments121812400 = MethodArgumentStringnameItems.Count;
                        for (int l = 0; l < MethodArguments121812400; l++)
                        {
                            if (MethodArgumentStringnameItems[l].uin == row.itemNumber)
                            {
                                UnityEngine.Application.LoadLevel(MethodArgumentStringnameItems[l].name);
                                break;
                            }
                        }
                        break;

                    // Shares MethodArgumentIntindexItems with the LoadLevel index case, so the
                    // same itemNumber would select the same index in both.
                    case -1543957754:
                        int MethodArguments_1543957754 = MethodArgumentIntindexItems.Count;
                        for (int l = 0; l < MethodArguments_1543957754; l++)
                        {
                            if (MethodArgumentIntindexItems[l].uin == row.itemNumber)
                            {
                                UnityEngine.Application.LoadLevelAdditive(MethodArgumentIntindexItems[l].index);
                                break;
                            }
                        }
                        break;

                    // Shares MethodArgumentStringnameItems with the LoadLevel name case and passes
                    // the matched name unchanged.
                    case 306815926:
                        int MethodArguments306815926 = MethodArgumentStringnameItems.Count;
                        for (int l = 0; l < MethodArguments306815926; l++)
                        {
                            if (MethodArgumentStringnameItems[l].uin == row.itemNumber)
                            {
                                UnityEngine.Application.LoadLevelAdditive(MethodArgumentStringnameItems[l].name);
                                break;
                            }
                        }
                        break;

                    // The filename-and-superSize overload reads its own list; the filename-only
                    // case below reads a separate list even though both entry types carry a
                    // filename.
                    case -1340319304:
                        int MethodArguments_1340319304 = MethodArgumentStringfilenameIntsuperSizeItems.Count;
                        for (int l = 0; l < MethodArguments_1340319304; l++)
                        {
                            if (MethodArgumentStringfilenameIntsuperSizeItems[l].uin == row.itemNumber)
                            {
                                UnityEngine.Application.CaptureScreenshot(MethodArgumentStringfilenameIntsuperSizeItems[l].filename, MethodArgumentStringfilenameIntsuperSizeItems[l].superSize);
                                break;
                            }
                        }
                        break;

                    case 1109237939:
                        int MethodArguments1109237939 = MethodArgumentStringfilenameItems.Count;
                        for (int l = 0; l < MethodArguments1109237939; l++)
                        {
                            if (MethodArgumentStringfilenameItems[l].uin == row.itemNumber)
                            {
                                UnityEngine.Application.CaptureScreenshot(MethodArgumentStringfilenameItems[l].filename);
                                break;
                            }
                        }
                        break;

                    // The args array of the matched entry is passed as it stands, alongside
                    // functionName.
                    case 111362732:
                        int MethodArguments111362732 = MethodArgumentStringfunctionNameObjectArrayargsItems.Count;
                        for (int l = 0; l < MethodArguments111362732; l++)
                        {
                            if (MethodArgumentStringfunctionNameObjectArrayargsItems[l].uin == row.itemNumber)
                            {
                                UnityEngine.Application.ExternalCall(MethodArgumentStringfunctionNameObjectArrayargsItems[l].functionName, MethodArgumentStringfunctionNameObjectArrayargsItems[l].args);
                                break;
                            }
                        }
                        break;

                    // Passes the matched entry's script string unchanged to ExternalEval.
                    case -1558360133:
                        int MethodArguments_1558360133 = MethodArgumentStringscriptItems.Count;
                        for (int l = 0; l < MethodArguments_1558360133; l++)
                        {
                            if (MethodArgumentStringscriptItems[l].uin == row.itemNumber)
                            {
                                UnityEngine.Application.ExternalEval(MethodArgumentStringscriptItems[l].script);
                                break;
                            }
                        }
                        break;

                    // Passes the matched entry's url unchanged to OpenURL.
                    case 1007070858:
                        int MethodArguments1007070858 = MethodArgumentStringurlItems.Count;
                        for (int l = 0; l < MethodArguments1007070858; l++)
                        {
                            if (MethodArgumentStringurlItems[l].uin == row.itemNumber)
                            {
                                UnityEngine.Application.OpenURL(MethodArgumentStringurlItems[l].url);
                                break;
                            }
                        }
                        break;

				}
            }
            else
            {
				// Property rows use the same uin lookup but assign instead of call, so a later row
				// targeting the same property replaces the value set by an earlier row.
				switch (row.itemNameUin)
				{    
                    // Assigns backgroundLoadingPriority from the first entry whose uin equals
                    // itemNumber.
                    case 51792154:
                        int Variablebackground51792154 = VariableDataThreadPrioritybackgroundLoadingPriorityItems.Count;
                        for (int l = 0; l < Variablebackground51792154; l++)
                        {
                            if (VariableDataThreadPrioritybackgroundLoadingPriorityItems[l].uin == row.itemNumber)
                            {
                                UnityEngine.Application.backgroundLoadingPriority = VariableDataThreadPrioritybackgroundLoadingPriorityItems[l].backgroundLoadingPriority;
                                break;
                            }
                        }
						break;

                    // Sets runInBackground to the matched entry's bool; with no matching entry the
                    // current setting is left as it is.
                    case -1575992651:
                        int VariablerunInBackground_1575992651 = VariableDataBoolrunInBackgroundItems.Count;
                        for (int l = 0; l < VariablerunInBackground_1575992651; l++)
                        {
                            if (VariableDataBoolrunInBackgroundItems[l].uin == row.itemNumber)
                            {
                                UnityEngine.Application.runInBackground = VariableDataBoolrunInBackgroundItems[l].runInBackground;
                                break;
                            }
                        }
						break;

                    // Assigns the matched entry's integer to targetFrameRate without any range
                    // check in this code.
                    case 66763526:
                        int VariabletargetFrameRate66763526 = VariableDataInttargetFrameRateItems.Count;
                        for (int l = 0; l < VariabletargetFrameRate66763526; l++)
                        {
                            if (VariableDataInttargetFrameRateItems[l].uin == row.itemNumber)
                            {
                                UnityEngine.Application.targetFrameRate = VariableDataInttargetFrameRateItems[l].targetFrameRate;
                                break;
                            }
                        }
						break;

				}
			}
		}
    }
}
