/*
 * A plain record of an action's fields. Serialize copies an action into it; Deserialize builds a
 * new action with ScriptableObject.CreateInstance and copies the fields back. GObjectWriter2 and
 * GObjectReader2 store the record (its public fields; the reader needs a parameterless
 * constructor).
 */
using System;

namespace Obvobex.AGUI.Action
{
	[Serializable]
	public abstract class Compensator
	{
		public abstract void Serialize(ObvobexGUIActionBase action);

		public abstract ObvobexGUIActionBase Deserialize();
	}
}
