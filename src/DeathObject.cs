using System.Collections;
using System.Collections.Generic;
using System.Security.Policy;
using Obvobex.AGUI;
using Obvobex.AGUI.FSM;
using Obvobex.AGUI.Message;
using Message = Obvobex.AGUI.Message;
using Pirates;
using Pirates.Controll;
using Pirates.Tool;
using UnityEngine;


[PrefabsInspector(typeof(DeathObject), "TORREDOR/Inspectors/Open/Death objects Inspector", "TORREDOR/Inspectors/Add Death objects component", "Deadly")]
public class DeathObject : MonoBehaviour
    {

        #region Serializations types enums public
        /// <summary>
        /// Basic Death object material type object deadth.
        /// </summary>
        [System.Serializable]
        public class ObjectType
        {
            /// <summary>
            /// Мaterial of object
            /// </summary>
            public PhysicMaterial material;

            private string _materialName;
            public bool isBonus
            {
                get
                {
                    if (string.IsNullOrEmpty(_materialName))
                        _materialName = material != null ? material.name.ToLower() : "none";
                    return _materialName.Contains("bonus");
                }
            }
        }

        /// <summary>
        /// Death effect object and sound.
        /// </summary>
        [System.Serializable]
        public class DeathFx
        {
            [HideInInspector] public bool isActivated = false;

            /// <summary>
            /// Partical Death object.
            /// </summary>
            public ParticleSystem onDeathFx;
            /// <summary>
            /// Activate all children particle effects.
            /// </summary>
            public bool activateWithChildren;
            /// <summary>
            /// Sound death object.
            /// </summary>
            public GameObject deathSound;

            /// <summary>
            /// Sounds when object instance received damage.
            /// </summary>
            public List<GameObject > onReceiveDamageSounds;

            /// <summary>
            /// Variable sounds when object die.
            /// </summary>
            public List<GameObject> variableDeathSounds;
            /// <summary>
            /// Available sounds at Pirate cry for death.
            /// </summary>
            public List<GameObject> onDeathSoulSounds;
            public GameObject soundFall;
            public GameObject soundAfterFall;
            public float dropSpeedForCry = 3.7f;
            public bool isCryOfDrop = true;
        }

        /// <summary>
        /// Fx lower on hit.
        /// </summary>
        [System.Serializable]
        public class HitFx
        {
            /// <summary>
            /// Fx lower on hit.
            /// </summary>
            public ParticleSystem Fx;
            /// <summary>
            /// Activate all children particle effects.
            /// </summary>
            public bool activateWithChildren;
            /// <summary>
            /// Wake up rigidbodyes.
            /// </summary>
            public Rigidbody[] activateToo;
            [HideInInspector] public bool executed;


            public void Activate()
            {
                foreach (Rigidbody body in activateToo)
                {
                    if (body)
                        body.WakeUp();
                }
            }
        }
        /// <summary>
        /// Gaming score for death and hit objects.
        /// </summary>
        [System.Serializable]
        public class GameScore
        {
            /// <summary>
            /// Hit or death score.
            /// </summary>
            public int score = 500;

            [HideInInspector]public int score10percent;

            [HideInInspector] public bool sent = false;
        }

        [System.Serializable]
        public class DistructionFx
        {
            /// <summary>
            /// Apply corrupted material to another mesh instead of this.
            /// </summary>
            public MeshFilter applyToMesh;
            /// <summary>
            /// Distruction fx if war is fresh.
            /// Life from 75% (85% for personages) to 50%
            /// </summary>
            public Material corruptedMaterial;
            /// <summary>
            /// Distruction fx if war is corrupted.
            /// Life from 50% to 25% 
            /// </summary>
            public Material corruptedMaterial1;
            /// <summary>
            /// Distruction fx if war is corrupted2.
            /// Life below 25% 
            /// </summary>
            public Material corruptedMaterial2;
        }

        /// <summary>
        /// This object may be weak or resistance from cannon ball type.
        /// Weak/resitence values bets be 0 - 100 percent.
        /// By default all types of bullets aim to 100% for this object.
        /// </summary>
        [System.Serializable]
        public class WeakOrResistant
        {
            /// <summary>
            /// Base cannon ball type for distruction material.
            /// Don't use diferent bullets, like cese shooting.
            /// </summary>
            public CannonBall.Type cannonBallType;
            /// <summary>
            /// Weak/Resistance from cannon ball;
            /// </summary>
            public float percent;
        }
        #endregion

        #region TypeUnion
        /// <summary>
        /// Object union enum type for serialise foldout enum.
        /// </summary>
        public enum ScoreType
        {
            /// <summary>
            /// Object type destroyed object.
            /// </summary>
            isObject ,
            /// <summary>
            ///Object type destroyed personage.
            /// </summary>
            isPersonage,

            /// <summary>
            /// Object type destroyed bonus.
            /// </summary>
            isBonus,
            /// <summary>
            /// Object type destroyed treasure.
            /// </summary>
            isTreasure,
            isSaveBall
        };
        #endregion
    /// <summary>
    /// Life of object.
    /// </summary>
    public float life = 10;
    /// <summary>
    /// Life property for object.
    /// So you can rework Life setter for you game behaviour.
    /// </summary>
    public float Life
    {
        get
        {
            return life;
        }
        set
        {
            float dif = life - value;
            ReceiveDamage(dif);
            life = value;
        }
    }

    /// <summary>
    /// Used on receive damage.
    /// </summary>
    /// <param name="damage"></param>
    private void ReceiveDamage(float damage)
    {
        float onHitCondition = _lifeOnAwake * 0.5f;
        if (damage > onHitCondition && (Life - damage) > 0)
        {
            PlaySoundsRandom(onDeath.onReceiveDamageSounds);
        }     

    }

    /// <summary>
    /// Enables using DelegateCollisionEnter within childrenCollision if specified and inits listener for callback from childrenCollision
    /// </summary>
    private void DelegateCollision()
    {
        if (!Application.isPlaying) return;

        if (childrenCollision == null) return;

        var collision = childrenCollision.GetComponent<DelegateCollisionEnter>();
        if (collision == null)
            collision = childrenCollision.gameObject.AddComponent<DelegateCollisionEnter>();
        collision.InitCollisionEnter(OnCollisionEnter);
    }

    private void Clear()
    {
        if (gameObject == null)
        {
            return;
        }
        _levelClosed = true;

        StopAllCoroutines();
    }

    /// <summary>
    /// Standard init component for death object. Register variables,
    /// objects start descent and other.
    /// </summary>
    private void  Awake()
    {
        _birthTime = Time.time;
        _transform = transform;
        _rigidbody = rigidbody;
         

        Message.Manager.OnClearListenersRegister(Clear);
        Message.Manager.OnClearListenersRegister(() =>
            {
                _levelClosed = true;

            });
        firedObject = gameObject.GetComponent<FiredObject>();

        var countComponents = GetComponents<DeathObject>().Length;
        if (countComponents > 1)
            Debug.LogError("DOUBLICATED DEATH OBJECT FOUND!");

        if (!_sceneController)
            _sceneController = GameLevelsManager.GetSceneController();

     


        gameScore.score10percent = (int)(gameScore.score * 0.1f);
           


        // put to sleep on awake
        if (sleapOnAwake)
            if (_rigidbody != null)
            {
                _rigidbody.Sleep();

                if (awakeLevel < 1)
                {
                    _rigidbody.isKinematic = true;
                }
            }

        // init personage

        if (personage)
        {
            _originalMaterial = GetComponentInChildren<Renderer>().material;

            Message.Manager.MessageRegister(gameObject, MessageNamesExtender.ConvertToString(Obvobex.AGUI.Message.Name.Show_BeforeDefeat), OnBeforeDefeat);
            UIMessages.Ship.OnShipFireRegister(this, OnShipFire, false);

            if (onStartRandomAnim != null && onStartRandomAnim.Length > 1)
            {
                _animations = gameObject.GetComponentsInChildren<Animation>();
                _animations[0].CrossFade(onStartRandomAnim[UnityEngine.Random.Range(0, onStartRandomAnim.Length)].name);
            }
            // default single animation
            else
            {
                _animations = gameObject.GetComponentsInChildren<Animation>();
                _animations[0][_animations[0].clip.name].time = UnityEngine.Random.Range(0,10);
                _animations[0].Play();
            }
        }

        // fix set physic material to collider when it's not setl
        if (collider && !collider.sharedMaterial && objectType.material)
            collider.sharedMaterial = objectType.material;

        if (objectType.material && objectType.material.name == "Iron")
        {
            gameScore.score = 0;
            Message.Manager.MessageRegister(this, MessageNamesExtender.ConvertToString(Obvobex.AGUI.Message.Name.Click_BonusShoot_Craken), () => StartCoroutine("Cracken"));
        }

        if (destroyByCraken)
            Message.Manager.MessageRegister(this, MessageNamesExtender.ConvertToString(Obvobex.AGUI.Message.Name.Click_BonusShoot_Craken), () => StartCoroutine("Cracken"));

        _lifeOnAwake = Life;

        StartCoroutine("CheckForSleeping");


        if (onDeath.onDeathFx != null)
            onDeath.onDeathFx.gameObject.SetActive(false);

        if (onHit.Fx)
            onHit.Fx.gameObject.SetActive(false);
        DelegateCollision();
    }

    private IEnumerator Cracken()
    {
        yield return new WaitForSeconds(3);
        if (rigidbody != null)
        {
            rigidbody.isKinematic = false;
        }
        else
        {

            _rigidbody = gameObject.AddComponent<Rigidbody>();
            Life = 10;
        }
        
    }


    private void OnBeforeDefeat()
    {

        if (Mathf.Abs(CheckAngle()) > 10)
        {
            if (_rigidbody)
                _rigidbody.isKinematic = true;
            _transform.rotation = Quaternion.identity;
        }

        StartCoroutine("OnBeforeDefeatWaiter");
        
    }

    private IEnumerator OnBeforeDefeatWaiter()
    {
        //часть предупреждения о том что пират вот вот упадёт.
        yield return new WaitForSeconds(UnityEngine.Random.Range(4.5f, 6f));
        SetMaterial(_originalMaterial);
    }

   private void OnPlaySoundTargetFall()
   {
       if(onDeath.soundFall)
       {
           var sound = Instantiate(onDeath.soundFall, _transform.position, _transform.rotation) as GameObject ;
           if (sound != null)
           {
               sound.GetComponent<CheckSounds_State>().DestroyAfterPlayingSound();
           }
       }

   }
   private void OnPlaySoundTargetAfterFall()
   {
       if (onDeath.soundAfterFall)
       {
           var sound = Instantiate(onDeath.soundAfterFall, _transform.position, _transform.rotation) as GameObject ;
           if (sound != null)
           {
               sound.GetComponent<CheckSounds_State>().DestroyAfterPlayingSound(); 
           }
       }
   }

   /// <summary>
   /// Checking pirate velocity to determine should be played "Упал, но жив"
   /// </summary>
   private IEnumerator CheckPersonageDropping()
   {
       checkingDeathDrop = true;
       var rb = _rigidbody;
       yield return new WaitForFixedUpdate();

       while(!playingDeathSound)
       {

           var vel = Vector3.Dot(rb.velocity, Vector3.down);
           if (vel >= onDeath.dropSpeedForCry && !playingDropSound && !playingDeathSound)
           {
               playingDropSound = true;
               OnPlaySoundTargetFall();
           }
           else if (playingDropSound && !playingDeathSound && vel <= 0)
           {
               playingDropSound = false;
           }     
           yield return new WaitForFixedUpdate();
       }

       checkingDeathDrop = false;
   }



   // sleeping object
   private void PlaySoundWithCheckSleeping()
   {
       if (personage && !checkingDeathDrop)
       {
           StartCoroutine("CheckPersonageDropping");
       }
   }



   // hited object
   private void PlaySoundWithCheckCollisions()
   {
       if (!personage)
           return;
       if (!checkingDeathDrop)
       {
           StartCoroutine("CheckPersonageDropping");
       }

           if (playingDropSound && !playingDeathSound)
           {
               OnPlaySoundTargetAfterFall();
               playingDeathSound = true;
           }
   }

   

    /// <summary>
    /// Checker rigidbody. If body is sleeping body removing from observing controller
    /// else adding body to observing controller.
    /// When personage has wake up it's play sound cry for death.
    /// </summary>
    /// <returns></returns>
    private IEnumerator CheckForSleeping()
    {
        bool isRegistered = false;
        var rb = _rigidbody;
        while (true)
        {
            yield return new WaitForSeconds(UnityEngine.Random.Range(0.7f, 1f));

            

            if (rb)
            {
                //sleeping
                if (isRegistered && rb.IsSleeping())
                {
                    isRegistered = false;
                    UIMessages.GameState.ActiveBodyRemove(rb);
                    //unregister rb
                }
                //waking up
                else if (!rb.IsSleeping() && !rb.isKinematic)
                {
                    _transform.parent = null;
                    //register rb
                    isRegistered = true;

                    UIMessages.GameState.ActiveBodyAdd(rb);

                    if (onDeath.isCryOfDrop)
                        PlaySoundWithCheckSleeping();
                }
            }
        }
    }

    private void OnShipFire(float power)
    {
        //some checkers.
        if (!gameObject.activeInHierarchy || UIMessages.GUI.GUIWindowsOpen || _animations == null || CheckAngle() >= 45)
            return;

        for (int i = 0, len = _animations.Length; i < len; i++)
        {
            var anim = _animations[i];
            if (!anim) 
                continue;

            AnimationClip animationClip = anim.GetClip(_indianTargetAnimation);

            if (animationClip == null) 
                continue;

            if(!anim.IsPlaying(_indianTargetAnimation))
            {
                anim.CrossFade(_indianTargetAnimation);
                StartCoroutine("RestartIdle", animationClip.length);
            }

        }

    }

    private const string _indianTargetAnimation = "indian_win_1_340-400";
    private IEnumerator RestartIdle(float time)
    {
        if (onStartRandomAnim == null || onStartRandomAnim.Length < 2 || CheckAngle() > 45)
            yield break;

        yield return new WaitForSeconds(time);
        _animations[0].CrossFade(onStartRandomAnim[UnityEngine.Random.Range(0, onStartRandomAnim.Length)].name);
    }

    private IEnumerator PlayOnTarget()
    {
        _playOnTargetInProgress = true;
        var targetSounds = SceneResourseNm.OnTargetSounds;
        var sound = Instantiate(targetSounds[UnityEngine.Random.Range(0, targetSounds.Count)], _transform.position, _transform.rotation) as GameObject;

        if (sound != null)
            sound.GetComponent<CheckSounds_State>().DestroyAfterPlayingSound();

        yield return new WaitForSeconds(sound.audio.clip.length + UnityEngine.Random.Range(1f, 3f));
        _playOnTargetInProgress = false;
    }

    private float CheckAngle()
    {
        return Vector3.Angle(_transform.up, Vector3.up);
    }
    private void ISeeYou()
    {
        if (FSMCore.GetStateCondition(FSMStates.AIM_ON) && CheckAngle() < 45)
        {
            OnShipFire(0);

            if (_levelClosed || !UIMessages.AudioSetting.sound)
                return; 
            if (!_playOnTargetInProgress)
                StartCoroutine("PlayOnTarget");
        }
    }

    /// <summary>
    /// Activates onHit side effects from another SAME object Animation Event.
    /// If it on hit activates already executed.
    /// </summary>
    private IEnumerator ActivateToo()
    {
        if (onHit.executed)
            yield break;

        onHit.executed = true;
        yield return null;
        onHit.Activate();
    }

    private int maxActivDeathFx = int.MinValue;

    private static List<GameObject> deathFxList = new List<GameObject>();

    private int MaxActivDeathFx 
    {
        get
        {
            if (maxActivDeathFx == int.MinValue)
                maxActivDeathFx = GameLevelsManager.GetSceneController().maxActiveDeathFx;
            return maxActivDeathFx;
        }
    }


    /// <summary>
    /// Plays effect of death when this gameObject is destroyed.
    /// </summary>

    private void OnDestroy()
    {
        if (!Application.isPlaying)
            return;
        Message.Manager.OnCLearListenersUnregister(Clear);
        if (FSMCore.GetStateCondition(FSM2VisualStudio.LOADING.LoadingScene))
            return;
        StopAllCoroutines();
        if (_rigidbody)
            UIMessages.GameState.ActiveBodyRemove(_rigidbody);

        if (personage)
        {

            UIMessages.Ship.OnShipFireRegister(this, OnShipFire, true);
            UIMessages.Ship.OnShipFireCall(0);
        }

        if (onDeath.onDeathFx && !onDeath.isActivated && CheckDeathFxCount())
        {
           

            deathFxList.Add(onDeath.onDeathFx.gameObject);

            onDeath.isActivated = true;
            onDeath.onDeathFx.gameObject.SetActive(true);

            Transform[] children = onDeath.onDeathFx.gameObject.GetComponentsInChildren<Transform>(true);

            foreach (var child in children)
            {
                if (child == null)
                    continue;
                if (child != onDeath.onDeathFx.transform)
                    child.gameObject.SetActive(true);
            }
            onDeath.onDeathFx.transform.parent = null;
            onDeath.onDeathFx.Play(onDeath.activateWithChildren);
            Destroy(onDeath.onDeathFx.gameObject, onDeath.onDeathFx.duration);
            onDeath.onDeathFx.loop = false;
        }


       
    }


    private bool CheckDeathFxCount()
    {
        if (personage)
            return true;

        return deathFxList.FindAll(c => c != null).Count < MaxActivDeathFx;
    }

    private void Destroy()
    {
        
        if (!Application.isPlaying || _levelClosed || _deathHandled)
            return;
        _deathHandled = true;
        Message.Manager.MessageUnRegister(gameObject, MessageNamesExtender.ConvertToString(Obvobex.AGUI.Message.Name.Show_BeforeDefeat), OnBeforeDefeat);
        Destroy(gameObject, destroyAfterSeconds);
        Message.Manager.MessageCall<CoinInfo>(this, CoinsCommand.RewardCoins.ToString(), new CoinInfo { count = coinsReward });

        if (sendMessageOnWhenDied)
            Message.Manager.MessageCall(this, MessageNamesExtender.ConvertToString(deathMessage));

        onHit.Activate();
        if (objectType.isBonus && ScoreManagerNm.Instance)
        {
            ScoreManagerNm.Instance.bonusCountEnd--;
        }

        if (!personage)
        {
            if (UIMessages.GameState.GameDone || UIMessages.GUI.GUIWindowsOpen)
                return;
        }
        PlayDeathSoundFx();

        PlaySoundsRandom(onDeath.variableDeathSounds);

        if (personage)
        {
            OnPlaySoulSound();
        }

        if (checkingDeathDrop)
        {
            StopCoroutine("CheckPersonageDropping");
        }


    }

    /// <summary>
    /// Wakes up rigid body of this object.
    /// </summary>
    public void WakeUpRigidbody()
    {
        var rb = _rigidbody;
        if (rb)
        {
            rb.isKinematic = false;
            rb.useGravity = true;
            rb.WakeUp();
        }
    }
    public struct CachedCollision
    {
        public Rigidbody rigidbody;
        public CannonBall cannonBall;
        public FireBallController fireBallController;
        public FiredObject otherFire;
        public CachedCollision(Collision col, bool getFireBallController)
        {
            fireBallController = null;
            otherFire = null;
            rigidbody = col.rigidbody;
            if (rigidbody)
                cannonBall = rigidbody.GetComponent<CannonBall>();
            else
                cannonBall = null;
            if (getFireBallController)
            {
                fireBallController = col.gameObject.GetComponentInChildren<FireBallController>();
                if (fireBallController == null)
                {
                    otherFire = col.gameObject.GetComponentInChildren<FiredObject>();
                }
            }
        }
    }


    private bool _disableCollisionByCrackeninIPhone4;

    /// <summary>
    /// On collision detected with death object. 
    /// Get impect force and impect body and minus this force from life.
    /// Activate particle and sound effects.
    /// </summary>
    /// <param name="collision">Collision object.</param>
    private void OnCollisionEnter(Collision collision)
    {

        //Cracken iss run
        if (_disableCollisionByCrackeninIPhone4)
            return;

        CachedCollision cache;
        if (!_collisions.TryGetValue(collision.gameObject, out cache))
        {
            cache = new CachedCollision(collision, false);
            _collisions.Add(collision.gameObject, cache);
        }

        if (cache.rigidbody != null && cache.rigidbody.isKinematic)
            return;
        var force = collision.impactForceSum.magnitude;

        if (weakOrResistance != null && weakOrResistance.Length > 0 && cache.cannonBall)
        {
            for (int i = 0, len = weakOrResistance.Length; i < len; i++)
            {
                if (cache.cannonBall.type == weakOrResistance[i].cannonBallType)
                {
                    force -= force * (Mathf.Clamp(weakOrResistance[i].percent, float.MinValue, 100) * 0.01f);
                    break;
                }
            }
        }
        _lastForce = force;
        if (force < 0.1f && awakeLevel < 1)
        {
            return;
        }

        if (onHit.executed == false)
        {
            
            if (Time.time > _birthTime + 0.5f)//Проверка чтоб не ударял первый снаряд после выстрела
            {
                StartCoroutine("ActivateToo");

                if (onHit.Fx)
                {
                    onHit.Fx.gameObject.SetActive(true);
                    onHit.Fx.Play(onHit.activateWithChildren);
                }
            }
        }

        PlaySoundFx(force);
        Life -= force;

        if (personage == false)
        {
            if (force > _lifeOnAwake * 0.1f)
            {
                var percent = force / _lifeOnAwake;
                // Round score;
                percent = (Mathf.RoundToInt(percent * 100));
                percent = (Mathf.RoundToInt(percent * 0.1f)) * 10;
                percent = Mathf.Clamp(percent, 0, 100);

                if (gameScore.score > 0)
                {
                    ScoreType score = (personage == false) ? ScoreType.isObject : ScoreType.isPersonage;
                    if (objectType != null)
                    {
                        
                        if (objectType.material != null && objectType.material.name.ToLower().Contains("bonus"))
                        {
                            score = ScoreType.isBonus;
                        }
                        else
                        {
                            if (collider != null && collider.material.name.ToLower().Contains("bonus"))
                            {
                                score = ScoreType.isBonus;
                            }
                        }
                    }
                    if (gameScore.score > 0)
                    {
                        var gScore = Mathf.RoundToInt(gameScore.score10percent * (percent * 0.1f));

                        UIMessages.GUI.GameScore(_transform.position,
                        gScore, (int) score);
                        ReawardForDamageObject(score, gScore, Life <= 0);
                    }
                    gameScore.score -= Mathf.RoundToInt(gameScore.score10percent * (percent * 0.1f));
                }
            }
        }

        if (_rigidbody)
        {
            if (_rigidbody.isKinematic && Life < awakeLevel * _lifeOnAwake)
            {
                _rigidbody.isKinematic = false;
            }

            if (onDeath.isCryOfDrop)
                PlaySoundWithCheckCollisions();
        }


        if (!_hited && stopAllAnimationsWhenHit)
        {
            _hited = true;

            if (_animations != null)
            {
                foreach (Animation anim in _animations)
                {
                    if (anim.clip != null && anim.clip.wrapMode == WrapMode.Loop)
                    {
                        StartCoroutine("StopAnimationDelayed", anim);
                    }
                }
            }
        }

        CheckLife();


    }

    /// <summary>
    /// Stops animation after it finishes clip normaly
    /// </summary>
    IEnumerator StopAnimationDelayed(Animation anim)
    {
        float waitFor = anim.clip.length - Mathf.Repeat(anim[anim.clip.name].time, anim.clip.length);
        Debug.Log("Waiting for : " + waitFor);
        yield return new WaitForSeconds(waitFor);
        anim.Stop();
    }

    /// <summary>
    /// Send message to Camera/ScoreController about damaged object.
    /// This message normaly activates score controller and camera
    /// wich moves to damaged object and focus on it.
    /// </summary>
    /// <param name="typeObject">Info type of object.</param>
    /// <param name="score">Increase of object - score you will get.</param>
    /// <param name="died">Has died.</param>
    private void ReawardForDamageObject(ScoreType typeObject, int score, bool died)
    {
        if (gameObject.tag == "Treasure")
            typeObject = ScoreType.isTreasure;

        if (gameObject.tag == "Bonus")
            typeObject = ScoreType.isBonus;

        if (objectType.material == null)
            return;


        var damageInfo = new ObjectDamageInfo
            {
                died = died,
                score = score,
                typeObject = typeObject
            };

        Message.Manager.MessageCall<ObjectDamageInfo>(this, DamageObserverCmd.OnObjectDamage.ToString(), damageInfo);
    }

    private void PlaySoundFx(float hitEnergy)
    {

        if (_levelClosed || !UIMessages.AudioSetting.sound ||
             objectType == null || !objectType.material || Time.realtimeSinceStartup < 1 /*uncorrect start sound when loading scene*/)
            return;

        if (!_canPlayFxSound)
            return;


        if (UIMessages.AudioSetting.GetActiveSoundsCount() >= _sceneController.maxActiveSounds)
            return;
        if (hitEnergy < _sceneController.minHitSoundEnergy)
            return;
        var go = _sceneController.GetSoundByMaterialName(objectType.material);



        if (go != null)
        {
            StartCoroutine("IsFxPlay", go.audio.clip.length); 


            var go1 =(GameObject)Instantiate(go);
            go1.AddComponent<SoundInstance>();
            go1.transform.position = transform.position;
            go1.audio.Play();
            go1.audio.pitch = UnityEngine.Random.Range(0.8f, 1.2f);
            Destroy(go1, go.audio.clip.length);
        }
    
  
    }


    private void PlayDeathSoundFx()
    {

        if (_levelClosed || onDeath == null ||onDeath.deathSound == null)
            return;
        if (!UIMessages.AudioSetting.sound ||
            objectType == null  || UIMessages.GUI.GUIWindowsOpen || Time.realtimeSinceStartup < 1 /*uncorrect start sound when loading scene*/)
            return;

        if (!_sceneController.extraSounds.Contains(onDeath.deathSound) && UIMessages.AudioSetting.GetActiveSoundsCount() >= _sceneController.maxActiveSounds)
            return;

        var go = (GameObject)Instantiate(onDeath.deathSound);

       


        go.AddComponent<SoundInstance>();
        go.transform.position = transform.position;
        go.audio.Play();
        go.audio.pitch = UnityEngine.Random.Range(0.8f, 1.2f);
        Destroy(go, onDeath.deathSound.audio.clip  != null ? onDeath.deathSound.audio.clip.length : 3);
  
    }

    private void PlaySoundsRandom(List<GameObject> soundList)
    {
        if (_levelClosed)
            return;

        if (soundList.Count < 1)
            return;

        var go = soundList[UnityEngine.Random.Range(0, soundList.Count)];

        if (_levelClosed || onDeath == null || go == null )
            return;

        if (!UIMessages.AudioSetting.sound ||
            objectType == null || UIMessages.GUI.GUIWindowsOpen || Time.realtimeSinceStartup < 1 /*uncorrect start sound when loading scene*/)
            return;

        if (!_sceneController.extraSounds.Contains(go) && UIMessages.AudioSetting.GetActiveSoundsCount() >= _sceneController.maxActiveSounds)
            return;


        var go1 = (GameObject)Instantiate(go);
        go1.AddComponent<SoundInstance>();
        go1.transform.position = transform.position;
        go1.audio.Play();
        go1.audio.pitch = UnityEngine.Random.Range(0.8f, 1.2f);
        Destroy(go1,go1.audio.clip.length);
        
    }

    private void OnPlaySoulSound()
    {
        if (_levelClosed || onDeath == null || onDeath.onDeathSoulSounds.Count == 0)
            return;
          
        var count = onDeath.onDeathSoulSounds.Count;
            var soundObj = onDeath.onDeathSoulSounds[UnityEngine.Random.Range(0, count)];

                if (_sceneController.extraSounds.Contains(soundObj) == false &&
                    UIMessages.AudioSetting.GetActiveSoundsCount() >= _sceneController.maxActiveSounds)
                    return;

                var go = (GameObject)Instantiate(soundObj);
                go.GetComponent<CheckSounds_State>().DestroyAfterPlayingSound();
               go.hideFlags = HideFlags.DontSave;
                Destroy(go,go.audio.clip.length);
    }

   

    private IEnumerator IsFxPlay(float soundTime)
    { 
        _canPlayFxSound = false;
        yield return new WaitForSeconds(soundTime);
        _canPlayFxSound = true;
    }


    public bool sendMessageOnWhenDied = false;
    public Message.Name deathMessage;

    public bool destroyByCraken;

    /// <summary>
    /// Check life from material.
    /// </summary>
    public void CheckLife()
    {

        if (objectType.material != null)
        {
            if (!firedObject || !firedObject.isOnFire)
                UpdateLive();
        }
        if (Life <= 0)
        {
            if (gameScore.score > 0 && !gameScore.sent)
            {
                gameScore.sent = true;
                ScoreType type = (personage == false) ? ScoreType.isObject : ScoreType.isPersonage;
                if (objectType != null)
                {
                    if (objectType.material != null && objectType.material.name.Contains("Bonus"))
                    {
                        type = ScoreType.isBonus;
                    }
                    else
                    {
                        if (collider != null && collider.material.name.Contains("Bonus"))
                        {
                            type = ScoreType.isBonus;
                        }
                    }
                }
                if (gameScore.score > 0)
                {
                    UIMessages.GUI.GameScore(transform.position,
                        gameScore.score, (int) type);
                    ReawardForDamageObject(type, gameScore.score, true);
                }
                PlaySoundFx(float.MaxValue);

            }
            Destroy();
        }
    }

    private void UpdateLive()
    {
        float percent = Life / _lifeOnAwake;
        if (percent > (personage ? 0.85f : 0.75f))
        {
            return;
        }

        if (percent >= 0.5F)
        {
            if (distructionFx.corruptedMaterial != null)
                SetMaterial(distructionFx.corruptedMaterial);
            return;
        }

        if (percent >= 0.25F)
        {
            if (distructionFx.corruptedMaterial1 != null)
                SetMaterial(distructionFx.corruptedMaterial1);
            return;
        }

        if (percent > 0)
        {
            if (distructionFx.corruptedMaterial2 != null)
            {
                SetMaterial(distructionFx.corruptedMaterial2);
            }
        }
    }

    private void SetMaterial(Material material)
    {
        if (_lastDistructionMaterial == material)
            return;
        _lastDistructionMaterial = material;
        if (!distructionFx.applyToMesh)
        {
            distructionFx.applyToMesh = GetComponent<MeshFilter>();
        }

        if (distructionFx.applyToMesh)
            distructionFx.applyToMesh.renderer.material = material;
        else
        {
            if (personage)
            {
                GetComponentInChildren<Renderer>().material = material;
            }
        }
    }

    /// <summary>
    /// Destroy all joints to object with parents if breakParentToo.
    /// </summary>
    public void BreakJoints(bool breakParentToo = false)
    {
        if (_jointsDestructed)
            return;

        _jointsDestructed = true;

        var components = breakParentToo ? this.transform.parent.GetComponentsInChildren<Joint>() : GetComponentsInChildren<Joint>();
        foreach (Joint joint in components)
            Destroy(joint);
    }

    /// <summary>
    /// Object type for death object and corrupted material.
    /// </summary>
    public ObjectType objectType;
    /// <summary>
    /// Time after wich this gameObject will be destroyed.
    /// </summary>
    public float destroyAfterSeconds = 0;

    /// <summary>
    /// Life on awake uses for reinit in personages.
    /// </summary>
    private float _lifeOnAwake = 0f;

    /// <summary>
    /// This object is a personage?
    /// If yes it activates several features.
    /// </summary>
    public bool personage = false;

    /// <summary>
    /// Start animation after pirate is spawned
    /// </summary>
    public AnimationClip[] onStartRandomAnim;

    /// <summary>
    /// Stop animation on hit only 1 time - when it's start being hit
    /// </summary>
    public bool stopAllAnimationsWhenHit = false;

    /// <summary>
    /// Put object to sleep on awake.
    /// </summary>
    public bool sleapOnAwake = true;
    /// <summary>
    /// Awake object with this level.
    /// </summary>
    [HideInInspector]
    public float awakeLevel = 0.9f;

    /// <summary>
    /// On death fx.
    /// </summary>
    public DeathFx onDeath;
    /// <summary>
    /// On hit fx.
    /// </summary>
    public HitFx onHit;
    /// <summary>
    /// Score count for destroy and hit this object.
    /// </summary>
    public GameScore gameScore;

    /// <summary>
    /// This object play some distruction materials
    /// when it's not safe enough.
    /// </summary>
    public DistructionFx distructionFx;


    /// <summary>
    /// This object may be weak or resistance from cannon ball type.
    /// Weak/resitence values bets be 0 - 100 percent.
    /// By default all types of bullets aim to 100% for this object.
    /// </summary>
    public WeakOrResistant[] weakOrResistance;

    private bool _hited = false;

    private Animation[] _animations = null;

    /// <summary>
    /// CannonBallsSceneController cache.
    /// </summary>
    private static CannonBallsSceneController _sceneController;

    private bool _levelClosed;

    private FiredObject firedObject;



    private Dictionary<GameObject, CachedCollision> _collisions =
    new Dictionary<GameObject, CachedCollision>();


    /// <summary>
    /// Collider of child who send collision call in death object.
    /// </summary>
    public Collider childrenCollision;

    /// <summary>
    /// Coins reward
    /// </summary>
    public int coinsReward;

    private bool _canPlayFxSound = true;

    /// <summary>
    /// Legacy birth time.
    /// </summary>
    private float _birthTime;

    private Material _originalMaterial;

    private bool checkingDeathDrop;
    private bool playingDropSound;
    private bool playingDeathSound;
    private bool _playOnTargetInProgress;

    private Transform _transform;
    private Rigidbody _rigidbody;

    private float _lastForce;
    private Material _lastDistructionMaterial;


    private bool _jointsDestructed;

    private bool _deathHandled;
}
