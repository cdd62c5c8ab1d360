/*
 * Toggles the game's sound from a UI button. Start copies AudioSetting.sound into the state, sends
 * an off-visual message when sound starts disabled, and registers a click handler under the
 * configured name.
 */
using Obvobex.AGUI.FSM;
using Obvobex.AGUI.Message;
using static UIMessages;
using UnityEngine;

namespace  Pirates.BtnHandlers
{
    public  class SoundEffBtnNm : MonoBehaviour
    {
        public Obvobex.AGUI.Message.Name _name;

        bool state;

        /// <summary>
        /// Every assignment is pushed to AudioSetting.OnSoundOn, including the first one in Start.
        /// </summary>
        bool State{
            get{
                return state;
            }
            set {
                state = value;
                AudioSetting.OnSoundOn(state);
            }
        }

        private void Start()
        {
            if (!AudioSetting.sound) 
            {
               SetVisualState();
            }
		    State =  AudioSetting.sound;
            Manager.MessageRegister(this, _name.ConvertToString(), AOnClick);
          
        }


        private void SetVisualState()
        {
            Manager.MessageCall(this, Name.OnApplicationStart_SoundOff.ToString());
        }

        public void AOnClick()
        {
            State = !State;
        }
    }
}
