/*
 * Applies a configurable sequence of method calls and property writes to one ParticleSystem each
 * time the action runs. itemTable lists the steps in order: each row's method flag chooses between
 * a method switch and a property switch, itemNameUin picks the case within that switch, and
 * itemNumber selects which stored argument entry to use. Argument values live in typed lists, one
 * per property type or method signature, and each entry carries a uin that rows match against.
 * DoAction walks the rows, finds the first entry whose uin equals the row's itemNumber, and
 * applies it to targetParticleSystem; rows with no match do nothing.
 */
using UnityEngine;
using System.Collections.Generic;
using ACCESS.Attributes;

/// <summary>
///  ParticleSystemExecutor
/// </summary>
[Group("ParticleSystem")]
public class ParticleSystemExecutor : ACCESS.Action.AccessActionBase
{
	/// <summary>
	/// Receives every call and property write made by DoAction; it must be assigned once any row
	/// finds a matching entry, because the calls are made on it without a null check.
	/// </summary>
	[SerializeField]
	private ParticleSystem targetParticleSystem;

		/// <summary>
		/// One step of the sequence; rows are serialized with the component and read in list order
		/// by DoAction.
		/// </summary>
		[System.Serializable]
	private class ItemTable
	{
		/// <summary>
		/// Selects the case in whichever switch the method flag picks; a value with no case in that
		/// switch turns the row into a no-op.
		/// </summary>
		public int itemNameUin;
		/// <summary>
		/// Compared with the uin of the entries in the list that the chosen case reads, so one
		/// number can point at different entries in different lists.
		/// </summary>
		public int itemNumber;
		/// <summary>
		/// True sends the row to the method-call switch, false to the property-assignment switch.
		/// </summary>
		public bool method;
		public bool opened;
	}
		
	/// <summary>
	/// Executed top to bottom, so a property written by one row is already set when a later row
	/// calls Play or Emit, and a later write to the same property overwrites an earlier one.
	/// </summary>
	[SerializeField]
	private List<ItemTable> itemTable = new List<ItemTable>();

		
	private int [] ObjectUins = new int[]
	{
		-388711444,-1185139711,-312363798,-314513687,335093588,-313143059,469390612,-4451087,116191676,-373712442,-1321932614,90545,-1326959384,1642662405,-1137439995,-1515456,-1139479310,-145360147,-51578298,353508793,-16336408,336925372,-373750046,-401412932,-302187968,-306381306,-1189932016,1189936124,-581696505,
	};

	/// <summary>
	/// Each VariableData class holds one value for a single ParticleSystem property, together with
	/// a uin that is hidden from the Inspector, so rows reference entries by number rather than by
	/// list position.
	/// </summary>
	[System.Serializable]
	private class VariableDataFloatemissionRate
	{	[HideInInspector]
		public int uin;
		
		public float emissionRate;
	}
		/// <summary>
		/// Read only by the emissionRate case; when two entries share a uin, the earlier one in the
		/// list wins because the search stops at the first match.
		/// </summary>
		[SerializeField]
		private List<VariableDataFloatemissionRate> VariableDataFloatemissionRateItems = new List<VariableDataFloatemissionRate>();
	[System.Serializable]
	private class VariableDataBoolenableEmission
	{	[HideInInspector]
		public int uin;
		
		public bool enableEmission;
	}
		[SerializeField]
		private List<VariableDataBoolenableEmission> VariableDataBoolenableEmissionItems = new List<VariableDataBoolenableEmission>();
	[System.Serializable]
	private class VariableDataFloatgravityModifier
	{	[HideInInspector]
		public int uin;
		
		public float gravityModifier;
	}
		[SerializeField]
		private List<VariableDataFloatgravityModifier> VariableDataFloatgravityModifierItems = new List<VariableDataFloatgravityModifier>();
	[System.Serializable]
	private class VariableDataBoolloop
	{	[HideInInspector]
		public int uin;
		
		public bool loop;
	}
		[SerializeField]
		private List<VariableDataBoolloop> VariableDataBoolloopItems = new List<VariableDataBoolloop>();
	[System.Serializable]
	private class VariableDataFloatplaybackSpeed
	{	[HideInInspector]
		public int uin;
		
		public float playbackSpeed;
	}
		[SerializeField]
		private List<VariableDataFloatplaybackSpeed> VariableDataFloatplaybackSpeedItems = new List<VariableDataFloatplaybackSpeed>();
	[System.Serializable]
	private class VariableDataBoolplayOnAwake
	{	[HideInInspector]
		public int uin;
		
		public bool playOnAwake;
	}
		[SerializeField]
		private List<VariableDataBoolplayOnAwake> VariableDataBoolplayOnAwakeItems = new List<VariableDataBoolplayOnAwake>();
	[System.Serializable]
	private class VariableDataUintrandomSeed
	{	[HideInInspector]
		public int uin;
		
		public uint randomSeed;
	}
		[SerializeField]
		private List<VariableDataUintrandomSeed> VariableDataUintrandomSeedItems = new List<VariableDataUintrandomSeed>();
	[System.Serializable]
	private class VariableDataColorstartColor
	{	[HideInInspector]
		public int uin;
		
		public Color startColor;
	}
		[SerializeField]
		private List<VariableDataColorstartColor> VariableDataColorstartColorItems = new List<VariableDataColorstartColor>();
	[System.Serializable]
	private class VariableDataFloatstartDelay
	{	[HideInInspector]
		public int uin;
		
		public float startDelay;
	}
		[SerializeField]
		private List<VariableDataFloatstartDelay> VariableDataFloatstartDelayItems = new List<VariableDataFloatstartDelay>();
	[System.Serializable]
	private class VariableDataFloatstartLifetime
	{	[HideInInspector]
		public int uin;
		
		public float startLifetime;
	}
		[SerializeField]
		private List<VariableDataFloatstartLifetime> VariableDataFloatstartLifetimeItems = new List<VariableDataFloatstartLifetime>();
	[System.Serializable]
	private class VariableDataFloatstartRotation
	{	[HideInInspector]
		public int uin;
		
		public float startRotation;
	}
		[SerializeField]
		private List<VariableDataFloatstartRotation> VariableDataFloatstartRotationItems = new List<VariableDataFloatstartRotation>();
	[System.Serializable]
	private class VariableDataFloatstartSize
	{	[HideInInspector]
		public int uin;
		
		public float startSize;
	}
		[SerializeField]
		private List<VariableDataFloatstartSize> VariableDataFloatstartSizeItems = new List<VariableDataFloatstartSize>();
	[System.Serializable]
	private class VariableDataFloatstartSpeed
	{	[HideInInspector]
		public int uin;
		
		public float startSpeed;
	}
		[SerializeField]
		private List<VariableDataFloatstartSpeed> VariableDataFloatstartSpeedItems = new List<VariableDataFloatstartSpeed>();
	[System.Serializable]
	private class VariableDataFloattime
	{	[HideInInspector]
		public int uin;
		
		public float time;
	}
		[SerializeField]
		private List<VariableDataFloattime> VariableDataFloattimeItems = new List<VariableDataFloattime>();
	/// <summary>
	/// Each MethodArgument class bundles the arguments of one ParticleSystem method signature;
	/// methods with the same signature read the same list.
	/// </summary>
	[System.Serializable]
	private class MethodArgumentParticleParticleArrayparticlesIntsize
	{	[HideInInspector]
		public int uin;
		
		/// <summary>
		/// Passed together with size to SetParticles, where size is how many particles from this
		/// array are applied.
		/// </summary>
		public ParticleSystem.Particle [] particles;
		public int size;
	}
		[SerializeField]
		private List<MethodArgumentParticleParticleArrayparticlesIntsize> MethodArgumentParticleParticleArrayparticlesIntsizeItems = new List<MethodArgumentParticleParticleArrayparticlesIntsize>();
	/// <summary>
	/// Arguments for Simulate(t, withChildren), where t is the number of seconds to advance the
	/// simulation.
	/// </summary>
	[System.Serializable]
	private class MethodArgumentFloattBoolwithChildren
	{	[HideInInspector]
		public int uin;
		
		public float t;
		public bool withChildren;
	}
		[SerializeField]
		private List<MethodArgumentFloattBoolwithChildren> MethodArgumentFloattBoolwithChildrenItems = new List<MethodArgumentFloattBoolwithChildren>();
	[System.Serializable]
	private class MethodArgumentFloatt
	{	[HideInInspector]
		public int uin;
		
		public float t;
	}
		[SerializeField]
		private List<MethodArgumentFloatt> MethodArgumentFloattItems = new List<MethodArgumentFloatt>();
	/// <summary>
	/// Arguments for the three-argument Simulate overload; restart decides whether the simulation
	/// is reset before advancing by t.
	/// </summary>
	[System.Serializable]
	private class MethodArgumentFloattBoolwithChildrenBoolrestart
	{	[HideInInspector]
		public int uin;
		
		public float t;
		public bool withChildren;
		public bool restart;
	}
		[SerializeField]
		private List<MethodArgumentFloattBoolwithChildrenBoolrestart> MethodArgumentFloattBoolwithChildrenBoolrestartItems = new List<MethodArgumentFloattBoolwithChildrenBoolrestart>();
		/// <summary>
		/// Shared by the no-argument Play, Stop, Pause and Clear cases, so one entry with a given
		/// uin can serve any of those rows.
		/// </summary>
		[SerializeField]
		private List<MethodArgument> MethodArgumentItems = new List<MethodArgument>();
	/// <summary>
	/// Carries no argument value: a matching uin only gates the call, so a Play row whose
	/// itemNumber matches no entry here does not play.
	/// </summary>
	[System.Serializable]
	private class MethodArgument
	{	[HideInInspector]
		public int uin;
		
	}
	/// <summary>
	/// Shared by the Play, Stop, Pause and Clear overloads that take withChildren, in the same way
	/// as MethodArgumentItems.
	/// </summary>
	[System.Serializable]
	private class MethodArgumentBoolwithChildren
	{	[HideInInspector]
		public int uin;
		
		public bool withChildren;
	}
		[SerializeField]
		private List<MethodArgumentBoolwithChildren> MethodArgumentBoolwithChildrenItems = new List<MethodArgumentBoolwithChildren>();
	/// <summary>
	/// Number of particles passed to Emit(count).
	/// </summary>
	[System.Serializable]
	private class MethodArgumentIntcount
	{	[HideInInspector]
		public int uin;
		
		public int count;
	}
		[SerializeField]
		private List<MethodArgumentIntcount> MethodArgumentIntcountItems = new List<MethodArgumentIntcount>();
	/// <summary>
	/// Arguments for the Emit overload that spawns one particle with the given position, velocity,
	/// size, lifetime and color.
	/// </summary>
	[System.Serializable]
	private class MethodArgumentVector3positionVector3velocityFloatsizeFloatlifetimeColor32color
	{	[HideInInspector]
		public int uin;
		
		public Vector3 position;
		public Vector3 velocity;
		public float size;
		public float lifetime;
		public Color32 color;
	}
		[SerializeField]
		private List<MethodArgumentVector3positionVector3velocityFloatsizeFloatlifetimeColor32color> MethodArgumentVector3positionVector3velocityFloatsizeFloatlifetimeColor32colorItems = new List<MethodArgumentVector3positionVector3velocityFloatsizeFloatlifetimeColor32color>();
	/// <summary>
	/// A fully specified particle handed to Emit(particle).
	/// </summary>
	[System.Serializable]
	private class MethodArgumentParticleParticleparticle
	{	[HideInInspector]
		public int uin;
		
		public ParticleSystem.Particle particle;
	}
		[SerializeField]
		private List<MethodArgumentParticleParticleparticle> MethodArgumentParticleParticleparticleItems = new List<MethodArgumentParticleParticleparticle>();

	/// <summary>
	/// Ignores its data argument; the whole effect comes from the serialized rows and entry lists,
	/// so the same sequence runs on every invocation.
	/// </summary>
	public override void DoAction(params object [] data)
	{
				// iMax caches the row count once; rows run strictly in list order and are skipped
				// only by an unmatched case or entry.
				for (int i = 0 , iMax = itemTable.Count ; i < iMax; i++)
		{
			ItemTable item = itemTable[i];
			if(item.method)
			{
				// Method calls; a row whose itemNameUin has no case here passes through the switch
				// and nothing is called.
				switch(item.itemNameUin)
				{
												// Every case has the same shape: scan one list for
												// the first entry whose uin equals item.itemNumber,
												// apply it, and stop. For example, a row with
												// itemNameUin -373750046, itemNumber 2 and method
												// true, against entries with uin 0 and 2, calls
												// SetParticles with the second entry's particles and
												// size; with no uin 2 entry, nothing is called.
												case -373750046:
							for (int j = 0 , jMax = MethodArgumentParticleParticleArrayparticlesIntsizeItems.Count ; j < jMax; j++)
							{
								if(MethodArgumentParticleParticleArrayparticlesIntsizeItems[j].uin == item.itemNumber)
								{
									targetParticleSystem.SetParticles((ParticleSystem.Particle [])MethodArgumentParticleParticleArrayparticlesIntsizeItems[j].particles, (int)MethodArgumentParticleParticleArrayparticlesIntsizeItems[j].size);
									// Leaves the entry search after the first match, so duplicate
									// uins never trigger a second call.
									break;
								}		
							}
							// Leaves the switch; the outer loop then moves on to the next row.
							break;
						case -302187968:
							for (int j = 0 , jMax = MethodArgumentFloattBoolwithChildrenItems.Count ; j < jMax; j++)
							{
								if(MethodArgumentFloattBoolwithChildrenItems[j].uin == item.itemNumber)
								{
									targetParticleSystem.Simulate((float)MethodArgumentFloattBoolwithChildrenItems[j].t, (bool)MethodArgumentFloattBoolwithChildrenItems[j].withChildren);
									break;
								}		
							}
							break;
						case -401412932:
							for (int j = 0 , jMax = MethodArgumentFloattItems.Count ; j < jMax; j++)
							{
								if(MethodArgumentFloattItems[j].uin == item.itemNumber)
								{
									targetParticleSystem.Simulate((float)MethodArgumentFloattItems[j].t);
									break;
								}		
							}
							break;
						case -306381306:
							for (int j = 0 , jMax = MethodArgumentFloattBoolwithChildrenBoolrestartItems.Count ; j < jMax; j++)
							{
								if(MethodArgumentFloattBoolwithChildrenBoolrestartItems[j].uin == item.itemNumber)
								{
									targetParticleSystem.Simulate((float)MethodArgumentFloattBoolwithChildrenBoolrestartItems[j].t, (bool)MethodArgumentFloattBoolwithChildrenBoolrestartItems[j].withChildren, (bool)MethodArgumentFloattBoolwithChildrenBoolrestartItems[j].restart);
									break;
								}		
							}
							break;
						// Reads MethodArgumentItems only to confirm that a matching uin exists;
						// the entry contributes no value to Play().
						case -16336408:
							for (int j = 0 , jMax = MethodArgumentItems.Count ; j < jMax; j++)
							{
								if(MethodArgumentItems[j].uin == item.itemNumber)
								{
									
									targetParticleSystem.Play();
									break;
								}		
							}
							break;
						case 336925372:
							for (int j = 0 , jMax = MethodArgumentBoolwithChildrenItems.Count ; j < jMax; j++)
							{
								if(MethodArgumentBoolwithChildrenItems[j].uin == item.itemNumber)
								{
									targetParticleSystem.Play((bool)MethodArgumentBoolwithChildrenItems[j].withChildren);
									break;
								}		
							}
							break;
						// Stop() reuses MethodArgumentItems, so an entry added for a Play row also
						// satisfies a Stop row with the same itemNumber.
						case -1189932016:
							for (int j = 0 , jMax = MethodArgumentItems.Count ; j < jMax; j++)
							{
								if(MethodArgumentItems[j].uin == item.itemNumber)
								{
									
									targetParticleSystem.Stop();
									break;
								}		
							}
							break;
						// withChildren here comes from the list that is also read by the Play,
						// Pause and Clear overloads taking that parameter.
						case 1189936124:
							for (int j = 0 , jMax = MethodArgumentBoolwithChildrenItems.Count ; j < jMax; j++)
							{
								if(MethodArgumentBoolwithChildrenItems[j].uin == item.itemNumber)
								{
									targetParticleSystem.Stop((bool)MethodArgumentBoolwithChildrenItems[j].withChildren);
									break;
								}		
							}
							break;
						case -51578298:
							for (int j = 0 , jMax = MethodArgumentItems.Count ; j < jMax; j++)
							{
								if(MethodArgumentItems[j].uin == item.itemNumber)
								{
									
									targetParticleSystem.Pause();
									break;
								}		
							}
							break;
						case 353508793:
							for (int j = 0 , jMax = MethodArgumentBoolwithChildrenItems.Count ; j < jMax; j++)
							{
								if(MethodArgumentBoolwithChildrenItems[j].uin == item.itemNumber)
								{
									targetParticleSystem.Pause((bool)MethodArgumentBoolwithChildrenItems[j].withChildren);
									break;
								}		
							}
							break;
						// Clear() is gated by MethodArgumentItems like Play, Stop and Pause, so it
						// too needs an entry whose uin matches itemNumber.
						case -314513687:
							for (int j = 0 , jMax = MethodArgumentItems.Count ; j < jMax; j++)
							{
								if(MethodArgumentItems[j].uin == item.itemNumber)
								{
									
									targetParticleSystem.Clear();
									break;
								}		
							}
							break;
						case 335093588:
							for (int j = 0 , jMax = MethodArgumentBoolwithChildrenItems.Count ; j < jMax; j++)
							{
								if(MethodArgumentBoolwithChildrenItems[j].uin == item.itemNumber)
								{
									targetParticleSystem.Clear((bool)MethodArgumentBoolwithChildrenItems[j].withChildren);
									break;
								}		
							}
							break;
						// Emits count particles in one call, reading count from its own list.
						case 469390612:
							for (int j = 0 , jMax = MethodArgumentIntcountItems.Count ; j < jMax; j++)
							{
								if(MethodArgumentIntcountItems[j].uin == item.itemNumber)
								{
									targetParticleSystem.Emit((int)MethodArgumentIntcountItems[j].count);
									break;
								}		
							}
							break;
						case 116191676:
							for (int j = 0 , jMax = MethodArgumentVector3positionVector3velocityFloatsizeFloatlifetimeColor32colorItems.Count ; j < jMax; j++)
							{
								if(MethodArgumentVector3positionVector3velocityFloatsizeFloatlifetimeColor32colorItems[j].uin == item.itemNumber)
								{
									targetParticleSystem.Emit((Vector3)MethodArgumentVector3positionVector3velocityFloatsizeFloatlifetimeColor32colorItems[j].position, (Vector3)MethodArgumentVector3positionVector3velocityFloatsizeFloatlifetimeColor32colorItems[j].velocity, (float)MethodArgumentVector3positionVector3velocityFloatsizeFloatlifetimeColor32colorItems[j].size, (float)MethodArgumentVector3positionVector3velocityFloatsizeFloatlifetimeColor32colorItems[j].lifetime, (Color32)MethodArgumentVector3positionVector3velocityFloatsizeFloatlifetimeColor32colorItems[j].color);
									break;
								}		
							}
							break;
						case -4451087:
							for (int j = 0 , jMax = MethodArgumentParticleParticleparticleItems.Count ; j < jMax; j++)
							{
								if(MethodArgumentParticleParticleparticleItems[j].uin == item.itemNumber)
								{
									targetParticleSystem.Emit((ParticleSystem.Particle)MethodArgumentParticleParticleparticleItems[j].particle);
									break;
								}		
							}
							break;
				}
			}
			else
			{
				// Property writes; each case copies one stored value onto targetParticleSystem,
				// and an unmatched itemNameUin or itemNumber leaves the property unchanged.
				switch(item.itemNameUin)
				{
						// Example: a row with itemNameUin -373712442, itemNumber 5 and method
						// false finds the emissionRate entry with uin 5, say 20, and sets the
						// emission rate to 20; if no entry has uin 5, the rate keeps its previous
						// value.
						case -373712442:
							for (int j = 0 , jMax = VariableDataFloatemissionRateItems.Count ; j < jMax; j++)
							{
								if(VariableDataFloatemissionRateItems[j].uin == item.itemNumber)
								{
									targetParticleSystem.emissionRate = VariableDataFloatemissionRateItems[j].emissionRate;
									break;
								}		
							}
							break;
							case -388711444:
							for (int j = 0 , jMax = VariableDataBoolenableEmissionItems.Count ; j < jMax; j++)
							{
								if(VariableDataBoolenableEmissionItems[j].uin == item.itemNumber)
								{
									targetParticleSystem.enableEmission = VariableDataBoolenableEmissionItems[j].enableEmission;
									break;
								}		
							}
							break;
							case -1321932614:
							for (int j = 0 , jMax = VariableDataFloatgravityModifierItems.Count ; j < jMax; j++)
							{
								if(VariableDataFloatgravityModifierItems[j].uin == item.itemNumber)
								{
									targetParticleSystem.gravityModifier = VariableDataFloatgravityModifierItems[j].gravityModifier;
									break;
								}		
							}
							break;
							case -1185139711:
							for (int j = 0 , jMax = VariableDataBoolloopItems.Count ; j < jMax; j++)
							{
								if(VariableDataBoolloopItems[j].uin == item.itemNumber)
								{
									targetParticleSystem.loop = VariableDataBoolloopItems[j].loop;
									break;
								}		
							}
							break;
							case 90545:
							for (int j = 0 , jMax = VariableDataFloatplaybackSpeedItems.Count ; j < jMax; j++)
							{
								if(VariableDataFloatplaybackSpeedItems[j].uin == item.itemNumber)
								{
									targetParticleSystem.playbackSpeed = VariableDataFloatplaybackSpeedItems[j].playbackSpeed;
									break;
								}		
							}
							break;
							case -312363798:
							for (int j = 0 , jMax = VariableDataBoolplayOnAwakeItems.Count ; j < jMax; j++)
							{
								if(VariableDataBoolplayOnAwakeItems[j].uin == item.itemNumber)
								{
									targetParticleSystem.playOnAwake = VariableDataBoolplayOnAwakeItems[j].playOnAwake;
									break;
								}		
							}
							break;
										case -581696505:
							for (int j = 0 , jMax = VariableDataUintrandomSeedItems.Count ; j < jMax; j++)
							{
								if(VariableDataUintrandomSeedItems[j].uin == item.itemNumber)
								{
									targetParticleSystem.randomSeed = VariableDataUintrandomSeedItems[j].randomSeed;
									break;
								}		
							}
							break;
							case -313143059:
							for (int j = 0 , jMax = VariableDataColorstartColorItems.Count ; j < jMax; j++)
							{
								if(VariableDataColorstartColorItems[j].uin == item.itemNumber)
								{
									targetParticleSystem.startColor = VariableDataColorstartColorItems[j].startColor;
									break;
								}		
							}
							break;
							case -1326959384:
							for (int j = 0 , jMax = VariableDataFloatstartDelayItems.Count ; j < jMax; j++)
							{
								if(VariableDataFloatstartDelayItems[j].uin == item.itemNumber)
								{
									targetParticleSystem.startDelay = VariableDataFloatstartDelayItems[j].startDelay;
									break;
								}		
							}
							break;
							case 1642662405:
							for (int j = 0 , jMax = VariableDataFloatstartLifetimeItems.Count ; j < jMax; j++)
							{
								if(VariableDataFloatstartLifetimeItems[j].uin == item.itemNumber)
								{
									targetParticleSystem.startLifetime = VariableDataFloatstartLifetimeItems[j].startLifetime;
									break;
								}		
							}
							break;
							case -1137439995:
							for (int j = 0 , jMax = VariableDataFloatstartRotationItems.Count ; j < jMax; j++)
							{
								if(VariableDataFloatstartRotationItems[j].uin == item.itemNumber)
								{
									targetParticleSystem.startRotation = VariableDataFloatstartRotationItems[j].startRotation;
									break;
								}		
							}
							break;
							case -1515456:
							for (int j = 0 , jMax = VariableDataFloatstartSizeItems.Count ; j < jMax; j++)
							{
								if(VariableDataFloatstartSizeItems[j].uin == item.itemNumber)
								{
									targetParticleSystem.startSize = VariableDataFloatstartSizeItems[j].startSize;
									break;
								}		
							}
							break;
							case -1139479310:
							for (int j = 0 , jMax = VariableDataFloatstartSpeedItems.Count ; j < jMax; j++)
							{
								if(VariableDataFloatstartSpeedItems[j].uin == item.itemNumber)
								{
									targetParticleSystem.startSpeed = VariableDataFloatstartSpeedItems[j].startSpeed;
									break;
								}		
							}
							break;
							// Sets the system's current playback time in seconds from the entry
							// whose uin matches itemNumber.
							case -145360147:
							for (int j = 0 , jMax = VariableDataFloattimeItems.Count ; j < jMax; j++)
							{
								if(VariableDataFloattimeItems[j].uin == item.itemNumber)
								{
									targetParticleSystem.time = VariableDataFloattimeItems[j].time;
									break;
								}		
							}
							break;
				}
			}
		}
	}
}
