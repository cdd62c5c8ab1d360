/*
 * Serializable shop entry pairing an item type, a price and a message name; a new entry defaults
 * to TypeItem.none.
 */
using UnityEngine;
using Obvobex.AGUI.Message;

namespace Pirates.Tool
{
	[System.Serializable]

	public class Item
	{
		public TypeItem nameType;
		public int price;
        public Name commandExecute;

        public Item() {
            nameType= TypeItem.none;
        }

	}
}
