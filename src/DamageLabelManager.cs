/*
 * Keeps one persistent pool of damage-number labels. The pool is built on the first request and
 * grouped by damage value and colour. GetNewLabel hands out an inactive label from the matching
 * group or creates a new one. DestroyLabel later hides the label and parents it back under the
 * pool object, so labels are reused across hits and scenes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Pirates.GUIComponent;
using Obvobex.AGUI.Message;

public class DamageLabelManager : MonoBehaviour
{

	/// <summary>
	/// A pool group. Every label in labels was created with the damage and colour in typeLabel,
	/// because a label's text is never changed after creation.
	/// </summary>
	private class DamageLabelCash
	{
		public LabelKey typeLabel;
		public List<GameObject> labels;

		public DamageLabelCash(LabelKey typeLabel, List<GameObject> labels)
		{
			this.typeLabel = typeLabel;
			this.labels = labels;
		}

		public DamageLabelCash()
		{
		}
	}

	private const string _str_damageLabel = "damageLabel";
	private int _guiLAyer;

	private GameObject labelPrefab;
	private AccessGUIScript guiScript;

	/// <summary>
	/// Single shared instance. GetInstance creates it once and ignores the arguments of every later
	/// call.
	/// </summary>
	private static DamageLabelManager self;
	private List<DamageLabelCash> labelCash;

	public static DamageLabelManager GetInstance(GameObject labelPrefab, AccessGUIScript guiScript)
	{
		if (self == null)
		{
			self = new GameObject("DamageLabels").AddComponent<DamageLabelManager>();
			self._guiLAyer = LayerMask.NameToLayer("GUI");
			self.guiScript = guiScript;
			self.labelPrefab = labelPrefab;
			SceneManagerExtension.MakeMeDontDestroy(self, self.gameObject, false);
			self.InitCash();
		}

		return self;
	}

	public void DeactivateAllLabels()
	{
		// GetComponentsInChildren also returns this object's own transform and nested objects;
		// only direct children are deactivated, so the pool object itself stays active.
		Transform[] ts =  GetComponentsInChildren<Transform>();
		foreach (Transform t in ts)
		{
			if (t.parent != transform) continue;
			t.gameObject.SetActive(false);
		}
	}
	/// <summary>
	/// Groups are matched by LabelKey.Equals, so a new damage or colour gets an empty group. A
	/// pooled label is unparented so it stops following the pool object, while a new label stays
	/// parented from creation.
	/// </summary>
	public GameObject GetNewLabel(int damage, Color color)
	{
		LabelKey key = new LabelKey(damage, color);
		DamageLabelCash cash = GetFreeLabel(key);
		if (cash == null)
		{
			cash = new DamageLabelCash(key, new List<GameObject>());
			labelCash.Add(cash);
		}

		GameObject go = GetDeactiveLabel(cash);
		
		if (go == null)
		{
			GameObject newLbl = CreateLablelObject(damage, color);
			cash.labels.Add(newLbl);
			newLbl.SetActive(true);
			return newLbl;
		}

		go.SetActive(true);
		go.transform.parent = null;
		return go;
	}
	
	private DamageLabelCash GetFreeLabel(LabelKey key)
	{
		int l = labelCash.Count;
		for (int n = 0; n < l; n++)
		{
			if (labelCash[n].typeLabel.Equals(key))
			{
				return labelCash[n];
			}
		}

		return null;
	}

	private GameObject GetDeactiveLabel(DamageLabelCash elemMass)
	{
		int l = elemMass.labels.Count;
		for (int i = 0; i < l; i++)
		{
			// Entries destroyed elsewhere compare equal to null under Unity's object equality, so
			// they are skipped and never handed out.
			if (elemMass.labels[i] == null)
			{
				continue;
			}

			if (!elemMass.labels[i].activeSelf)
			{
				return elemMass.labels[i];
			}
		}

		return null;
	}
	
	public void DestroyLabel(GameObject label, float timeLife)
	{
		StartCoroutine(WaitAndDeactivate(label, timeLife));
	}
	
	/// <summary>
	/// After the lifetime the label is hidden, moved to the origin and put back under the pool
	/// object, which makes it available to GetDeactiveLabel again.
	/// </summary>
	private IEnumerator WaitAndDeactivate(GameObject label, float timeLive)
	{
		yield return new WaitForSeconds(timeLive);
		// The label may have been destroyed during the wait.
		if (label)
		{
			label.SetActive(false);
			label.transform.position = Vector3.zero;
			label.transform.parent = transform;
		}
	}

	private GameObject CreateLablelObject(int damage, Color color)
	{
		GameObject labelGo = Instantiate(labelPrefab) as GameObject;
		labelGo.name = "dmg(" + damage + ")";
		labelGo.transform.parent = transform;
		AccessTextScript accessTxt = labelGo.GetComponentInChildren<AccessTextScript>();
		accessTxt.guiScript = guiScript;
		accessTxt.isFreeTransform = true;
		// Size, text and colour are set only here, so reusing a label depends on its group key
		// matching them.
		accessTxt.size = 25;
		accessTxt.text = string.Empty + damage;
		accessTxt.color = color;
		accessTxt.Init();

		return labelGo;
	}

	private GameObject CreateCloneLabel(DamageLabelInfo labelInfo)
	{
		GameObject go = new GameObject(_str_damageLabel);

		MeshRenderer mRender = go.AddComponent<MeshRenderer>();
		mRender.sharedMaterial = labelInfo.material;

		MeshFilter mFilter = go.AddComponent<MeshFilter>(); 
		mFilter.sharedMesh = labelInfo.sharedMesh;
		go.layer = _guiLAyer;

		return go;
	}

	/// <summary>
	/// Prewarms 58 hidden labels: five white ones for each of 100, 200 and so on up to 1000, plus
	/// five red and three yellow ones for 5000. Any other damage value gets its first label on
	/// demand.
	/// </summary>
	private void InitCash()
	{
		labelCash = new List<DamageLabelCash>();

		CreateGroop(5, 100, Color.white);
		CreateGroop(5, 200, Color.white);
		CreateGroop(5, 300, Color.white);
		CreateGroop(5, 400, Color.white);
		CreateGroop(5, 500, Color.white);
		CreateGroop(5, 600, Color.white);
		CreateGroop(5, 700, Color.white);
		CreateGroop(5, 800, Color.white);
		CreateGroop(5, 900, Color.white);
		CreateGroop(5, 1000, Color.white);

		CreateGroop(5, 5000, Color.red);
		CreateGroop(3, 5000, Color.yellow);

	}

	private void CreateGroop(int count, int damage, Color color)
	{
		List<GameObject> list = new List<GameObject>();
		for (int i = 0; i < count; i++)
		{
			GameObject go = CreateLablelObject(damage, color);
			list.Add(go);
			go.SetActive(false);
		}

		LabelKey key = new LabelKey(damage, color);
		labelCash.Add(new DamageLabelCash {typeLabel = key, labels = list});
	}
}
