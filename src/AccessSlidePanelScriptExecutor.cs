/*
 * Runs a serialized list of slide-panel calls against one AccessSlidePanelScript when the action
 * fires. Each ItemTable row picks a panel method by itemNameUin, and its itemNumber points to the
 * argument row with a matching uin. Position arguments sit in one list shared by two methods. The
 * call with no arguments uses its own list only to check that a matching row exists. Rows run in
 * list order, so the panel gets the calls in that order.
 */
using System;
using System.Collections.Generic;

using ACCESS.Action;
using ACCESS.Attributes;

using UnityEngine;

#region - Client Machine -

[Group("AccessSlidePanelScript")]
public class AccessSlidePanelScriptExecutor : AccessActionBase
{
   #region - Modules -
   /// <summary>
   /// The panel that receives every call; it must be assigned before any row with method set to
   /// true runs.
   /// </summary>
   [SerializeField]
   private AccessSlidePanelScript targetAccessSlidePanelScript;
   #endregion

   #region - Classes -

   /// <summary>
   /// One queued call: itemNameUin selects the panel method, itemNumber is the uin of the argument
   /// row to use, and method must be true for the row to run.
   /// </summary>
   [Serializable]
   private class ItemTable
   {
      public int itemNameUin;
      public int itemNumber;
      public bool method;
      public bool opened;
   }

   [Serializable]
   private class MethodArgumentIntposXIntposY
   {
      /// <summary>
      /// Key that ItemTable.itemNumber is matched against; it is hidden in the inspector, so it is
      /// set outside the inspector fields.
      /// </summary>
      [HideInInspector]
      public int uin;
      public int posX;
      public int posY;
   }

   [Serializable]
   private class MethodArgument
   {
      [HideInInspector]
      public int uin;
   }
   #endregion

   #region - Fields -

   [SerializeField]
   private List<ItemTable> itemTable = new List<ItemTable>();

   /// <summary>
   /// Holds the same three values that the switch in DoAction tests itemNameUin against.
   /// </summary>
   private int[] ObjectUins = new int[]
   {
      -1752207101,
      -1559849244,
      -1802525555
   };


   [SerializeField]
   private List<MethodArgumentIntposXIntposY> MethodArgumentIntposXIntposYItems = new List<MethodArgumentIntposXIntposY>();

   [SerializeField]
   private List<MethodArgument> MethodArgumentItems = new List<MethodArgument>();
   #endregion

   #region - API -
  public override void DoAction(params object[] data)
  {
	// The row count is read once, before the loop starts.
	for (int i = itemTable.Count, cnt = 0; cnt < i; cnt++)
	{
		ItemTable item = itemTable[cnt];
		if (item.method)
		{
			// Example: the row {itemNameUin=-1802525555, itemNumber=3, method=true} with the
			// argument row {uin=3, posX=1, posY=2} calls SwitchPage(1, 2). A value that matches no
			// case does nothing.
			switch(item.itemNameUin)
			{
				case -1802525555:
				{
					for(int j= 0, p = MethodArgumentIntposXIntposYItems.Count; j < p; j++)
					{
						// The first argument row with a matching uin is used and the search stops
						// there. If no row matches, this item has no effect.
						if (MethodArgumentIntposXIntposYItems[j].uin == item.itemNumber)
						{
							MethodArgumentIntposXIntposY curIt = MethodArgumentIntposXIntposYItems[j];

							targetAccessSlidePanelScript.SwitchPage(curIt.posX, curIt.posY);

							break;
						}
					}
				}
				break;
				case -1559849244:
				{
					// Same lookup as the case above, in the same argument list, so one uin gives
					// the same posX/posY whether it goes to SwitchPage or SetPage.
					for(int j= 0, p = MethodArgumentIntposXIntposYItems.Count; j < p; j++)
					{
						if (MethodArgumentIntposXIntposYItems[j].uin == item.itemNumber)
						{
							MethodArgumentIntposXIntposY curIt = MethodArgumentIntposXIntposYItems[j];

							targetAccessSlidePanelScript.SetPage(curIt.posX, curIt.posY);

							break;
						}
					}
				}
				break;
				case -1752207101:
				{
					for(int j= 0, p = MethodArgumentItems.Count; j < p; j++)
					{
						// A matching row only has to exist, because Recreate takes no arguments.
						if (MethodArgumentItems[j].uin == item.itemNumber)
						{
							targetAccessSlidePanelScript.Recreate();

							break;
						}
					}
				}
				break;
			}				
		}
	}
  }
   #endregion
}
#endregion
