/*
 * Applies a configurable sequence of changes to one AudioSource each time DoAction runs. Each row
 * of itemTable names an operation by an integer key and a value slot by a number. DoAction uses
 * the key to pick one of the typed lists below and finds the first element whose uin equals the
 * slot number. It then either calls an AudioSource method with that element's arguments or copies
 * the element's value onto an AudioSource property. Rows are processed in list order, so later
 * rows act on the state left by earlier ones, for example a clip assigned before a Play row.
 */
using UnityEngine;
using System.Collections.Generic;
using ACCESS.Action;
using ACCESS.Attributes;
using ACCESS.Common;

[Group("AudioSource")]
public class AudioSource1Executor : AccessActionBase
{
	/// <summary>
	/// The AudioSource that every instance call and property write acts on; the two PlayClipAtPoint
	/// cases are static and do not touch it. It must be assigned before any other row finds a
	/// matching element, or the member access throws.
	/// </summary>
	[SerializeField]
	private AudioSource targetAudioSource;

	/// <summary>
	/// The ordered script of operations. A row whose key matches no case, or whose itemNumber
	/// matches no element in the selected list, is skipped without any error, so a mistyped entry
	/// simply has no effect.
	/// </summary>
	[SerializeField]
	private List<ItemTable> itemTable = new List<ItemTable>();

	/// <summary>
	/// Holds the same 27 values that DoAction uses as case labels, 8 in the method switch and 19 in
	/// the property switch, one per list-backed operation; the values are only ever compared for
	/// equality.
	/// </summary>
	private int[] ObjectUins = new int[] { 
		-157029459, 368791388, 1119486981, -1376647603, -1493914130, 1488454386, -183955474, 1444720126, -145904379, 1308514042, 
		-1192079099, -17495268, -1543574611, -296199177, -1421402, -99879429, -497265899, -487525115, -1325445122, 434546349, 
		-67765746, -1493193457, -4239362, -490799277, -491236353, 1549197855, -94889650 
	};

	/// <summary>
	/// Each property list below backs one case of the non-method switch: an element pairs a uin
	/// with the value for the AudioSource property of the same name. A list may hold many elements,
	/// and a row applies only the one whose uin equals its itemNumber.
	/// </summary>
	[UnityEngine.SerializeField]
	private List<VariableDataBoolbypassEffects> VariableDataBoolbypassEffectsItems = new List<VariableDataBoolbypassEffects>();

	[UnityEngine.SerializeField]
	private List<VariableDataAudioClipclip> VariableDataAudioClipclipItems = new List<VariableDataAudioClipclip>();

	[UnityEngine.SerializeField]
	private List<VariableDataFloatdopplerLevel> VariableDataFloatdopplerLevelItems = new List<VariableDataFloatdopplerLevel>();

	[UnityEngine.SerializeField]
	private List<VariableDataBoolignoreListenerVolume> VariableDataBoolignoreListenerVolumeItems = new List<VariableDataBoolignoreListenerVolume>();

	[UnityEngine.SerializeField]
	private List<VariableDataBoolloop> VariableDataBoolloopItems = new List<VariableDataBoolloop>();

	[UnityEngine.SerializeField]
	private List<VariableDataFloatmaxDistance> VariableDataFloatmaxDistanceItems = new List<VariableDataFloatmaxDistance>();

	[UnityEngine.SerializeField]
	private List<VariableDataFloatminDistance> VariableDataFloatminDistanceItems = new List<VariableDataFloatminDistance>();

	[UnityEngine.SerializeField]
	private List<VariableDataBoolmute> VariableDataBoolmuteItems = new List<VariableDataBoolmute>();

	[UnityEngine.SerializeField]
	private List<VariableDataFloatpan> VariableDataFloatpanItems = new List<VariableDataFloatpan>();

	[UnityEngine.SerializeField]
	private List<VariableDataFloatpanLevel> VariableDataFloatpanLevelItems = new List<VariableDataFloatpanLevel>();

	[UnityEngine.SerializeField]
	private List<VariableDataFloatpitch> VariableDataFloatpitchItems = new List<VariableDataFloatpitch>();

	[UnityEngine.SerializeField]
	private List<VariableDataBoolplayOnAwake> VariableDataBoolplayOnAwakeItems = new List<VariableDataBoolplayOnAwake>();

	[UnityEngine.SerializeField]
	private List<VariableDataIntpriority> VariableDataIntpriorityItems = new List<VariableDataIntpriority>();

	[UnityEngine.SerializeField]
	private List<VariableDataAudioRolloffModerolloffMode> VariableDataAudioRolloffModerolloffModeItems = new List<VariableDataAudioRolloffModerolloffMode>();

	[UnityEngine.SerializeField]
	private List<VariableDataFloatspread> VariableDataFloatspreadItems = new List<VariableDataFloatspread>();

	[UnityEngine.SerializeField]
	private List<VariableDataFloattime> VariableDataFloattimeItems = new List<VariableDataFloattime>();

	[UnityEngine.SerializeField]
	private List<VariableDataInttimeSamples> VariableDataInttimeSamplesItems = new List<VariableDataInttimeSamples>();

	[UnityEngine.SerializeField]
	private List<VariableDataAudioVelocityUpdateModevelocityUpdateMode> VariableDataAudioVelocityUpdateModevelocityUpdateModeItems = new List<VariableDataAudioVelocityUpdateModevelocityUpdateMode>();

	[UnityEngine.SerializeField]
	private List<VariableDataFloatvolume> VariableDataFloatvolumeItems = new List<VariableDataFloatvolume>();

	/// <summary>
	/// From here on the lists hold method arguments rather than property values; each element type
	/// carries exactly the parameters of the overload its case calls.
	/// </summary>
	[UnityEngine.SerializeField]
	private List<MethodArgumentUInt64delay> MethodArgumentUInt64delayItems = new List<MethodArgumentUInt64delay>();

	/// <summary>
	/// Shared by the Play, Stop and Pause cases, none of which take arguments. An element here only
	/// has to exist with the right uin, so a single element can serve rows of all three kinds.
	/// </summary>
	[UnityEngine.SerializeField]
	private List<MethodArgument> MethodArgumentItems = new List<MethodArgument>();

	[UnityEngine.SerializeField]
	private List<MethodArgumentAudioClipclipFloatvolumeScale> MethodArgumentAudioClipclipFloatvolumeScaleItems = new List<MethodArgumentAudioClipclipFloatvolumeScale>();

	[UnityEngine.SerializeField]
	private List<MethodArgumentAudioClipclip> MethodArgumentAudioClipclipItems = new List<MethodArgumentAudioClipclip>();

	[UnityEngine.SerializeField]
	private List<MethodArgumentAudioClipclipVector3position> MethodArgumentAudioClipclipVector3positionItems = new List<MethodArgumentAudioClipclipVector3position>();

	[UnityEngine.SerializeField]
	private List<MethodArgumentAudioClipclipVector3positionFloatvolume> MethodArgumentAudioClipclipVector3positionFloatvolumeItems = new List<MethodArgumentAudioClipclipVector3positionFloatvolume>();


	/// <summary>
	/// Walks itemTable once, first row to last. For each row, method chooses the switch and
	/// itemNameUin chooses the case; the case scans its list linearly and stops at the first
	/// element whose uin equals itemNumber. With duplicate uins only the earliest element ever
	/// takes effect, and the work grows with rows times list length. The data arguments are not
	/// read, and an empty itemTable does nothing.
	/// </summary>
	public override void DoAction(params object[] data)
	{
		int count = itemTable.Count;
		for (int i = 0; i < count; ++i)
		{
			ItemTable table = itemTable[i];
			// A row flagged as a method whose key belongs to a property case, or the reverse,
			// matches no case in its branch and does nothing.
			if (table.method)
			{
				switch (table.itemNameUin)
				{
					// Example: a row with itemNameUin -1493193457 and itemNumber 3 looks for the
					// element with uin 3 in MethodArgumentUInt64delayItems and passes its delay to
					// the ulong overload of Play, which counts the delay in samples rather than
					// seconds; if no element has uin 3 the row is skipped.
					case -1493193457:
					{
						int tableCount = MethodArgumentUInt64delayItems.Count;
						for (int index = 0; index < tableCount; ++index)
						{
							if (MethodArgumentUInt64delayItems[index].uin == table.itemNumber)
							{
								targetAudioSource.Play(MethodArgumentUInt64delayItems[index].delay);
								// This break leaves only the inner for loop; the break after the
								// enclosed block is what leaves the switch, and every case repeats
								// the same pattern.
								break;
							}
						}
					}
					break;
					case -67765746:
					{
						int tableCount = MethodArgumentItems.Count;
						for (int index = 0; index < tableCount; ++index)
						{
							if (MethodArgumentItems[index].uin == table.itemNumber)
							{
								targetAudioSource.Play();
								break;
							}
						}
					}
					break;
					case -94889650:
					{
						int tableCount = MethodArgumentItems.Count;
						for (int index = 0; index < tableCount; ++index)
						{
							if (MethodArgumentItems[index].uin == table.itemNumber)
							{
								targetAudioSource.Stop();
								break;
							}
						}
					}
					break;
					case 434546349:
					{
						int tableCount = MethodArgumentItems.Count;
						for (int index = 0; index < tableCount; ++index)
						{
							if (MethodArgumentItems[index].uin == table.itemNumber)
							{
								targetAudioSource.Pause();
								break;
							}
						}
					}
					break;
					// PlayOneShot plays the given clip on top of whatever the source is playing
					// and leaves its clip property unchanged, so it does not undo a clip set by a
					// property row.
					case 1549197855:
					{
						int tableCount = MethodArgumentAudioClipclipFloatvolumeScaleItems.Count;
						for (int index = 0; index < tableCount; ++index)
						{
							if (MethodArgumentAudioClipclipFloatvolumeScaleItems[index].uin == table.itemNumber)
							{
								targetAudioSource.PlayOneShot(MethodArgumentAudioClipclipFloatvolumeScaleItems[index].clip, MethodArgumentAudioClipclipFloatvolumeScaleItems[index].volumeScale);
								break;
							}
						}
					}
					break;
					case -491236353:
					{
						int tableCount = MethodArgumentAudioClipclipItems.Count;
						for (int index = 0; index < tableCount; ++index)
						{
							if (MethodArgumentAudioClipclipItems[index].uin == table.itemNumber)
							{
								targetAudioSource.PlayOneShot(MethodArgumentAudioClipclipItems[index].clip);
								break;
							}
						}
					}
					break;
					// PlayClipAtPoint is static and plays the clip at a world position without
					// using targetAudioSource, so this case and the next one work even when that
					// field is unassigned.
					case -4239362:
					{
						int tableCount = MethodArgumentAudioClipclipVector3positionItems.Count;
						for (int index = 0; index < tableCount; ++index)
						{
							if (MethodArgumentAudioClipclipVector3positionItems[index].uin == table.itemNumber)
							{
								AudioSource.PlayClipAtPoint(MethodArgumentAudioClipclipVector3positionItems[index].clip, MethodArgumentAudioClipclipVector3positionItems[index].position);
								break;
							}
						}
					}
					break;
					case -490799277:
					{
						int tableCount = MethodArgumentAudioClipclipVector3positionFloatvolumeItems.Count;
						for (int index = 0; index < tableCount; ++index)
						{
							if (MethodArgumentAudioClipclipVector3positionFloatvolumeItems[index].uin == table.itemNumber)
							{
								AudioSource.PlayClipAtPoint(MethodArgumentAudioClipclipVector3positionFloatvolumeItems[index].clip, MethodArgumentAudioClipclipVector3positionFloatvolumeItems[index].position, MethodArgumentAudioClipclipVector3positionFloatvolumeItems[index].volume);
								break;
							}
						}
					}
					break;
				}
			}
			else
			{
				// Property branch: each case copies one stored value straight onto
				// targetAudioSource without any clamping or validation here, so range limits are
				// only those the AudioSource setter applies itself.
				switch (table.itemNameUin)
				{
					case -1376647603:
					{
						int tableCount = VariableDataBoolbypassEffectsItems.Count;
						for (int index = 0; index < tableCount; ++index)
						{
							if (VariableDataBoolbypassEffectsItems[index].uin == table.itemNumber)
							{
								targetAudioSource.bypassEffects = VariableDataBoolbypassEffectsItems[index].bypassEffects;
								break;
							}
						}
					}
					break;
					// Assigning clip does not start playback by itself; a later Play row in
					// itemTable is needed, which is why the order of rows matters.
					case -157029459:
					{
						int tableCount = VariableDataAudioClipclipItems.Count;
						for (int index = 0; index < tableCount; ++index)
						{
							if (VariableDataAudioClipclipItems[index].uin == table.itemNumber)
							{
								targetAudioSource.clip = VariableDataAudioClipclipItems[index].clip;
								break;
							}
						}
					}
					break;
					case -145904379:
					{
						int tableCount = VariableDataFloatdopplerLevelItems.Count;
						for (int index = 0; index < tableCount; ++index)
						{
							if (VariableDataFloatdopplerLevelItems[index].uin == table.itemNumber)
							{
								targetAudioSource.dopplerLevel = VariableDataFloatdopplerLevelItems[index].dopplerLevel;
								break;
							}
						}
					}
					break;
					case -1493914130:
					{
						int tableCount = VariableDataBoolignoreListenerVolumeItems.Count;
						for (int index = 0; index < tableCount; ++index)
						{
							if (VariableDataBoolignoreListenerVolumeItems[index].uin == table.itemNumber)
							{
								targetAudioSource.ignoreListenerVolume = VariableDataBoolignoreListenerVolumeItems[index].ignoreListenerVolume;
								break;
							}
						}
					}
					break;
					case 1488454386:
					{
						int tableCount = VariableDataBoolloopItems.Count;
						for (int index = 0; index < tableCount; ++index)
						{
							if (VariableDataBoolloopItems[index].uin == table.itemNumber)
							{
								targetAudioSource.loop = VariableDataBoolloopItems[index].loop;
								break;
							}
						}
					}
					break;
					case 1308514042:
					{
						int tableCount = VariableDataFloatmaxDistanceItems.Count;
						for (int index = 0; index < tableCount; ++index)
						{
							if (VariableDataFloatmaxDistanceItems[index].uin == table.itemNumber)
							{
								targetAudioSource.maxDistance = VariableDataFloatmaxDistanceItems[index].maxDistance;
								break;
							}
						}
					}
					break;
					case -1192079099:
					{
						int tableCount = VariableDataFloatminDistanceItems.Count;
						for (int index = 0; index < tableCount; ++index)
						{
							if (VariableDataFloatminDistanceItems[index].uin == table.itemNumber)
							{
								targetAudioSource.minDistance = VariableDataFloatminDistanceItems[index].minDistance;
								break;
							}
						}
					}
					break;
					case -183955474:
					{
						int tableCount = VariableDataBoolmuteItems.Count;
						for (int index = 0; index < tableCount; ++index)
						{
							if (VariableDataBoolmuteItems[index].uin == table.itemNumber)
							{
								targetAudioSource.mute = VariableDataBoolmuteItems[index].mute;
								break;
							}
						}
					}
					break;
					case -17495268:
					{
						int tableCount = VariableDataFloatpanItems.Count;
						for (int index = 0; index < tableCount; ++index)
						{
							if (VariableDataFloatpanItems[index].uin == table.itemNumber)
							{
								targetAudioSource.pan = VariableDataFloatpanItems[index].pan;
								break;
							}
						}
					}
					break;
					case -1543574611:
					{
						int tableCount = VariableDataFloatpanLevelItems.Count;
						for (int index = 0; index < tableCount; ++index)
						{
							if (VariableDataFloatpanLevelItems[index].uin == table.itemNumber)
							{
								targetAudioSource.panLevel = VariableDataFloatpanLevelItems[index].panLevel;
								break;
							}
						}
					}
					break;
					case -296199177:
					{
						int tableCount = VariableDataFloatpitchItems.Count;
						for (int index = 0; index < tableCount; ++index)
						{
							if (VariableDataFloatpitchItems[index].uin == table.itemNumber)
							{
								targetAudioSource.pitch = VariableDataFloatpitchItems[index].pitch;
								break;
							}
						}
					}
					break;
					case 1444720126:
					{
						int tableCount = VariableDataBoolplayOnAwakeItems.Count;
						for (int index = 0; index < tableCount; ++index)
						{
							if (VariableDataBoolplayOnAwakeItems[index].uin == table.itemNumber)
							{
								targetAudioSource.playOnAwake = VariableDataBoolplayOnAwakeItems[index].playOnAwake;
								break;
							}
						}
					}
					break;
					case -487525115:
					{
						int tableCount = VariableDataIntpriorityItems.Count;
						for (int index = 0; index < tableCount; ++index)
						{
							if (VariableDataIntpriorityItems[index].uin == table.itemNumber)
							{
								targetAudioSource.priority = VariableDataIntpriorityItems[index].priority;
								break;
							}
						}
					}
					break;
					case 368791388:
					{
						int tableCount = VariableDataAudioRolloffModerolloffModeItems.Count;
						for (int index = 0; index < tableCount; ++index)
						{
							if (VariableDataAudioRolloffModerolloffModeItems[index].uin == table.itemNumber)
							{
								targetAudioSource.rolloffMode = VariableDataAudioRolloffModerolloffModeItems[index].rolloffMode;
								break;
							}
						}
					}
					break;
					case -1421402:
					{
						int tableCount = VariableDataFloatspreadItems.Count;
						for (int index = 0; index < tableCount; ++index)
						{
							if (VariableDataFloatspreadItems[index].uin == table.itemNumber)
							{
								targetAudioSource.spread = VariableDataFloatspreadItems[index].spread;
								break;
							}
						}
					}
					break;
					// time and timeSamples both move the playback position, one in seconds and one
					// in samples; if rows for both appear, the later row's position is the one
					// left in place.
					case -99879429:
					{
						int tableCount = VariableDataFloattimeItems.Count;
						for (int index = 0; index < tableCount; ++index)
						{
							if (VariableDataFloattimeItems[index].uin == table.itemNumber)
							{
								targetAudioSource.time = VariableDataFloattimeItems[index].time;
								break;
							}
						}
					}
					break;
					case -1325445122:
					{
						int tableCount = VariableDataInttimeSamplesItems.Count;
						for (int index = 0; index < tableCount; ++index)
						{
							if (VariableDataInttimeSamplesItems[index].uin == table.itemNumber)
							{
								targetAudioSource.timeSamples = VariableDataInttimeSamplesItems[index].timeSamples;
								break;
							}
						}
					}
					break;
					case 1119486981:
					{
						int tableCount = VariableDataAudioVelocityUpdateModevelocityUpdateModeItems.Count;
						for (int index = 0; index < tableCount; ++index)
						{
							if (VariableDataAudioVelocityUpdateModevelocityUpdateModeItems[index].uin == table.itemNumber)
							{
								targetAudioSource.velocityUpdateMode = VariableDataAudioVelocityUpdateModevelocityUpdateModeItems[index].velocityUpdateMode;
								break;
							}
						}
					}
					break;
					case -497265899:
					{
						int tableCount = VariableDataFloatvolumeItems.Count;
						for (int index = 0; index < tableCount; ++index)
						{
							if (VariableDataFloatvolumeItems[index].uin == table.itemNumber)
							{
								targetAudioSource.volume = VariableDataFloatvolumeItems[index].volume;
								break;
							}
						}
					}
					break;
				}
			}
		}
	}
	/// <summary>
	/// One step of the script: itemNameUin selects the operation, itemNumber selects which element
	/// of that operation's list supplies the values, and method decides which of DoAction's two
	/// switches is consulted.
	/// </summary>
	[System.Serializable]
	private class ItemTable
	{
		public int itemNameUin;
		public int itemNumber;
		public bool method;
		public bool opened;
	}

	/// <summary>
	/// Every value holder pairs a uin, compared against ItemTable.itemNumber, with one value field
	/// named after the AudioSource property it feeds.
	/// </summary>
	[System.Serializable]
	private class VariableDataBoolbypassEffects
	{
		/// <summary>
		/// HideInInspector keeps uin out of the Inspector, so only the value field beside it is
		/// shown there.
		/// </summary>
		[HideInInspector]
		public int uin;
		public bool bypassEffects = default(bool);
	}

	[System.Serializable]
	private class VariableDataAudioClipclip
	{
		[HideInInspector]
		public int uin;
		public AudioClip clip = default(AudioClip);
	}

	[System.Serializable]
	private class VariableDataFloatdopplerLevel
	{
		[HideInInspector]
		public int uin;
		public float dopplerLevel = default(float);
	}

	[System.Serializable]
	private class VariableDataBoolignoreListenerVolume
	{
		[HideInInspector]
		public int uin;
		public bool ignoreListenerVolume = default(bool);
	}

	[System.Serializable]
	private class VariableDataBoolloop
	{
		[HideInInspector]
		public int uin;
		public bool loop = default(bool);
	}

	[System.Serializable]
	private class VariableDataFloatmaxDistance
	{
		[HideInInspector]
		public int uin;
		public float maxDistance = default(float);
	}

	[System.Serializable]
	private class VariableDataFloatminDistance
	{
		[HideInInspector]
		public int uin;
		public float minDistance = default(float);
	}

	[System.Serializable]
	private class VariableDataBoolmute
	{
		[HideInInspector]
		public int uin;
		public bool mute = default(bool);
	}

	[System.Serializable]
	private class VariableDataFloatpan
	{
		[HideInInspector]
		public int uin;
		public float pan = default(float);
	}

	[System.Serializable]
	private class VariableDataFloatpanLevel
	{
		[HideInInspector]
		public int uin;
		public float panLevel = default(float);
	}

	[System.Serializable]
	private class VariableDataFloatpitch
	{
		[HideInInspector]
		public int uin;
		public float pitch = default(float);
	}

	[System.Serializable]
	private class VariableDataBoolplayOnAwake
	{
		[HideInInspector]
		public int uin;
		public bool playOnAwake = default(bool);
	}

	[System.Serializable]
	private class VariableDataIntpriority
	{
		[HideInInspector]
		public int uin;
		public int priority = default(int);
	}

	[System.Serializable]
	private class VariableDataAudioRolloffModerolloffMode
	{
		[HideInInspector]
		public int uin;
		public AudioRolloffMode rolloffMode = default(AudioRolloffMode);
	}

	[System.Serializable]
	private class VariableDataFloatspread
	{
		[HideInInspector]
		public int uin;
		public float spread = default(float);
	}

	[System.Serializable]
	private class VariableDataFloattime
	{
		[HideInInspector]
		public int uin;
		public float time = default(float);
	}

	[System.Serializable]
	private class VariableDataInttimeSamples
	{
		[HideInInspector]
		public int uin;
		public int timeSamples = default(int);
	}

	[System.Serializable]
	private class VariableDataAudioVelocityUpdateModevelocityUpdateMode
	{
		[HideInInspector]
		public int uin;
		public AudioVelocityUpdateMode velocityUpdateMode = default(AudioVelocityUpdateMode);
	}

	[System.Serializable]
	private class VariableDataFloatvolume
	{
		[HideInInspector]
		public int uin;
		public float volume = default(float);
	}




	/// <summary>
	/// Argument holders for method rows; their fields follow the parameters of the AudioSource call
	/// their case passes them to.
	/// </summary>
	[System.Serializable]
	private class MethodArgumentUInt64delay
	{
		[HideInInspector]
		public int uin;
		public ulong delay = default(ulong);
	}

	/// <summary>
	/// Has no field besides uin, because Play, Stop and Pause take no arguments.
	/// </summary>
	[System.Serializable]
	private class MethodArgument
	{
		[HideInInspector]
		public int uin;
	}

	[System.Serializable]
	private class MethodArgumentAudioClipclipFloatvolumeScale
	{
		[HideInInspector]
		public int uin;
		public AudioClip clip = default(AudioClip);
		public float volumeScale = default(float);
	}

	[System.Serializable]
	private class MethodArgumentAudioClipclip
	{
		[HideInInspector]
		public int uin;
		public AudioClip clip = default(AudioClip);
	}

	[System.Serializable]
	private class MethodArgumentAudioClipclipVector3position
	{
		[HideInInspector]
		public int uin;
		public AudioClip clip = default(AudioClip);
		public Vector3 position = default(Vector3);
	}

	/// <summary>
	/// Matches the PlayClipAtPoint overload that also takes a volume, passed as the third argument.
	/// </summary>
	[System.Serializable]
	private class MethodArgumentAudioClipclipVector3positionFloatvolume
	{
		[HideInInspector]
		public int uin;
		public AudioClip clip = default(AudioClip);
		public Vector3 position = default(Vector3);
		public float volume = default(float);
	}
}
