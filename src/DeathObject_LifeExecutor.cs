/*
 * Sets the Life value of one DeathObject from a serialized list each time DoAction runs. A row
 * keyed 2114240312 applies the first VariableDataFloatLifeItems element whose uin equals its
 * itemNumber.
 */
using UnityEngine;
using System.Collections.Generic;
using ACCESS.Action;
using ACCESS.Attributes;
using ACCESS.Common;

[Group("DeathObject")]
public class DeathObject_LifeExecutor : AccessActionBase
{
	[SerializeField]
	private DeathObject targetDeathObject;

	[SerializeField]
	private List<ItemTable> itemTable = new List<ItemTable>();

	private int[] ObjectUins = new int[] { 
		2114240312 
	};

	[UnityEngine.SerializeField]
	private List<VariableDataFloatLife> VariableDataFloatLifeItems = new List<VariableDataFloatLife>();


	public override void DoAction(params object[] data)
	{
		int count = itemTable.Count;
		for (int i = 0; i < count; ++i)
		{
			ItemTable table = itemTable[i];
			// No methods are offered for this target, so every row flagged as a method is skipped.
			if (table.method)
			{
				continue;
			}
			else
			{
				switch (table.itemNameUin)
				{
					case 2114240312:
					{
						int tableCount = VariableDataFloatLifeItems.Count;
						for (int index = 0; index < tableCount; ++index)
						{
							if (VariableDataFloatLifeItems[index].uin == table.itemNumber)
							{
								// targetDeathObject must be assigned once a row matches; with
								// several Life rows, the last one processed leaves its value.
								targetDeathObject.Life = VariableDataFloatLifeItems[index].Life;
								break;
							}
						}
					}
					break;
				}
			}
		}
	}
	[System.Serializable]
	private class ItemTable
	{
		public int itemNameUin;
		public int itemNumber;
		public bool method;
		public bool opened;
	}

	[System.Serializable]
	private class VariableDataFloatLife
	{
		[HideInInspector]
		public int uin;
		public float Life = default(float);
	}
}
