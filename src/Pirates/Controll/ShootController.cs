/*
 * Turns fire-button presses into shots and sight toggles, tracking whether the sight is up, which
 * regular ball type is selected and whether a bonus cannon is armed. It reacts to the UIMessages
 * and Manager messages registered in Awake. A regular shot consumes the head of SceneResourseNm's
 * LevelBalls list and announces the next ball type. The static Instanse gives other scripts, such
 * as the joystick handler, the single controller. ShootController adds nothing to
 * ShootControllerNm.
 */
using System.Collections;
using System.Collections.Generic;
using Obvobex.AGUI.FSM;
using Obvobex.AGUI.Message;
using Pirates.Tool;
using UnityEngine;
using Pirates.Controll;

namespace Pirates.Controll
{
    public class ShootControllerNm : MonoBehaviour
    {
        private bool sightMode;
        private int currentBall;
        private bool enabledBonusCannon;
        private int currentBonusCannonIndex;
        private static ShootControllerNm instanse;
        private float _lastShootTime;

        public static ShootControllerNm Instanse
        {
            get { return instanse; }
            set
            {
                // Keeps the first registered controller: a second one logs a warning and has its
                // component destroyed, so Instanse keeps pointing at the first.
                if (instanse != null && instanse != value)
                {
                    Debug.LogWarning("repeat script on:" + instanse.gameObject);
                    Destroy(value);
                }
                else
                {
                    instanse = value;
                }
            }
        }

        private void OnSetBonusBall(int index)
        {
            if (enabledBonusCannon)
            {
                return;
            }
            enabledBonusCannon = true;
            currentBonusCannonIndex = index;
        }

        private void OnChangeSightMode(bool value)
        {
            sightMode = value;
        }

        public int CurrentBallIndex
        {
            get { return currentBall; }
        }

        private void Awake()
        {
            Instanse = this;

            UIMessages.GUI.OnSetCannonBallReg(this, OnChangeBall, false);
            UIMessages.Sight.SightShootReg(this, OnShootEvent, false);
            UIMessages.Sight.SightChangeStateReg(this, OnChangeSightMode, false);

            // The three bonus click messages arm the cannon with index 0, 1 or 2, and each
            // matching Done message disarms it.
            Manager.MessageRegister(this, Name.Click_FireButton.ConvertToString(), OnClick1);
            Manager.MessageRegister(this, Name.Click_BonusShoot_Craken.ConvertToString(), SetBonusShootStateEnable1);
            Manager.MessageRegister(this, Name.Click_BonusShoot_CrakenDone.ConvertToString(), SetBonusShootStateDisable);
            Manager.MessageRegister(this, Name.Click_BonusShoot_Triple.ConvertToString(), SetBonusShootStateEnable2);
            Manager.MessageRegister(this, Name.Click_BonusShoot_TripleDone.ConvertToString(), SetBonusShootStateDisable);
            Manager.MessageRegister(this, Name.Click_BonusShoot_Turell.ConvertToString(), SetBonusShootStateEnable3);
            Manager.MessageRegister(this, Name.Click_BonusShoot_turellDone.ConvertToString(), SetBonusShootStateDisable);
        }

        private void SetBonusShootStateEnable1()
        {
            enabledBonusCannon = true;
            currentBonusCannonIndex = 0;
        }

        private void SetBonusShootStateEnable2()
        {
            enabledBonusCannon = true;
            currentBonusCannonIndex = 1;
        }

        private void SetBonusShootStateEnable3()
        {
            enabledBonusCannon = true;
            currentBonusCannonIndex = 2;
        }

        private void SetBonusShootStateDisable()
        {
            enabledBonusCannon = false;
        }

        private IEnumerator Start()
        {
            // Starts with the sight down, then after one frame announces the type of the first
            // LevelBalls entry, which must exist at this point.
            UIMessages.Sight.SightChangeStateCall(false);
            yield return null;
            UIMessages.GUI.OnSetCannonBallCall((int)SceneResourseNm.Instanse.LevelBalls[0].ballType);
        }

        private void OnClick1()
        {
            // An armed triple bonus (index 1) fires at once, skipping the cooldown, sight and
            // ball-count checks. It passes 1 as the ball index with the bonus flag set, then sets
            // the FSM triple-off state and disarms.
            if (currentBonusCannonIndex == 1 && enabledBonusCannon)
            {
                int tripleBallIndex = Instanse.CurrentBallIndex;
                if (enabledBonusCannon)
                {
                    tripleBallIndex = currentBonusCannonIndex;
                }
                UIMessages.Sight.SightShootCall(tripleBallIndex, AdvancedSightNm.Instanse.SightHitPoint, enabledBonusCannon);
                FSMCore.SetStateOn(FSMStates.BonusShoot_Tripple_OFF, this);
                enabledBonusCannon = false;
                return;
            }

            // A one-second real-time cooldown shared by shooting and sight toggling. With
            // _lastShootTime at 10.0, a press at 10.5 does nothing and a press at 11.2 goes
            // through.
            bool canShoot = Time.realtimeSinceStartup > _lastShootTime + 1f;

            // In sight mode, with at least one ball of the selected type left, the press fires the
            // selected ball, or the armed bonus index instead.
            if (sightMode && Instanse.CurrentBallCount > 0)
            {
                if (!canShoot)
                {
                    return;
                }
                int ballIndex = Instanse.CurrentBallIndex;
                if (enabledBonusCannon)
                {
                    ballIndex = currentBonusCannonIndex;
                }
                UIMessages.Sight.SightShootCall(ballIndex, AdvancedSightNm.Instanse.SightHitPoint, enabledBonusCannon);
            }

            // The same press then flips the sight: a shot also drops the sight, and outside sight
            // mode the press raises it. Only this step records the timestamp.
            if (canShoot)
            {
                UIMessages.Sight.SightChangeStateCall(!sightMode);
                _lastShootTime = Time.realtimeSinceStartup;
            }
        }

        public void OnClickOutside()
        {
            // Toggles the sight only for zero or one touches, so multi-touch input leaves it
            // unchanged.
            if (Input.touchCount <= 1)
            {
                UIMessages.Sight.SightChangeStateCall(!sightMode);
            }
        }

        private void OnChangeBall(int index)
        {
            // While a bonus cannon is armed, ball changes are ignored, so currentBall keeps the
            // last regular type.
            if (enabledBonusCannon)
            {
                return;
            }
            currentBall = index;
        }

        private void OnShootEvent(int bullet, Vector3 shootPoint, bool bonus)
        {
            // Only regular shots use up the queue: the head entry is removed and, if another
            // remains, its type is announced. Bonus shots leave LevelBalls untouched.
            if (!bonus && SceneResourseNm.Instanse.LevelBalls.Count > 0)
            {
                SceneResourseNm.Instanse.LevelBalls.RemoveAt(0);
                if (SceneResourseNm.Instanse.LevelBalls.Count > 0)
                {
                    UIMessages.GUI.OnSetCannonBallCall((int)SceneResourseNm.Instanse.LevelBalls[0].ballType);
                }
            }

            if (enabledBonusCannon)
            {
                UIMessages.Sight.OnChangeBonusBallsCall(false);
            }
        }

        private CannonBallsSceneController.Ball CurrentBall
        {
            get
            {
                // Finds the first LevelBalls entry whose type number equals currentBall. When none
                // matches, a fresh Ball with count 0 is returned, so CurrentBallCount reads 0
                // instead of failing.
                if (SceneResourseNm.Instanse.LevelBalls.Exists((c) => (int)c.ballType == currentBall))
                {
                    return SceneResourseNm.Instanse.LevelBalls.Find((c) => (int)c.ballType == currentBall);
                }

                CannonBallsSceneController.Ball emptyBall = new CannonBallsSceneController.Ball();
                emptyBall.count = 0;
                return emptyBall;
            }
        }

        public int CurrentBallCount
        {
            get { return CurrentBall.count; }
        }
    }
}

 public class ShootController : ShootControllerNm
{
   
}
