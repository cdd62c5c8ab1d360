/*
 * Keeps the music on/off toggle in step with the audio settings. Start reads the stored setting,
 * and each click flips State, whose setter pushes the value to UIMessages.AudioSetting,
 * SceneResourseNm and the FSM. MusicBtn adds nothing to MusicBtnNm.
 */
using System.Collections;
using System.Collections.Generic;
using Obvobex.AGUI.Message;
using Pirates.Tool;
using UnityEngine;
using Obvobex.AGUI;
using Obvobex.AGUI.FSM;
using Pirates.BtnHandlers;

namespace Pirates.BtnHandlers
{
    public class MusicBtnNm : MonoBehaviour
    {
        private bool state;
        private Name _name = Name.ClickMusic;

        private bool State
        {
            get { return state; }
            set
            {
                // Every assignment, including the first one from Start, broadcasts the value and
                // sets MUSIC_ON or MUSIC_OFF. The setter runs these side effects even when the
                // value is unchanged.
                state = value;
                UIMessages.AudioSetting.OnMusicOn(state);
                SceneResourseNm.Instanse.EnableMusik = state;

                if (value)
                {
                    FSMCore.SetStateOn(FSMStates.MUSIC_ON, this);
                }
                else
                {
                    FSMCore.SetStateOn(FSMStates.MUSIC_OFF, this);
                }
            }
        }

        private IEnumerator Start()
        {
            yield return null;

            // When music starts off, the off message is sent first so the button's look matches
            // before State is applied.
            if (!UIMessages.AudioSetting.music)
            {
                SetVisualState();
            }

            State = UIMessages.AudioSetting.music;
            Manager.MessageRegister(this, _name.ConvertToString(), AOnClick);
        }

        private void OnDestroy()
        {
            Manager.MessageUnRegister(this, _name.ConvertToString(), AOnClick);
        }

        private void SetVisualState()
        {
            Manager.MessageCall(this, Name.OnApplicationStart_MusicOff.ConvertToString());
        }

        public void AOnClick()
        {
            State = !State;
        }
    }
}

public class MusicBtn : MusicBtnNm
{
}
