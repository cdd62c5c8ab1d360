/*
 * Applies a serialized, ordered list of Screen property writes and SetResolution calls when the
 * action runs. Each itemTable entry picks a target by the code in itemNameUin and a parameter
 * record by itemNumber. DoAction walks the table and switches on that code. It then scans the
 * typed list for that target for the first record whose uin equals itemNumber, and either assigns
 * its value to UnityEngine.Screen or passes its fields to SetResolution. An entry whose code has
 * no case, or whose number matches no record, does nothing.
 */
using UnityEngine;
using ACCESS.Attributes;
using ACCESS.Action;
using System;
using System.Collections.Generic;
using ObjectPool;


[Group("Screen")]

public class ScreenExecutor : AccessActionBase
{
	/// <summary>
	/// One step of the action: itemNameUin names what to set or call, and itemNumber links to the
	/// parameter record holding the values.
	/// </summary>
	[Serializable]
	private class ItemTable
	{
		/// <summary>
		/// Must equal one of the literal case codes in DoAction; any other value is skipped
		/// silently.
		/// </summary>
		public int itemNameUin;
		/// <summary>
		/// Compared with the uin of records in the target's list, so several steps can share one
		/// list and still pick different records.
		/// </summary>
		public int itemNumber;
		/// <summary>
		/// method routes the entry to the SetResolution switch when true and to the property switch
		/// when false; a property code with method set matches no case there and is skipped.
		/// </summary>
		public bool zeroArgsCount, method;
		public bool opened;
	}
	/// <summary>
	/// Steps run in list order, so a later step that writes the same Screen property replaces the
	/// value an earlier step wrote.
	/// </summary>
	[SerializeField]
	private List<ItemTable> itemTable = new List<ItemTable>();	
	
	/// <summary>
	/// Holds the same codes that DoAction tests, with the targets noted beside them; DoAction
	/// compares against its own literal copies, so a changed or added code has to be edited in both
	/// places.
	/// </summary>
	int[] ObjectUins = {
	
		   38801715, //- Val bool autorotateToLandscapeLeft
		  -110623259, //- Val bool autorotateToLandscapeRight
		  -451836412, //- Val bool autorotateToPortrait
		   1350108507, //- Val bool autorotateToPortraitUpsideDown
		  -446103802, //- Val bool fullScreen
		   2142198782, //- Val bool lockCursor
		   257654608, //- Val bool showCursor
		  -1090565003, //- Val int sleepTimeout
		  -688842934, //- Val UnityEngine.ScreenOrientation orientation
		  -114055919, //- method SetResolution
		  1527622022, //- method SetResolution
		
		};

	/// <summary>
	/// Record for one autorotateToLandscapeLeft write; every other VariableData class below has the
	/// same shape, with uin plus a single value of the property's type.
	/// </summary>
	[Serializable]	
	private class VariableDataBoolautorotateToLandscapeLeft
	{
		/// <summary>
		/// Stays serialized but is hidden from the inspector; it is the key that itemNumber is
		/// matched against.
		/// </summary>
		[HideInInspector]
		public int uin;

		public bool autorotateToLandscapeLeft;
	}
	/// <summary>
	/// Searched linearly in DoAction; when two records share a uin, only the first in list order is
	/// used.
	/// </summary>
	[SerializeField]
	private List<VariableDataBoolautorotateToLandscapeLeft> VariableDataBoolautorotateToLandscapeLeftItems = new List<VariableDataBoolautorotateToLandscapeLeft>();
	[Serializable]	
	private class VariableDataBoolautorotateToLandscapeRight
	{
		[HideInInspector]
		public int uin;

		public bool autorotateToLandscapeRight;
	}
	[SerializeField]
	private List<VariableDataBoolautorotateToLandscapeRight> VariableDataBoolautorotateToLandscapeRightItems = new List<VariableDataBoolautorotateToLandscapeRight>();
	[Serializable]	
	private class VariableDataBoolautorotateToPortrait
	{
		[HideInInspector]
		public int uin;

		public bool autorotateToPortrait;
	}
	[SerializeField]
	private List<VariableDataBoolautorotateToPortrait> VariableDataBoolautorotateToPortraitItems = new List<VariableDataBoolautorotateToPortrait>();
	[Serializable]	
	private class VariableDataBoolautorotateToPortraitUpsideDown
	{
		[HideInInspector]
		public int uin;

		public bool autorotateToPortraitUpsideDown;
	}
	[SerializeField]
	private List<VariableDataBoolautorotateToPortraitUpsideDown> VariableDataBoolautorotateToPortraitUpsideDownItems = new List<VariableDataBoolautorotateToPortraitUpsideDown>();
	[Serializable]	
	private class VariableDataBoolfullScreen
	{
		[HideInInspector]
		public int uin;

		public bool fullScreen;
	}
	[SerializeField]
	private List<VariableDataBoolfullScreen> VariableDataBoolfullScreenItems = new List<VariableDataBoolfullScreen>();
	[Serializable]	
	private class VariableDataBoollockCursor
	{
		[HideInInspector]
		public int uin;

		public bool lockCursor;
	}
	[SerializeField]
	private List<VariableDataBoollockCursor> VariableDataBoollockCursorItems = new List<VariableDataBoollockCursor>();
	[Serializable]	
	private class VariableDataScreenOrientationorientation
	{
		[HideInInspector]
		public int uin;

		public UnityEngine.ScreenOrientation orientation;
	}
	[SerializeField]
	private List<VariableDataScreenOrientationorientation> VariableDataScreenOrientationorientationItems = new List<VariableDataScreenOrientationorientation>();
	[Serializable]	
	private class VariableDataBoolshowCursor
	{
		[HideInInspector]
		public int uin;

		public bool showCursor;
	}
	[SerializeField]
	private List<VariableDataBoolshowCursor> VariableDataBoolshowCursorItems = new List<VariableDataBoolshowCursor>();
	/// <summary>
	/// Holds an int written straight to Screen.sleepTimeout, which also accepts Unity's
	/// SleepTimeout constants, such as NeverSleep (-1) and SystemSetting (-2).
	/// </summary>
	[Serializable]	
	private class VariableDataIntsleepTimeout
	{
		[HideInInspector]
		public int uin;

		public int sleepTimeout;
	}
	[SerializeField]
	private List<VariableDataIntsleepTimeout> VariableDataIntsleepTimeoutItems = new List<VariableDataIntsleepTimeout>();
	/// <summary>
	/// Arguments for the four-parameter SetResolution overload, selected by code 1527622022; the
	/// last field is passed as the preferred refresh rate.
	/// </summary>
	[Serializable]	
	private class MethodArgumentIntwidthIntheightBoolfullscreenIntpreferredRefreshRate
	{
		[HideInInspector]
		public int uin;

		public int width;
		 public int height;
		 public bool fullscreen;
		 public int preferredRefreshRate;
	}
	[SerializeField]
	private List<MethodArgumentIntwidthIntheightBoolfullscreenIntpreferredRefreshRate> MethodArgumentIntwidthIntheightBoolfullscreenIntpreferredRefreshRateItems = new List<MethodArgumentIntwidthIntheightBoolfullscreenIntpreferredRefreshRate>();
	/// <summary>
	/// Arguments for the three-parameter SetResolution overload, selected by code -114055919.
	/// </summary>
	[Serializable]	
	private class MethodArgumentIntwidthIntheightBoolfullscreen
	{
		[HideInInspector]
		public int uin;

		public int width;
		 public int height;
		 public bool fullscreen;
	}
	[SerializeField]
	private List<MethodArgumentIntwidthIntheightBoolfullscreen> MethodArgumentIntwidthIntheightBoolfullscreenItems = new List<MethodArgumentIntwidthIntheightBoolfullscreen>();

	/// <summary>
	/// The data arguments are not read; everything comes from the serialized lists. Example: an
	/// entry with method false, itemNameUin -446103802 and itemNumber 3 finds the first fullScreen
	/// record with uin 3 and assigns its bool to Screen.fullScreen.
	/// </summary>
	public override void DoAction(params object[] data)
	{
		// The count is read once, before the first iteration.
		for(int i = itemTable.Count, j = 0; j < i; j++)
		{
			
			var o = itemTable[j];
			
			if (o.method){//- method
			switch(o.itemNameUin)
			{
			case 1527622022:	//- SetResolution.args.(d,d,System.Boolean,d)
			{
				for(int k = 0, n = MethodArgumentIntwidthIntheightBoolfullscreenIntpreferredRefreshRateItems.Count; k < n; k++)
				{
					// Non-matching records are skipped; the break after the call makes each step
					// act at most once, even when several records share the uin.
					if(MethodArgumentIntwidthIntheightBoolfullscreenIntpreferredRefreshRateItems[k].uin != o.itemNumber) continue;
					UnityEngine.Screen.SetResolution(MethodArgumentIntwidthIntheightBoolfullscreenIntpreferredRefreshRateItems[k].width, MethodArgumentIntwidthIntheightBoolfullscreenIntpreferredRefreshRateItems[k].height, MethodArgumentIntwidthIntheightBoolfullscreenIntpreferredRefreshRateItems[k].fullscreen, MethodArgumentIntwidthIntheightBoolfullscreenIntpreferredRefreshRateItems[k].preferredRefreshRate);
					break;
				}
				// Leaves the switch for this step only; the outer loop carries on with the next
				// table entry.
				break;
			}
			case -114055919:	//- SetResolution.args.(d,d,System.Boolean)
			{
				for(int k = 0, n = MethodArgumentIntwidthIntheightBoolfullscreenItems.Count; k < n; k++)
				{
					if(MethodArgumentIntwidthIntheightBoolfullscreenItems[k].uin != o.itemNumber) continue;
					UnityEngine.Screen.SetResolution(MethodArgumentIntwidthIntheightBoolfullscreenItems[k].width, MethodArgumentIntwidthIntheightBoolfullscreenItems[k].height, MethodArgumentIntwidthIntheightBoolfullscreenItems[k].fullscreen);
					break;
				}
				break;
			}
			}
			}
			else //- variable..
			{
			// Property writes: each case assigns one stored value to the Screen property of the
			// same name.
			switch(o.itemNameUin)
			{
			case 38801715:	//- Val autorotateToLandscapeLeft
			{
				for(int k = 0, n = VariableDataBoolautorotateToLandscapeLeftItems.Count; k < n; k++)
				{
					if(VariableDataBoolautorotateToLandscapeLeftItems[k].uin != o.itemNumber) continue;
					UnityEngine.Screen.autorotateToLandscapeLeft = VariableDataBoolautorotateToLandscapeLeftItems[k].autorotateToLandscapeLeft;
					break;
				}
				break;
			}
			case -110623259:	//- Val autorotateToLandscapeRight
			{
				for(int k = 0, n = VariableDataBoolautorotateToLandscapeRightItems.Count; k < n; k++)
				{
					if(VariableDataBoolautorotateToLandscapeRightItems[k].uin != o.itemNumber) continue;
					UnityEngine.Screen.autorotateToLandscapeRight = VariableDataBoolautorotateToLandscapeRightItems[k].autorotateToLandscapeRight;
					break;
				}
				break;
			}
			case -451836412:	//- Val autorotateToPortrait
			{
				for(int k = 0, n = VariableDataBoolautorotateToPortraitItems.Count; k < n; k++)
				{
					if(VariableDataBoolautorotateToPortraitItems[k].uin != o.itemNumber) continue;
					UnityEngine.Screen.autorotateToPortrait = VariableDataBoolautorotateToPortraitItems[k].autorotateToPortrait;
					break;
				}
				break;
			}
			case 1350108507:	//- Val autorotateToPortraitUpsideDown
			{
				for(int k = 0, n = VariableDataBoolautorotateToPortraitUpsideDownItems.Count; k < n; k++)
				{
					if(VariableDataBoolautorotateToPortraitUpsideDownItems[k].uin != o.itemNumber) continue;
					UnityEngine.Screen.autorotateToPortraitUpsideDown = VariableDataBoolautorotateToPortraitUpsideDownItems[k].autorotateToPortraitUpsideDown;
					break;
				}
				break;
			}
			case -446103802:	//- Val fullScreen
			{
				for(int k = 0, n = VariableDataBoolfullScreenItems.Count; k < n; k++)
				{
					if(VariableDataBoolfullScreenItems[k].uin != o.itemNumber) continue;
					UnityEngine.Screen.fullScreen = VariableDataBoolfullScreenItems[k].fullScreen;
					break;
				}
				break;
			}
			case 2142198782:	//- Val lockCursor
			{
				for(int k = 0, n = VariableDataBoollockCursorItems.Count; k < n; k++)
				{
					if(VariableDataBoollockCursorItems[k].uin != o.itemNumber) continue;
					// Writes the stored bool to the legacy Screen.lockCursor property.
					UnityEngine.Screen.lockCursor = VariableDataBoollockCursorItems[k].lockCursor;
					break;
				}
				break;
			}
			case -688842934:	//- Val orientation
			{
				for(int k = 0, n = VariableDataScreenOrientationorientationItems.Count; k < n; k++)
				{
					if(VariableDataScreenOrientationorientationItems[k].uin != o.itemNumber) continue;
					// Assigns the stored ScreenOrientation enum value unchanged.
					UnityEngine.Screen.orientation = VariableDataScreenOrientationorientationItems[k].orientation;
					break;
				}
				break;
			}
			case 257654608:	//- Val showCursor
			{
				for(int k = 0, n = VariableDataBoolshowCursorItems.Count; k < n; k++)
				{
					if(VariableDataBoolshowCursorItems[k].uin != o.itemNumber) continue;
					// Writes the stored bool to the legacy Screen.showCursor property.
					UnityEngine.Screen.showCursor = VariableDataBoolshowCursorItems[k].showCursor;
					break;
				}
				break;
			}
			case -1090565003:	//- Val sleepTimeout
			{
				for(int k = 0, n = VariableDataIntsleepTimeoutItems.Count; k < n; k++)
				{
					if(VariableDataIntsleepTimeoutItems[k].uin != o.itemNumber) continue;
					// Assigns the stored int unchanged; no range check is made here.
					UnityEngine.Screen.sleepTimeout = VariableDataIntsleepTimeoutItems[k].sleepTimeout;
					break;
				}
				break;
			}
			}
			}
			
		}
	}
}
