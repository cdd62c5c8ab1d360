/*
 * Wraps the string-keyed message Manager in typed helpers grouped by area: ship, GUI, sight,
 * audio, game state and cannon ball. Each message pairs a private key with a register helper and a
 * call helper. The register helper adds the listener by default and removes it when its flag is
 * true; the call helper broadcasts the arguments. Audio settings are stored in PlayerPrefs. The
 * active sound and rigidbody registries empty themselves when the Manager clears its listeners.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;
using Obvobex.AGUI.Message;

public static class UIMessages
{
    public static class Ship
    {

        #region OnShipFire

        const string OnShipFire = "OnShipFire";

        /// <summary>
        /// The unregister flag chooses between adding and removing method for this key. Every
        /// register helper in this class follows the same pattern, so removal needs the flag set to
        /// true.
        /// </summary>
        public static void OnShipFireRegister(object objectToRegister, Manager.AllInOne<float> method, bool unregister = false)
        {
            if (!unregister)
                Manager.MessageRegister<float>(objectToRegister, OnShipFire, method);
            else
                Manager.MessageUnRegister<float>(objectToRegister, OnShipFire, method);
        }

        public static void OnShipFireCall(float power)
        {
            // A new object is passed as sender on each call, so listeners cannot identify the
            // caller by reference.
            Manager.MessageCall(new object(), OnShipFire, power);
        }
        #endregion



        #region OnGunShot

        const string _OnGunShot = "OnGunShot";

        public static void OnGunShotRegister(object objectToRegister, Manager.AllInOne method, bool unregister = false)
        {
            if (!unregister)
                Manager.MessageRegister(objectToRegister, _OnGunShot, method);
            else
                Manager.MessageUnRegister(objectToRegister, _OnGunShot, method);
        }

        /// <summary>
        /// Carries no arguments, so only handlers of the parameterless AllInOne form can receive
        /// it.
        /// </summary>
        public static void OnGunShot()
        { Manager.MessageCall(new object(), _OnGunShot); }
        #endregion
    }

    public static class GUI
    {

        #region OnFireButtonDown

        const string OnFireButtonDown = "OnFireButtonDown";

        /// <summary>
        /// Reads true only during the frame in which it was last set to true. The setter records
        /// Time.renderedFrameCount and the getter compares against it, so the flag expires without
        /// ever being set to false.
        /// </summary>
        public static bool GUIWindowsOpen
        {
            get
            {
                return GuiOpen.GetValue();
            }
            set
            {
                GuiOpen.SetValue(value);
            }
        }

        class GuiOpen
        {
            /// <summary>
            /// Because it starts at 0, the getter returns true during frame 0 even before any set.
            /// </summary>
            static int _lastFrame = 0;
            public static void SetValue(bool value)
            {
                // Setting false does nothing; the flag lapses once a later frame is rendered. For
                // example, after a set at frame 100 the getter returns true at 100 (100 >= 101
                // fails) and false at 101.
                if (value)
                    _lastFrame = Time.renderedFrameCount;
            }

            public static bool GetValue()
            {
                if (Time.renderedFrameCount >= (_lastFrame + 1))
                    return false;
                else
                    return true;
            }
        }

        public static void OnFireBtnDownRegestrier(object objToReg, Manager.AllInOne metod, bool unregister = false)
        {
            if (!unregister)
                Manager.MessageRegister(objToReg, OnFireButtonDown, metod);
            else
                Manager.MessageUnRegister(objToReg, OnFireButtonDown, metod);
        }

        public static void OnFireButtonCall()
        { Manager.MessageCall(new object(), OnFireButtonDown); }

        #endregion

        #region OnFrustrumIsVisible

        const string OnFrustrumIsVisible = "OnFrustrumIsVisible";

        public static void OnFrustrumIsVisibleRegestrier(object objToReg, Manager.AllInOne<Component, bool, GameObject> metod, bool unregister = false)
        {
            if (!unregister)
                Manager.MessageRegister<Component, bool, GameObject>(objToReg, OnFrustrumIsVisible, metod);
            else
                Manager.MessageUnRegister<Component, bool, GameObject>(objToReg, OnFrustrumIsVisible, metod);
        }

        public static void OnFrustrumIsVisibleCall(Component comp, bool state, GameObject sender)
        {
            // Unlike most calls here, the component serves both as sender and as first argument,
            // followed by the state and the GameObject.
            Manager.MessageCall<Component, bool, GameObject>(comp, OnFrustrumIsVisible, comp, state, sender);
        }

        #endregion

        #region SetFPS

        const string SetFPS = "SetFPS";

        public static void OnSetFpsReg(object listner, Manager.AllInOne<string> metod, bool unregister = false)
        {
            if (!unregister)
                Manager.MessageRegister<string>(listner, SetFPS, metod);
            else
                Manager.MessageUnRegister<string>(listner, SetFPS, metod);
        }

        public static void OnSetFpsCall(string fps)
        {
            // The frame rate travels as preformatted text, so listeners receive a string rather
            // than a number.
            Manager.MessageCall<string>(new object(), SetFPS, fps);
        }


        #endregion

        #region SetCannonBall

        /// <summary>
        /// The key string is "CannonBullet" rather than the constant's name, and both helpers in
        /// this region use it.
        /// </summary>
        const string SetCannonBall = "CannonBullet";
        public static void OnSetCannonBallReg(object listner, Manager.AllInOne<int> metod, bool unregister = false)
        {
            if (!unregister)
                Manager.MessageRegister<int>(listner, SetCannonBall, metod);
            else
                Manager.MessageUnRegister<int>(listner, SetCannonBall, metod);
        }

        public static void OnSetCannonBallCall(int index)
        {
            Manager.MessageCall<int>(new object(), SetCannonBall, index);
        }
        #endregion

        #region damageLabel
        const string damageLabel = "damageLabel";
        public static void DrawGameScoreLabelRegister(object listner, Manager.AllInOne<Vector3, int, int> metod, bool unregister = false)
        {
            if (!unregister)
                Manager.MessageRegister(listner, damageLabel, metod);
            else
                Manager.MessageUnRegister(listner, damageLabel, metod);
        }

        /// <summary>
        /// GameScore posts on the damageLabel key, so its three values reach handlers registered
        /// with DrawGameScoreLabelRegister in the same order.
        /// </summary>
        public static void GameScore(Vector3 viewportPoint, int score, int scoreType)
        {
            Manager.MessageCall(new object(), damageLabel, viewportPoint, score, scoreType);
        }
        #endregion

       #region fingersZoom
        const string _fingerZoomData = "Fingers Zoom";

        public static void TwoFingersZoomRegister(object listener, Manager.AllInOne<float> method, bool unregister = false)
        {
            if (!unregister)
                Manager.MessageRegister(listener, _fingerZoomData, method);
            else
                Manager.MessageUnRegister(listener, _fingerZoomData, method);
        }

        public static void SendTwoFingersZoomData(object sender, float data)
        {
            // Here the caller supplies the sender instead of a fresh object.
            Manager.MessageCall(sender, _fingerZoomData, data);
        }
        #endregion
    }

    public static class Sight
    {
        #region onChangeJoystic
        const string onChangeJoystic = "onChangeJoystic";
        public static void ChangeSightJoysticReg(object objToReg, Manager.AllInOne<Vector2> metod, bool unregister = false)
        {
            if (!unregister)
                Manager.MessageRegister(objToReg, onChangeJoystic, metod);
            else
                Manager.MessageUnRegister(objToReg, onChangeJoystic, metod);
        }

        public static void ChangeSightJoysticCall(object sender, Vector2 delta)
        {
            // The caller supplies the sender, and the delta is forwarded unchanged.
            Manager.MessageCall(sender, onChangeJoystic, delta);
        }
        #endregion

        #region onSightShoot
        const string onSightShoot = "onSightShoot";

        public static void SightShootReg(object objToReg, Manager.AllInOne<int, Vector3, bool> metod, bool unregister = false)
        {
            if (!unregister)
                Manager.MessageRegister(objToReg, onSightShoot, metod);
            else
                Manager.MessageUnRegister(objToReg, onSightShoot, metod);
        }

        public static void SightShootCall(int ballIndex, Vector3 sightPoint, bool bonus)
        {
            // Forwards the ball index, the aim point and the bonus flag to listeners in that
            // order.
            Manager.MessageCall(new object(), onSightShoot, ballIndex, sightPoint, bonus);
        }
        #endregion

        #region onSightOn
        const string onSightOn = "OnSightOn";
        public static void SightChangeStateReg(object objToReg, Manager.AllInOne<bool> metod, bool unregister = false)
        {
            if (!unregister)
                Manager.MessageRegister(objToReg, onSightOn, metod);
            else
                Manager.MessageUnRegister(objToReg, onSightOn, metod);
        }

        public static void SightChangeStateCall(bool on)
        {
            Manager.MessageCall(new object(), onSightOn, on);
        }
        #endregion

        const string _onChangeBonusBalls = "OnChangeBonusBalls";

        public static void OnChangeBonusBallsReg(object objToReg, Manager.AllInOne<bool> metod, bool unregister = false)
        {
            if (!unregister)
                Manager.MessageRegister(objToReg, _onChangeBonusBalls, metod);
            else
                Manager.MessageUnRegister(objToReg, _onChangeBonusBalls, metod);
        }

        public static void OnChangeBonusBallsCall(bool on)
        {
            // Broadcasts whether bonus balls are on, using the "OnChangeBonusBalls" key.
            Manager.MessageCall(new object(), _onChangeBonusBalls, on);
        }
    }

    public static class AudioSetting
    {

        #region music

        /// <summary>
        /// Holds registered sound components without duplicates. GetActiveSoundsCount reports its
        /// size, and it is emptied when the Manager clears listeners.
        /// </summary>
        static readonly List<Component> ActiveSounds = new List<Component>();

        const string musicMsg = "music";

        /// <summary>
        /// Stored under the "Musik On" PlayerPrefs key, defaulting to 1 (on) when unset. Every read
        /// goes to PlayerPrefs, and only code in this class, through OnMusicOn, can write it.
        /// </summary>
        public static bool music
        {
            private set
            {
                PlayerPrefs.SetInt("Musik On", value ? 1 : 0);
            }

            get
            {
                int state = PlayerPrefs.GetInt("Musik On", 1);
                return (state == 1);
            }
        }

        public static void OnMusicReg(object objToReg, Manager.AllInOne<bool> metod, bool unregister = false)
        {
            if (!unregister)
                Manager.MessageRegister<bool>(objToReg, musicMsg, metod);
            else
                Manager.MessageUnRegister<bool>(objToReg, musicMsg, metod);
        }

        public static void OnMusicOn(bool on)
        {
            // The value is saved before listeners are notified, so a handler that reads music
            // already sees the new state.
            music = on;
            Manager.MessageCall(new object(), musicMsg, on);
        }


        #endregion

        #region sound

        const string soundMsg = "sound";
        static bool _sound;
        static bool _soundChecked = false;

        /// <summary>
        /// Unlike music, this value is cached after its first read or write. Later changes to
        /// "Sound On" made outside this setter are not seen by the property.
        /// </summary>
        public static bool sound
        {
            private set
            {
                PlayerPrefs.SetInt("Sound On", value ? 1 : 0);
                _soundChecked = true;
                _sound = value;
            }

            get
            {
                if (_soundChecked)
                    return _sound;
                else
                {
                    // An unset key defaults to 1, so sound starts enabled.
                    int state = PlayerPrefs.GetInt("Sound On", 1);
                    _soundChecked = true;
                    _sound = (state == 1);
                    return _sound;
                }
            }
        }

        public static void OnSoundReg(object objToReg, Manager.AllInOne<bool> metod, bool unregister = false)
        {
            if (!unregister)
                Manager.MessageRegister<bool>(objToReg, soundMsg, metod);
            else
                Manager.MessageUnRegister<bool>(objToReg, soundMsg, metod);
        }


        public static void OnSoundOn(bool on)
        {
            // Saving first means a listener that reads sound during the broadcast gets the new
            // value.
            sound = on;
            Manager.MessageCall(new object(), soundMsg, on);
        }

        public static void UnRegisterSoundInstance(Component soundInstance)
        {
            if (ActiveSounds.Contains(soundInstance))
                ActiveSounds.Remove(soundInstance);
        }

        static bool _registeredForManager;

        public static void RegisterSoundInstance(Component soundInstance)
        {
            // The first registration after each reset hooks a handler into the Manager's listener
            // clearing. That handler clears the flag and empties ActiveSounds, so the next
            // registration hooks it again.
            if (!_registeredForManager)
            {
                _registeredForManager = true;
                Manager.OnClearListenersRegister(new Manager.AllInOne(() => { _registeredForManager = false; ActiveSounds.Clear(); }));
            }

            // Duplicates are ignored, so a component is counted once however often it registers.
            if (!ActiveSounds.Contains(soundInstance))
                ActiveSounds.Add(soundInstance);
        }

        public static int GetActiveSoundsCount()
        {
            return ActiveSounds.Count;
        }
        #endregion
    }


    public static class GameState
    {
        static bool _registeredForManager;

        /// <summary>
        /// Holds rigidbodies reported as active, without duplicates. It is cleared together with
        /// GameDone when the Manager clears listeners.
        /// </summary>
        static List<Rigidbody> _activeObjects = new List<Rigidbody>();

        /// <summary>
        /// GameDone is reset to false only by the clear handler hooked in ActiveBodyAdd. If no new
        /// body was added since the last reset, a listener clear leaves it unchanged.
        /// </summary>
        public static bool GameDone;

        #region showScore

        const string showScore = "showScore";

        public static void ShowScoreReg(object objToReg, Manager.AllInOne<int, bool> metod, bool unregister = false)
        {
            if (!unregister)
                Manager.MessageRegister<int, bool>(objToReg, showScore, metod);
            else
                Manager.MessageUnRegister<int, bool>(objToReg, showScore, metod);
        }

        /// <summary>
        /// isPlayerWin defaults to false, so a call with only a score reports no win.
        /// </summary>
        public static void ShowScoreCall(int scoreCount, bool isPlayerWin = false)
        {
            Manager.MessageCall(new object(), showScore, scoreCount, isPlayerWin);
        }
        #endregion


        public static void ActiveBodyAdd(Rigidbody body)
        {
            // A duplicate returns before the hook below, so only adding a new body can arm the
            // reset.
            if (_activeObjects.Contains(body))
                return;
            _activeObjects.Add(body);

            // The reset handler clears the list, sets GameDone to false and clears this flag, so
            // the next new body hooks it again.
            if (!_registeredForManager)
            {
                _registeredForManager = true;
                Manager.OnClearListenersRegister(new Manager.AllInOne(() => { _registeredForManager = false; _activeObjects.Clear(); GameDone = false; }));
            }
        }

        public static void ActiveBodyRemove(Rigidbody body)
        {
            // Removing a body that is not present does nothing.
            if (_activeObjects.Contains(body))
                _activeObjects.Remove(body);
        }

        public static int ActiveBodysCount()
        {
            return _activeObjects.Count;
        }

        /// <summary>
        /// Returns the live internal list rather than a copy, so changes made by the caller also
        /// change what ActiveBodysCount reports.
        /// </summary>
        public static List<Rigidbody> ActiveBodysGetList()
        {
            return _activeObjects;
        }
    }

    /// <summary>
    /// Holds the fire-area message. It is a separate static class from the CannonBall MonoBehaviour
    /// despite sharing its name.
    /// </summary>
    public static class CannonBall
    {
        #region InFire

        const string InFire = "In Fire";

        public static void InFireRegister(object objectToRegister, Manager.AllInOne<Vector3, float, float, GameObject> method, bool unregister = false)
        {
            if (!unregister)
                Manager.MessageRegister<Vector3, float, float, GameObject>(objectToRegister, InFire, method);
            else
                Manager.MessageUnRegister<Vector3, float, float, GameObject>(objectToRegister, InFire, method);
        }

        public static void InFireCall(Vector3 position, float fireRadius, float firePower, GameObject firePrefab)
        {
            // Passes the position, radius, power and prefab to listeners unchanged and in this
            // order.
            Manager.MessageCall(new object(), InFire, position, fireRadius, firePower, firePrefab);
        }

        #endregion
    }
}
