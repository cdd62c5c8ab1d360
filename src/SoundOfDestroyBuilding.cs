/*
 * Plays one random crash sound when a watched group of rigidbodies collapses, then destroys
 * itself. Start records each body's height and angle as seen from WorldPosition. It also reorders
 * the list by vertical distance. Update compares each body's current pose with that baseline. On
 * level load the object removes itself unless either checked device state is on.
 */
using UnityEngine;
using System.Collections.Generic;

public class SoundOfDestroyBuilding : MonoBehaviourExtended
{
    public List<Rigidbody> destroyedObjects;
    public GameObject[] soundsPrefabs;
    public bool automaticlyDetection;
    public PhysicMaterial physMatLayer;
    public int startCount;
    /// <summary>
    /// heightForSound is the drop in height that counts as moved. angleForSound is the drop in
    /// angle from straight up that counts as moved.
    /// </summary>
    public float heightForSound = 1.0f;
    public float angleForSound = 15.0f;

    public Dictionary<Rigidbody, SaveHeightAndAngleData> savedObjectData = new Dictionary<Rigidbody, SaveHeightAndAngleData>();

    public class SaveHeightAndAngleData
    {
        public float height;
        public float angle;
    }

    protected void OnLevelWasLoadedEvent()
    {
		if (! (Obvobex.AGUI.FSM.FSMCore.GetStateCondition(Obvobex.AGUI.FSM.FSM2VisualStudio.Device.iPad2) 
			|| Obvobex.AGUI.FSM.FSMCore.GetStateCondition(Obvobex.AGUI.FSM.FSM2VisualStudio.Device.iPad3)) )
        {
            Destroy(gameObject);
        }
    }
    
    private void OnDestroy()
    {
        SceneManager.RemOnLevelWasLoadListner(OnLevelWasLoadedEvent);
    }
    
    void Start()
    {
        SceneManager.AddOnLevelWasLoadListner(OnLevelWasLoadedEvent);

        // Replaces the inspector list with the scene's non-personage DeathObjects whose physic
        // material equals physMatLayer.
        if (automaticlyDetection)
        {
            List<Rigidbody> blocks = new List<Rigidbody>();

            DeathObject[] deathObjects = (DeathObject[])FindObjectsOfType(typeof(DeathObject));
            for (int i = 0; i < deathObjects.Length; i++)
            {
                DeathObject obj = deathObjects[i];
                if (obj.gameObject != null && obj.rigidbody != null && !obj.personage && obj.objectType.material == physMatLayer)
                    blocks.Add(obj.rigidbody);
            }
            destroyedObjects.Clear();
            destroyedObjects.AddRange(blocks);
        }

        for (int i = 0, leng = destroyedObjects.Count; i < leng; i++)
        {
            Rigidbody block = destroyedObjects[i]; 
            if (block == null) 
                continue;
            // If a body appears twice, it keeps its first baseline.
            if (!savedObjectData.ContainsKey(block))
            {
                var data = new SaveHeightAndAngleData();
                Vector3 position = block.transform.position;
                data.height = position.y - WorldPosition.y;
                Vector3 direction = Vector3.Normalize(position - WorldPosition);
                data.angle = Vector3.Angle(direction, Vector3.up);
                savedObjectData.Add(block, data);
            }
        }

        // The SortedList is keyed by vertical distance and ascends, and bodies at an equal
        // distance share one list. Example: distances 3, 1 and 1 give the two bodies at 1, in list
        // order, then the body at 3. Each body re-added also raises startCount.
        SortedList<float, List<Rigidbody>> sortedYOrder = new SortedList<float, List<Rigidbody>>();
        for (int i = 0, leng = destroyedObjects.Count; i < leng; i++)
        {
        	Rigidbody destr = destroyedObjects[i];
			if (!destr)
				continue;
			
            // взять координату
			float y = Mathf.Abs(destr.transform.position.y - WorldPosition.y);
            List<Rigidbody> list;
            if (sortedYOrder.TryGetValue(y, out list))
            {
                list.Add(destr);
            }
            else
            {
                sortedYOrder.Add(y, (list = new List<Rigidbody>()));
                list.Add(destr);
            }
        }

        destroyedObjects.Clear();
        for (int i = 0, leng = sortedYOrder.Count; i < leng; i++)
        {
            var rigids = sortedYOrder.Values[i];
            foreach (var rigid in rigids)
            {
                destroyedObjects.Add(rigid);
                startCount++;
            }
        }
    }

    void Update()
    {
        int countDeathedTarget = 0;
        int countMoved = 0;
        for (int i = 0, leng = destroyedObjects.Count; i < leng; i++)
        {
            Rigidbody block = destroyedObjects[i];
            // A destroyed body counts only when its index is below leng - 2. With three entries,
            // only index 0 can count.
            if (block == null && leng > 0 && i < (leng - 2))
            {
                countDeathedTarget++;
            }
            SaveHeightAndAngleData data;
            if (block==null || !savedObjectData.TryGetValue(block, out data))
                continue;

            Vector3 position = block.transform.position;
            float height = position.y - WorldPosition.y;
            // Only decreases count. Example: a baseline height of 4 and a current height of 2.5
            // gives a drop of 1.5, which is at least 1, so the body counts as moved. A baseline
            // angle of 40° and a current 20° gives 20 ≥ 15, which also counts.
            bool equalsHeight = data.height - height >= heightForSound;

            Vector3 direction = Vector3.Normalize(position - WorldPosition);
            float angle = Vector3.Angle(direction, Vector3.up);
            bool equalsAngle = data.angle - Mathf.Abs(angle) >= angleForSound;
            if (equalsHeight || equalsAngle)
            {
                countMoved++;
            }            
        }
        
        // Triggers on one counted destroyed body or on two or more moved bodies. Destroying the
        // GameObject makes this fire only once.
        if (countDeathedTarget > 0 || countMoved>1)
        {
            PlaySoundOfDestroy();
            Destroy(this.gameObject);
        }
    }

    void PlaySoundOfDestroy()
    {
        // The sound is skipped before the scene-loaded state is on, but Update still destroys the
        // object.
        if (!Obvobex.AGUI.FSM.FSMCore.GetStateCondition(Obvobex.AGUI.FSM.FSM2VisualStudio.LOADING.OnSceneWasLoaded))
            return;
        
        GameObject prefab = soundsPrefabs[Random.Range(0, soundsPrefabs.Length)];
        
        // создать префаб в точке место падения
        prefab = Instantiate(prefab, WorldPosition, Quaternion.identity) as GameObject;
        
        if (prefab != null)
        {
            // удалить через время
            Destroy(prefab, prefab.audio.clip.length);
        }
    }
}
