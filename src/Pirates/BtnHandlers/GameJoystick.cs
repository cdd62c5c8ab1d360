/*
 * Each frame, forwards the position from the sibling AccessJoystickScript to the sight through
 * UIMessages. On the double-tap message, it asks the shoot controller to toggle the sight, but
 * only while the AIM_ON state is set. GameJoystick adds nothing to GameJoystickNm.
 */
using Obvobex.AGUI.Message;
using Obvobex.AGUI.FSM;

using UnityEngine;
using Pirates.Controll;
using Pirates.BtnHandlers;

namespace Pirates.BtnHandlers
{
    public class GameJoystickNm : MonoBehaviour
    {
        private AccessJoystickScript joystick;
        public string doubleTapMessageName = "JoystickDoubleTap";

        private AccessJoystickScript Joystick
        {
            get
            {
                // Looked up on first use and then reused by every Update.
                if (joystick == null)
                {
                    joystick = GetComponent<AccessJoystickScript>();
                }
                return joystick;
            }
        }

        protected void Start()
        {
            Manager.MessageRegister(this, doubleTapMessageName, JDoubleTab);
        }

        protected void Update()
        {
            UIMessages.Sight.ChangeSightJoysticCall(this, Joystick.pos);
        }

        private void JDoubleTab()
        {
            if (FSMCore.GetStateCondition(FSMStates.AIM_ON))
            {
                ShootControllerNm.Instanse.OnClickOutside();
            }
        }
    }
}

 public class GameJoystick : GameJoystickNm
{

}
