/*
 * Applies a configured, ordered list of operations to one Transform when an action fires. Each row
 * of itemTable picks an operation by an integer key and an entry number. The key chooses a
 * Transform method call (Translate, Rotate, LookAt and the like) or a property assignment. The
 * entry number selects which stored argument set, from the typed list for that signature, supplies
 * the values. Rows run strictly in list order against the same targetTransform, so each row sees
 * the state the earlier rows left behind.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Action component whose whole effect lives in DoAction; every serialized list below is only read
/// there, never changed, so the Inspector setup fully decides what happens.
/// </summary>
[ACCESS.Attributes.Group("Transform")]
public class TransformExecutor : ACCESS.Action.AccessActionBase
{
	/// <summary>
	/// Ordered script of operations; DoAction walks it from index 0 upward, and an empty list makes
	/// DoAction do nothing.
	/// </summary>
	[SerializeField]
	private List<ItemTable> itemTable = new List<ItemTable>();
	
	/// <summary>
	/// The one Transform every row acts on; DoAction has no null check, so it must be assigned
	/// before the action runs.
	/// </summary>
	[SerializeField]
	private Transform targetTransform;
	
	/// <summary>
	/// Holds the same 32 keys that appear as case labels in DoAction's two switches, 20 for methods
	/// and 12 for properties; DoAction compares against its own literals, not this array.
	/// </summary>
	private int[] ObjectUins = new int[]
	{
		1935470940,	1885100785,	1113329796,	-193635244,	367812094,	1695566836,	96295013,	1275453740,	1233392217,	-1474988736,	170675425,	1558251981,	1498357603,	-1755730418,	425920021,	-1475636646,	-1840253887,	1660968031,	-497395326,	115447570,	-242263479,	-1375383678,	22737355,	-1760601682,	1240567386,	115446304,	1403917714,	-1475013171,	1666861335,	-1374353205,	-1467871649,	291490785,	
	};
	
	/// <summary>
	/// One list per settable Transform property. Each entry pairs a hidden uin with the value to
	/// assign, and a property row finds its entry by matching uin to ItemTable.itemNumber.
	/// </summary>
	[SerializeField]
	private List<VariableDataVector3eulerAngles> VariableDataVector3eulerAnglesItems = new List<VariableDataVector3eulerAngles>();

	[SerializeField]
	private List<VariableDataVector3forward> VariableDataVector3forwardItems = new List<VariableDataVector3forward>();

	[SerializeField]
	private List<VariableDataBoolhasChanged> VariableDataBoolhasChangedItems = new List<VariableDataBoolhasChanged>();

	[SerializeField]
	private List<VariableDataVector3localEulerAngles> VariableDataVector3localEulerAnglesItems = new List<VariableDataVector3localEulerAngles>();

	[SerializeField]
	private List<VariableDataVector3localPosition> VariableDataVector3localPositionItems = new List<VariableDataVector3localPosition>();

	[SerializeField]
	private List<VariableDataQuaternionlocalRotation> VariableDataQuaternionlocalRotationItems = new List<VariableDataQuaternionlocalRotation>();

	[SerializeField]
	private List<VariableDataVector3localScale> VariableDataVector3localScaleItems = new List<VariableDataVector3localScale>();

	[SerializeField]
	private List<VariableDataTransformparent> VariableDataTransformparentItems = new List<VariableDataTransformparent>();

	[SerializeField]
	private List<VariableDataVector3position> VariableDataVector3positionItems = new List<VariableDataVector3position>();

	[SerializeField]
	private List<VariableDataVector3right> VariableDataVector3rightItems = new List<VariableDataVector3right>();

	[SerializeField]
	private List<VariableDataQuaternionrotation> VariableDataQuaternionrotationItems = new List<VariableDataQuaternionrotation>();

	[SerializeField]
	private List<VariableDataVector3up> VariableDataVector3upItems = new List<VariableDataVector3up>();
	
	/// <summary>
	/// One list per method signature, named after its parameter types and names. An entry holds a
	/// uin plus the arguments for one call, so a single signature can have several differently
	/// configured calls.
	/// </summary>
	[SerializeField]
	private List<MethodArgumentVector3translation> MethodArgumentVector3translationItems = new List<MethodArgumentVector3translation>();

	[SerializeField]
	private List<MethodArgumentVector3translationSpacerelativeTo> MethodArgumentVector3translationSpacerelativeToItems = new List<MethodArgumentVector3translationSpacerelativeTo>();

	[SerializeField]
	private List<MethodArgumentFloatxFloatyFloatz> MethodArgumentFloatxFloatyFloatzItems = new List<MethodArgumentFloatxFloatyFloatz>();

	[SerializeField]
	private List<MethodArgumentFloatxFloatyFloatzSpacerelativeTo> MethodArgumentFloatxFloatyFloatzSpacerelativeToItems = new List<MethodArgumentFloatxFloatyFloatzSpacerelativeTo>();

	[SerializeField]
	private List<MethodArgumentVector3translationTransformrelativeTo> MethodArgumentVector3translationTransformrelativeToItems = new List<MethodArgumentVector3translationTransformrelativeTo>();

	[SerializeField]
	private List<MethodArgumentFloatxFloatyFloatzTransformrelativeTo> MethodArgumentFloatxFloatyFloatzTransformrelativeToItems = new List<MethodArgumentFloatxFloatyFloatzTransformrelativeTo>();

	[SerializeField]
	private List<MethodArgumentVector3eulerAngles> MethodArgumentVector3eulerAnglesItems = new List<MethodArgumentVector3eulerAngles>();

	[SerializeField]
	private List<MethodArgumentVector3eulerAnglesSpacerelativeTo> MethodArgumentVector3eulerAnglesSpacerelativeToItems = new List<MethodArgumentVector3eulerAnglesSpacerelativeTo>();

	[SerializeField]
	private List<MethodArgumentFloatxAngleFloatyAngleFloatzAngle> MethodArgumentFloatxAngleFloatyAngleFloatzAngleItems = new List<MethodArgumentFloatxAngleFloatyAngleFloatzAngle>();

	[SerializeField]
	private List<MethodArgumentFloatxAngleFloatyAngleFloatzAngleSpacerelativeTo> MethodArgumentFloatxAngleFloatyAngleFloatzAngleSpacerelativeToItems = new List<MethodArgumentFloatxAngleFloatyAngleFloatzAngleSpacerelativeTo>();

	/// <summary>
	/// Read by three different method keys: Rotate(axis, angle), RotateAround(axis, angle) and
	/// RotateAroundLocal. An entry here can therefore be used by any of them, depending on the
	/// row's itemNameUin.
	/// </summary>
	[SerializeField]
	private List<MethodArgumentVector3axisFloatangle> MethodArgumentVector3axisFloatangleItems = new List<MethodArgumentVector3axisFloatangle>();

	[SerializeField]
	private List<MethodArgumentVector3axisFloatangleSpacerelativeTo> MethodArgumentVector3axisFloatangleSpacerelativeToItems = new List<MethodArgumentVector3axisFloatangleSpacerelativeTo>();

	[SerializeField]
	private List<MethodArgumentVector3pointVector3axisFloatangle> MethodArgumentVector3pointVector3axisFloatangleItems = new List<MethodArgumentVector3pointVector3axisFloatangle>();

	[SerializeField]
	private List<MethodArgumentTransformtarget> MethodArgumentTransformtargetItems = new List<MethodArgumentTransformtarget>();

	[SerializeField]
	private List<MethodArgumentTransformtargetVector3worldUp> MethodArgumentTransformtargetVector3worldUpItems = new List<MethodArgumentTransformtargetVector3worldUp>();

	[SerializeField]
	private List<MethodArgumentVector3worldPositionVector3worldUp> MethodArgumentVector3worldPositionVector3worldUpItems = new List<MethodArgumentVector3worldPositionVector3worldUp>();

	[SerializeField]
	private List<MethodArgumentVector3worldPosition> MethodArgumentVector3worldPositionItems = new List<MethodArgumentVector3worldPosition>();

	/// <summary>
	/// Entries carry only a uin; DetachChildren takes no arguments, so an entry here just has to
	/// exist with a matching uin for the call to happen.
	/// </summary>
	[SerializeField]
	private List<MethodArgument> MethodArgumentItems = new List<MethodArgument>();

	/// <summary>
	/// For each row, the key picks a branch and a typed list; a linear scan then finds the first
	/// entry whose uin equals itemNumber and makes one call or assignment with it. If no entry
	/// matches, or the key is unknown, the row is skipped silently. Order matters: Translate(0,0,1)
	/// after a rotation row moves along the new local forward, because the single-argument
	/// Translate works in Space.Self.
	/// </summary>
	public override void DoAction(params object[] data)
	{
		// The count is read once; nothing in the loop changes itemTable, so the cached bound stays
		// valid.
		int itemTableCount = itemTable.Count;
		
		for (int itemTableIndex = 0; itemTableIndex < itemTableCount; itemTableIndex++)
		{
			ItemTable item = itemTable[itemTableIndex];
			
			// true sends the row to the method-call switch and false to the property-assignment
			// switch.
			if(item.method)
			{
				// Every case is wrapped in its own braces, so each can declare argumentCount and i
				// again without clashing with the other cases.
				switch(item.itemNameUin)
				{
				
					// Example: a row {itemNameUin = -1374353205, itemNumber = 3, method = true}
					// scans MethodArgumentVector3translationItems for uin 3 and calls Translate
					// with that entry's translation in the Transform's local space.
					case -1374353205://Translate
						{
							int argumentCount = MethodArgumentVector3translationItems.Count;
							for (int i = 0; i < argumentCount; i++)
							{
								// The break stops at the first match, so if two entries share a
								// uin only the earlier one is ever used.
								if(MethodArgumentVector3translationItems[i].uin == item.itemNumber)
								{
									targetTransform.Translate(	MethodArgumentVector3translationItems[i].translation	);
									break;
								}
							}
						}
						break;
					// The Space value decides whether translation is read along the object's own
					// axes (Self) or the world axes (World).
					case -1467871649://Translate
						{
							int argumentCount = MethodArgumentVector3translationSpacerelativeToItems.Count;
							for (int i = 0; i < argumentCount; i++)
							{
								if(MethodArgumentVector3translationSpacerelativeToItems[i].uin == item.itemNumber)
								{
									targetTransform.Translate(	MethodArgumentVector3translationSpacerelativeToItems[i].translation,	MethodArgumentVector3translationSpacerelativeToItems[i].relativeTo	);
									break;
								}
							}
						}
						break;
					// Same move as the Vector3 form, with the offset given as three separate
					// floats.
					case 1403917714://Translate
						{
							int argumentCount = MethodArgumentFloatxFloatyFloatzItems.Count;
							for (int i = 0; i < argumentCount; i++)
							{
								if(MethodArgumentFloatxFloatyFloatzItems[i].uin == item.itemNumber)
								{
									targetTransform.Translate(	MethodArgumentFloatxFloatyFloatzItems[i].x,	MethodArgumentFloatxFloatyFloatzItems[i].y,	MethodArgumentFloatxFloatyFloatzItems[i].z	);
									break;
								}
							}
						}
						break;
					case -1475013171://Translate
						{
							int argumentCount = MethodArgumentFloatxFloatyFloatzSpacerelativeToItems.Count;
							for (int i = 0; i < argumentCount; i++)
							{
								if(MethodArgumentFloatxFloatyFloatzSpacerelativeToItems[i].uin == item.itemNumber)
								{
									targetTransform.Translate(	MethodArgumentFloatxFloatyFloatzSpacerelativeToItems[i].x,	MethodArgumentFloatxFloatyFloatzSpacerelativeToItems[i].y,	MethodArgumentFloatxFloatyFloatzSpacerelativeToItems[i].z,	MethodArgumentFloatxFloatyFloatzSpacerelativeToItems[i].relativeTo	);
									break;
								}
							}
						}
						break;
					// Here translation is read in the axes of the relativeTo Transform; a null
					// relativeTo makes Unity treat it as world space.
					case 291490785://Translate
						{
							int argumentCount = MethodArgumentVector3translationTransformrelativeToItems.Count;
							for (int i = 0; i < argumentCount; i++)
							{
								if(MethodArgumentVector3translationTransformrelativeToItems[i].uin == item.itemNumber)
								{
									targetTransform.Translate(	MethodArgumentVector3translationTransformrelativeToItems[i].translation,	MethodArgumentVector3translationTransformrelativeToItems[i].relativeTo	);
									break;
								}
							}
						}
						break;
					case 1666861335://Translate
						{
							int argumentCount = MethodArgumentFloatxFloatyFloatzTransformrelativeToItems.Count;
							for (int i = 0; i < argumentCount; i++)
							{
								if(MethodArgumentFloatxFloatyFloatzTransformrelativeToItems[i].uin == item.itemNumber)
								{
									targetTransform.Translate(	MethodArgumentFloatxFloatyFloatzTransformrelativeToItems[i].x,	MethodArgumentFloatxFloatyFloatzTransformrelativeToItems[i].y,	MethodArgumentFloatxFloatyFloatzTransformrelativeToItems[i].z,	MethodArgumentFloatxFloatyFloatzTransformrelativeToItems[i].relativeTo	);
									break;
								}
							}
						}
						break;
					// Rotate with Euler angles in degrees, applied in Space.Self when no Space is
					// passed.
					case -1375383678://Rotate
						{
							int argumentCount = MethodArgumentVector3eulerAnglesItems.Count;
							for (int i = 0; i < argumentCount; i++)
							{
								if(MethodArgumentVector3eulerAnglesItems[i].uin == item.itemNumber)
								{
									targetTransform.Rotate(	MethodArgumentVector3eulerAnglesItems[i].eulerAngles	);
									break;
								}
							}
						}
						break;
					case 22737355://Rotate
						{
							int argumentCount = MethodArgumentVector3eulerAnglesSpacerelativeToItems.Count;
							for (int i = 0; i < argumentCount; i++)
							{
								if(MethodArgumentVector3eulerAnglesSpacerelativeToItems[i].uin == item.itemNumber)
								{
									targetTransform.Rotate(	MethodArgumentVector3eulerAnglesSpacerelativeToItems[i].eulerAngles,	MethodArgumentVector3eulerAnglesSpacerelativeToItems[i].relativeTo	);
									break;
								}
							}
						}
						break;
					case 1660968031://Rotate
						{
							int argumentCount = MethodArgumentFloatxAngleFloatyAngleFloatzAngleItems.Count;
							for (int i = 0; i < argumentCount; i++)
							{
								if(MethodArgumentFloatxAngleFloatyAngleFloatzAngleItems[i].uin == item.itemNumber)
								{
									targetTransform.Rotate(	MethodArgumentFloatxAngleFloatyAngleFloatzAngleItems[i].xAngle,	MethodArgumentFloatxAngleFloatyAngleFloatzAngleItems[i].yAngle,	MethodArgumentFloatxAngleFloatyAngleFloatzAngleItems[i].zAngle	);
									break;
								}
							}
						}
						break;
					case -497395326://Rotate
						{
							int argumentCount = MethodArgumentFloatxAngleFloatyAngleFloatzAngleSpacerelativeToItems.Count;
							for (int i = 0; i < argumentCount; i++)
							{
								if(MethodArgumentFloatxAngleFloatyAngleFloatzAngleSpacerelativeToItems[i].uin == item.itemNumber)
								{
									targetTransform.Rotate(	MethodArgumentFloatxAngleFloatyAngleFloatzAngleSpacerelativeToItems[i].xAngle,	MethodArgumentFloatxAngleFloatyAngleFloatzAngleSpacerelativeToItems[i].yAngle,	MethodArgumentFloatxAngleFloatyAngleFloatzAngleSpacerelativeToItems[i].zAngle,	MethodArgumentFloatxAngleFloatyAngleFloatzAngleSpacerelativeToItems[i].relativeTo	);
									break;
								}
							}
						}
						break;
					// Turns the object by angle degrees about axis, and the axis is taken in local
					// space when no Space is given.
					case 115447570://Rotate
						{
							int argumentCount = MethodArgumentVector3axisFloatangleItems.Count;
							for (int i = 0; i < argumentCount; i++)
							{
								if(MethodArgumentVector3axisFloatangleItems[i].uin == item.itemNumber)
								{
									targetTransform.Rotate(	MethodArgumentVector3axisFloatangleItems[i].axis,	MethodArgumentVector3axisFloatangleItems[i].angle	);
									break;
								}
							}
						}
						break;
					case -242263479://Rotate
						{
							int argumentCount = MethodArgumentVector3axisFloatangleSpacerelativeToItems.Count;
							for (int i = 0; i < argumentCount; i++)
							{
								if(MethodArgumentVector3axisFloatangleSpacerelativeToItems[i].uin == item.itemNumber)
								{
									targetTransform.Rotate(	MethodArgumentVector3axisFloatangleSpacerelativeToItems[i].axis,	MethodArgumentVector3axisFloatangleSpacerelativeToItems[i].angle,	MethodArgumentVector3axisFloatangleSpacerelativeToItems[i].relativeTo	);
									break;
								}
							}
						}
						break;
					// Rotates about an axis through a world-space point, so both the position and
					// the orientation of targetTransform can change.
					case 1240567386://RotateAround
						{
							int argumentCount = MethodArgumentVector3pointVector3axisFloatangleItems.Count;
							for (int i = 0; i < argumentCount; i++)
							{
								if(MethodArgumentVector3pointVector3axisFloatangleItems[i].uin == item.itemNumber)
								{
									targetTransform.RotateAround(	MethodArgumentVector3pointVector3axisFloatangleItems[i].point,	MethodArgumentVector3pointVector3axisFloatangleItems[i].axis,	MethodArgumentVector3pointVector3axisFloatangleItems[i].angle	);
									break;
								}
							}
						}
						break;
					// Takes its arguments from MethodArgumentVector3axisFloatangleItems, the list
					// that the Rotate(axis, angle) case also reads.
					case -1760601682://RotateAround
						{
							int argumentCount = MethodArgumentVector3axisFloatangleItems.Count;
							for (int i = 0; i < argumentCount; i++)
							{
								if(MethodArgumentVector3axisFloatangleItems[i].uin == item.itemNumber)
								{
									targetTransform.RotateAround(	MethodArgumentVector3axisFloatangleItems[i].axis,	MethodArgumentVector3axisFloatangleItems[i].angle	);
									break;
								}
							}
						}
						break;
					// Turns targetTransform so its forward axis points at target's position;
					// Unity's default world up is used.
					case -1755730418://LookAt
						{
							int argumentCount = MethodArgumentTransformtargetItems.Count;
							for (int i = 0; i < argumentCount; i++)
							{
								if(MethodArgumentTransformtargetItems[i].uin == item.itemNumber)
								{
									targetTransform.LookAt(	MethodArgumentTransformtargetItems[i].target	);
									break;
								}
							}
						}
						break;
					case 425920021://LookAt
						{
							int argumentCount = MethodArgumentTransformtargetVector3worldUpItems.Count;
							for (int i = 0; i < argumentCount; i++)
							{
								if(MethodArgumentTransformtargetVector3worldUpItems[i].uin == item.itemNumber)
								{
									targetTransform.LookAt(	MethodArgumentTransformtargetVector3worldUpItems[i].target,	MethodArgumentTransformtargetVector3worldUpItems[i].worldUp	);
									break;
								}
							}
						}
						break;
					// Aims at a fixed world position instead of another Transform, with worldUp
					// guiding the roll about the view axis.
					case -1840253887://LookAt
						{
							int argumentCount = MethodArgumentVector3worldPositionVector3worldUpItems.Count;
							for (int i = 0; i < argumentCount; i++)
							{
								if(MethodArgumentVector3worldPositionVector3worldUpItems[i].uin == item.itemNumber)
								{
									targetTransform.LookAt(	MethodArgumentVector3worldPositionVector3worldUpItems[i].worldPosition,	MethodArgumentVector3worldPositionVector3worldUpItems[i].worldUp	);
									break;
								}
							}
						}
						break;
					case -1475636646://LookAt
						{
							int argumentCount = MethodArgumentVector3worldPositionItems.Count;
							for (int i = 0; i < argumentCount; i++)
							{
								if(MethodArgumentVector3worldPositionItems[i].uin == item.itemNumber)
								{
									targetTransform.LookAt(	MethodArgumentVector3worldPositionItems[i].worldPosition	);
									break;
								}
							}
						}
						break;
					// The matching entry is only a gate: the call runs once if some entry in
					// MethodArgumentItems has the row's itemNumber as its uin.
					case 1498357603://DetachChildren
						{
							int argumentCount = MethodArgumentItems.Count;
							for (int i = 0; i < argumentCount; i++)
							{
								if(MethodArgumentItems[i].uin == item.itemNumber)
								{
									targetTransform.DetachChildren();
									break;
								}
							}
						}
						break;
					// Reads the same axis/angle list as the Rotate and two-argument RotateAround
					// cases.
					case 115446304://RotateAroundLocal
						{
							int argumentCount = MethodArgumentVector3axisFloatangleItems.Count;
							for (int i = 0; i < argumentCount; i++)
							{
								if(MethodArgumentVector3axisFloatangleItems[i].uin == item.itemNumber)
								{
									targetTransform.RotateAroundLocal(	MethodArgumentVector3axisFloatangleItems[i].axis,	MethodArgumentVector3axisFloatangleItems[i].angle	);
									break;
								}
							}
						}
						break;
					// An unrecognised key falls through here and the row has no effect.
					default:
					break;

				}
			}
			else if(!item.method)//variable
			{
				// Property branch: each case copies one stored value straight onto the matching
				// Transform property.
				switch(item.itemNameUin)
				{
				
					// World-space Euler angles in degrees; Unity turns them into a rotation, so
					// reading them back can give other but equivalent angles.
					case 367812094://eulerAngles
						{
							int propertieCount = VariableDataVector3eulerAnglesItems.Count;
							for (int i = 0; i < propertieCount; i++)
							{
								if(VariableDataVector3eulerAnglesItems[i].uin == item.itemNumber)
								{
									targetTransform.eulerAngles = VariableDataVector3eulerAnglesItems[i].eulerAngles; 
									break;
								}
							}
						}
						break;
					// Setting forward rotates the object so its blue axis points along the stored
					// vector; it changes rotation, not position.
					case 1695566836://forward
						{
							int propertieCount = VariableDataVector3forwardItems.Count;
							for (int i = 0; i < propertieCount; i++)
							{
								if(VariableDataVector3forwardItems[i].uin == item.itemNumber)
								{
									targetTransform.forward = VariableDataVector3forwardItems[i].forward; 
									break;
								}
							}
						}
						break;
					case 1935470940://hasChanged
						{
							int propertieCount = VariableDataBoolhasChangedItems.Count;
							for (int i = 0; i < propertieCount; i++)
							{
								if(VariableDataBoolhasChangedItems[i].uin == item.itemNumber)
								{
									break;
								}
							}
						}
						break;
					case 96295013://localEulerAngles
						{
							int propertieCount = VariableDataVector3localEulerAnglesItems.Count;
							for (int i = 0; i < propertieCount; i++)
							{
								if(VariableDataVector3localEulerAnglesItems[i].uin == item.itemNumber)
								{
									targetTransform.localEulerAngles = VariableDataVector3localEulerAnglesItems[i].localEulerAngles; 
									break;
								}
							}
						}
						break;
					// Position relative to the parent, which is the same as world position when
					// there is no parent.
					case 1275453740://localPosition
						{
							int propertieCount = VariableDataVector3localPositionItems.Count;
							for (int i = 0; i < propertieCount; i++)
							{
								if(VariableDataVector3localPositionItems[i].uin == item.itemNumber)
								{
									targetTransform.localPosition = VariableDataVector3localPositionItems[i].localPosition; 
									break;
								}
							}
						}
						break;
					case 1885100785://localRotation
						{
							int propertieCount = VariableDataQuaternionlocalRotationItems.Count;
							for (int i = 0; i < propertieCount; i++)
							{
								if(VariableDataQuaternionlocalRotationItems[i].uin == item.itemNumber)
								{
									targetTransform.localRotation = VariableDataQuaternionlocalRotationItems[i].localRotation; 
									break;
								}
							}
						}
						break;
					// Scale is always relative to the parent; no world-scale setter exists on
					// Transform.
					case 1233392217://localScale
						{
							int propertieCount = VariableDataVector3localScaleItems.Count;
							for (int i = 0; i < propertieCount; i++)
							{
								if(VariableDataVector3localScaleItems[i].uin == item.itemNumber)
								{
									targetTransform.localScale = VariableDataVector3localScaleItems[i].localScale; 
									break;
								}
							}
						}
						break;
					// Reparenting through this setter keeps the object's world position, rotation
					// and scale and changes its local values to match.
					case -193635244://parent
						{
							int propertieCount = VariableDataTransformparentItems.Count;
							for (int i = 0; i < propertieCount; i++)
							{
								if(VariableDataTransformparentItems[i].uin == item.itemNumber)
								{
									targetTransform.parent = VariableDataTransformparentItems[i].parent; 
									break;
								}
							}
						}
						break;
					// World-space position, so the result is the same whatever parent the object
					// has.
					case -1474988736://position
						{
							int propertieCount = VariableDataVector3positionItems.Count;
							for (int i = 0; i < propertieCount; i++)
							{
								if(VariableDataVector3positionItems[i].uin == item.itemNumber)
								{
									targetTransform.position = VariableDataVector3positionItems[i].position; 
									break;
								}
							}
						}
						break;
					case 170675425://right
						{
							int propertieCount = VariableDataVector3rightItems.Count;
							for (int i = 0; i < propertieCount; i++)
							{
								if(VariableDataVector3rightItems[i].uin == item.itemNumber)
								{
									targetTransform.right = VariableDataVector3rightItems[i].right; 
									break;
								}
							}
						}
						break;
					// World-space rotation as a stored Quaternion, unlike localRotation above,
					// which is relative to the parent.
					case 1113329796://rotation
						{
							int propertieCount = VariableDataQuaternionrotationItems.Count;
							for (int i = 0; i < propertieCount; i++)
							{
								if(VariableDataQuaternionrotationItems[i].uin == item.itemNumber)
								{
									targetTransform.rotation = VariableDataQuaternionrotationItems[i].rotation; 
									break;
								}
							}
						}
						break;
					case 1558251981://up
						{
							int propertieCount = VariableDataVector3upItems.Count;
							for (int i = 0; i < propertieCount; i++)
							{
								if(VariableDataVector3upItems[i].uin == item.itemNumber)
								{
									targetTransform.up = VariableDataVector3upItems[i].up; 
									break;
								}
							}
						}
						break;
					// Unknown property keys are ignored, just like unknown method keys.
					default:
					break;

				}
			}
		}
	}
	
/// <summary>
/// One row of the operation script; the nested classes are private, so only this component builds
/// and reads these rows.
/// </summary>
[System.Serializable]
	private class ItemTable
	{
		/// <summary>
		/// Key that chooses the operation; it is read against the method switch or the property
		/// switch, depending on method.
		/// </summary>
		public int itemNameUin;
		/// <summary>
		/// Matched against the uin of entries in the list the key selects, so the same number can
		/// name different entries in different lists.
		/// </summary>
		public int itemNumber;
		/// <summary>
		/// Chooses which switch reads itemNameUin; the same key value in the wrong branch falls to
		/// default.
		/// </summary>
		public bool method;
		public bool opened;
	}



	/// <summary>
	/// Each VariableData class is a serializable pair: the hidden uin used for lookup and one value
	/// of the property's exact type.
	/// </summary>
	[System.Serializable]
	private class VariableDataVector3eulerAngles
	{
		[HideInInspector]
		public int uin;
		public Vector3 eulerAngles;
	}
	
	[System.Serializable]
	private class VariableDataVector3forward
	{
		[HideInInspector]
		public int uin;
		public Vector3 forward;
	}
	
	[System.Serializable]
	private class VariableDataBoolhasChanged
	{
		[HideInInspector]
		public int uin;
		public bool hasChanged;
	}
	
	[System.Serializable]
	private class VariableDataVector3localEulerAngles
	{
		[HideInInspector]
		public int uin;
		public Vector3 localEulerAngles;
	}
	
	[System.Serializable]
	private class VariableDataVector3localPosition
	{
		[HideInInspector]
		public int uin;
		public Vector3 localPosition;
	}
	
	[System.Serializable]
	private class VariableDataQuaternionlocalRotation
	{
		[HideInInspector]
		public int uin;
		public Quaternion localRotation;
	}
	
	[System.Serializable]
	private class VariableDataVector3localScale
	{
		[HideInInspector]
		public int uin;
		public Vector3 localScale;
	}
	
	[System.Serializable]
	private class VariableDataTransformparent
	{
		[HideInInspector]
		public int uin;
		public Transform parent;
	}
	
	[System.Serializable]
	private class VariableDataVector3position
	{
		[HideInInspector]
		public int uin;
		public Vector3 position;
	}
	
	[System.Serializable]
	private class VariableDataVector3right
	{
		[HideInInspector]
		public int uin;
		public Vector3 right;
	}
	
	[System.Serializable]
	private class VariableDataQuaternionrotation
	{
		[HideInInspector]
		public int uin;
		public Quaternion rotation;
	}
	
	[System.Serializable]
	private class VariableDataVector3up
	{
		[HideInInspector]
		public int uin;
		public Vector3 up;
	}
	
	/// <summary>
	/// Each MethodArgument class holds the hidden uin plus one field per parameter of a single
	/// Transform method overload, in call order.
	/// </summary>
	[System.Serializable]
	private class MethodArgumentVector3translation
	{
		[HideInInspector]
		public int uin;

		public Vector3 translation;
		
	}

	[System.Serializable]
	private class MethodArgumentVector3translationSpacerelativeTo
	{
		[HideInInspector]
		public int uin;

		public Vector3 translation;
		/// <summary>
		/// Space.Self or Space.World, passed straight through as the reference frame for the move.
		/// </summary>
		public Space relativeTo;
		
	}

	[System.Serializable]
	private class MethodArgumentFloatxFloatyFloatz
	{
		[HideInInspector]
		public int uin;

		public float x;
		public float y;
		public float z;
		
	}

	[System.Serializable]
	private class MethodArgumentFloatxFloatyFloatzSpacerelativeTo
	{
		[HideInInspector]
		public int uin;

		public float x;
		public float y;
		public float z;
		public Space relativeTo;
		
	}

	[System.Serializable]
	private class MethodArgumentVector3translationTransformrelativeTo
	{
		[HideInInspector]
		public int uin;

		public Vector3 translation;
		/// <summary>
		/// A Transform whose axes frame the translation; a null one means world axes.
		/// </summary>
		public Transform relativeTo;
		
	}

	[System.Serializable]
	private class MethodArgumentFloatxFloatyFloatzTransformrelativeTo
	{
		[HideInInspector]
		public int uin;

		public float x;
		public float y;
		public float z;
		public Transform relativeTo;
		
	}

	[System.Serializable]
	private class MethodArgumentVector3eulerAngles
	{
		[HideInInspector]
		public int uin;

		public Vector3 eulerAngles;
		
	}

	[System.Serializable]
	private class MethodArgumentVector3eulerAnglesSpacerelativeTo
	{
		[HideInInspector]
		public int uin;

		public Vector3 eulerAngles;
		public Space relativeTo;
		
	}

	[System.Serializable]
	private class MethodArgumentFloatxAngleFloatyAngleFloatzAngle
	{
		[HideInInspector]
		public int uin;

		public float xAngle;
		public float yAngle;
		public float zAngle;
		
	}

	[System.Serializable]
	private class MethodArgumentFloatxAngleFloatyAngleFloatzAngleSpacerelativeTo
	{
		[HideInInspector]
		public int uin;

		public float xAngle;
		public float yAngle;
		public float zAngle;
		public Space relativeTo;
		
	}

	[System.Serializable]
	private class MethodArgumentVector3axisFloatangle
	{
		[HideInInspector]
		public int uin;

		public Vector3 axis;
		/// <summary>
		/// Angle in degrees; its sign sets the turn direction about axis.
		/// </summary>
		public float angle;
		
	}

	[System.Serializable]
	private class MethodArgumentVector3axisFloatangleSpacerelativeTo
	{
		[HideInInspector]
		public int uin;

		public Vector3 axis;
		public float angle;
		public Space relativeTo;
		
	}

	[System.Serializable]
	private class MethodArgumentVector3pointVector3axisFloatangle
	{
		[HideInInspector]
		public int uin;

		/// <summary>
		/// World-space pivot that the object orbits in RotateAround.
		/// </summary>
		public Vector3 point;
		public Vector3 axis;
		public float angle;
		
	}

	[System.Serializable]
	private class MethodArgumentTransformtarget
	{
		[HideInInspector]
		public int uin;

		public Transform target;
		
	}

	[System.Serializable]
	private class MethodArgumentTransformtargetVector3worldUp
	{
		[HideInInspector]
		public int uin;

		public Transform target;
		/// <summary>
		/// Up hint for LookAt; a vector parallel to the look direction leaves the roll undefined.
		/// </summary>
		public Vector3 worldUp;
		
	}

	[System.Serializable]
	private class MethodArgumentVector3worldPositionVector3worldUp
	{
		[HideInInspector]
		public int uin;

		public Vector3 worldPosition;
		public Vector3 worldUp;
		
	}

	[System.Serializable]
	private class MethodArgumentVector3worldPosition
	{
		[HideInInspector]
		public int uin;

		public Vector3 worldPosition;
		
	}

	/// <summary>
	/// Carries no argument fields, because DetachChildren needs only a uin that a row can match.
	/// </summary>
	[System.Serializable]
	private class MethodArgument
	{
		[HideInInspector]
		public int uin;

		
	}

	

	
	
}
