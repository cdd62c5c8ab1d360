/*
 * Node blocks that link the graph to the game's UI message channels. Receiving blocks subscribe a
 * callback when their component is enabled. They remove it in OnDestroy by calling the same
 * registration method with true as the last argument. Each callback copies its payload into output
 * variables and then fires the block's outputs. Sending blocks work the other way: their entry
 * trigger reads input variables and posts a message through Manager or UIMessages before firing.
 * Blocks that return true from GetUseCustomTriggers also call AddCustomTrigger in
 * OnInitializeDefaultData, so both halves of that pairing must change together.
 */
using UnityEngine;
using Obvobex.Vizio.Runtime;
using Obvobex.AGUI.FSM;
using Obvobex.AGUI.Core;
using Obvobex.AGUI.Action;
using Obvobex.Vizio.Runtime.Core;
using Obvobex.Vizio.Runtime.Blocks;
using Obvobex.AGUI.Message;

namespace Obvobex.Vizio.Runtime.Blocks
{
    /// <summary>
    /// Marked obsolete; passes on the shot power received from the ship-fire channel.
    /// </summary>
    [System.ObsoleteAttribute]
    [VisualLogicBlock("On Ship Fire", Category = "UII/Messages", ParentName = "Receive")]
    public class UIIMessageOnShipFire : LogicBlock
    {
        [Parameter(VariableType.OutControl, typeof(float), Name = "Shot power")]
        public Variable Power;

        [MonoBehaviourEvent(MonoBehaviourEventType.OnEnable)]
        public void Register(params object[] parametres)
        {
            // The trailing true in OnDestroy removes this same callback, so the method reference
            // passed here must stay the same one.
            UIMessages.Ship.OnShipFireRegister(this, OnShipShot);
        }

        public override void OnDestroy()
        {
            UIMessages.Ship.OnShipFireRegister(this, OnShipShot, true);
        }
        private void OnShipShot(float power)
        {
            // The output is set before the triggers fire, so blocks run by those triggers read
            // this shot's power.
            Power.Value = power;

            ActivateTrigger();
            ActivateCustomTriggers();
        }
        public override bool GetUseCustomTriggers()
        {
            return true;
        }
        public override void OnInitializeDefaultData()
        {
            
            // Received is output 0; the custom trigger added beside it is the one fired by
            // ActivateCustomTriggers in the callback.
            RegisterOutputTrigger("Received");
            AddCustomTrigger();
        }
    }


    /// <summary>
    /// Reports each shot made through the sight: which cannon ball, where it aims and whether it
    /// came from bonus cannons.
    /// </summary>
    [VisualLogicBlock("On Ship Sight Fire", Category = "UII/Messages", ParentName = "Receive")]
    public class UIIMessageOnShipSightShootCall : LogicBlock
    {
        [Parameter(VariableType.OutControl, typeof(int), Name = "Cannon Ball index")]
        public Variable index;
        [Parameter(VariableType.OutControl, typeof(Vector3), Name = "Target point")]
        public Variable point;
        [Parameter(VariableType.OutControl, typeof(bool), Name = "Bonus Cannons")]
        public Variable bonus;
        [MonoBehaviourEvent(MonoBehaviourEventType.OnEnable)]
        public void Register(params object[] parametres)
        {
            UIMessages.Sight.SightShootReg(this, OnShipShot );
        }

        public override void OnDestroy()
        {
            // Same callback reference as in Register; true as the last argument removes the
            // registration.
            UIMessages.Sight.SightShootReg(this, OnShipShot, true);
        }
        private void OnShipShot(int index, Vector3 point, bool bonus)
        {
            // The parameters shadow the fields, hence this.; all three outputs are filled before
            // any trigger fires.
            this.index.Value = index;
            this.point.Value = point;
            this.bonus.Value = bonus;

            ActivateTrigger();
            ActivateCustomTriggers();
        }
        public override bool GetUseCustomTriggers()
        {
            return true;
        }
        public override void OnInitializeDefaultData()
        {

            RegisterOutputTrigger("Received");
            AddCustomTrigger();
        }
    }

    /// <summary>
    /// Branches on the sight being switched: On fires output 0 and Off fires output 1, and the flag
    /// itself is also written to Sight On.
    /// </summary>
    [VisualLogicBlock("On Sight On", Category = "UII/Messages", ParentName = "Receive")]
    [VisualLogicBlockDescription("Когда включается прицел")]
    public class UIIMessageOnShipSightShoot : LogicBlock
    {
        [Parameter(VariableType.OutControl, typeof(bool), Name = "Sight On")]
        public Variable sightOn;
        [MonoBehaviourEvent(MonoBehaviourEventType.OnEnable)]
        public void Register(params object[] parametres)
        {
            UIMessages.Sight.SightChangeStateReg(this, OnSightOn);
        }

        public override void OnDestroy()
        {
            UIMessages.Sight.SightChangeStateReg(this, OnSightOn, true);
        }
        private void OnSightOn(bool enabled)
        {
            sightOn.Value = enabled;
            // The trigger indices follow the order of the RegisterOutputTrigger calls below, so
            // reordering those names changes which branch fires.
            if (enabled)
            {
                ActivateTrigger(0);
            }
            else
            {
                ActivateTrigger(1);
            }
        }
        public override void OnInitializeDefaultData()
        {
            RegisterOutputTrigger("On");
            RegisterOutputTrigger("Off");
        }
    }

    /// <summary>
    /// Fires Receive and the custom triggers whenever the bonus-ball state changes, whatever the
    /// new value is, and logs a debug line each time.
    /// </summary>
    [VisualLogicBlockDescription("Включение бонусных ядер")]
    [VisualLogicBlock("OnBonusBallsEnable", Category = "UII/Messages", ParentName = "Receive")]
    public class UIIMessagesOnSightBonusBallsEnable : LogicBlock
    {
        [Parameter(VariableType.OutControl, typeof(bool), Name = "Use Bonus Balls")]
        public Variable on;
        [MonoBehaviourEvent(MonoBehaviourEventType.OnEnable)]
        public void Register(params object[] parametres)
        {
            UIMessages.Sight.OnChangeBonusBallsReg(this,  OnChangeBallState);
        }

        public override void OnDestroy()
        {
            UIMessages.Sight.OnChangeBonusBallsReg(this,  OnChangeBallState, true);
        }

        public void OnChangeBallState(bool on)
        {
            Debug.Log("Use balls!");
            this.on.Value = on;
            ActivateTrigger();
            ActivateCustomTriggers();
        }

        public override void OnInitializeDefaultData()
        {
            RegisterOutputTrigger("Receive");
            AddCustomTrigger();
        }
        public override bool GetUseCustomTriggers()
        {
            return true;
        }
    }

    /// <summary>
    /// Fires when the score screen is shown; of the two payload values, only the win flag reaches
    /// an output.
    /// </summary>
    [VisualLogicBlockDescription("Когда включается таблица")]
    [VisualLogicBlock("On Show Score", Category = "UII/Messages", ParentName = "Receive")]
    public class UIIMessageOnScoreOn : LogicBlock
    {
        [Parameter(VariableType.OutControl, typeof(bool), Name = "Is Player Win")]
        public Variable isPlayerWin; 
        [MonoBehaviourEvent(MonoBehaviourEventType.OnEnable)]
        public void Register(params object[] parametres)
        {
            UIMessages.GameState.ShowScoreReg(this, ShowScoreCall);
        }

        public override void OnDestroy()
        {
            UIMessages.GameState.ShowScoreReg(this, ShowScoreCall, true);
        }
        private void ShowScoreCall(int scoreCount, bool isPlayerWin)
        {
            this.isPlayerWin.Value = isPlayerWin;

            ActivateTrigger();   
            ActivateCustomTriggers();
        }

        public override void OnInitializeDefaultData()
        {
            RegisterOutputTrigger("On");
            AddCustomTrigger();
        }
        public override bool GetUseCustomTriggers()
        {
            return true;
        }
    }
    /// <summary>
    /// Carries no data: each fire-button press only fires Received and the custom triggers.
    /// </summary>
    [VisualLogicBlock("On Fire button down", Category = "UII/Messages", ParentName = "Receive")]
    public class UIIMessageOnFireButtonDown : LogicBlock
    {
        [MonoBehaviourEvent(MonoBehaviourEventType.OnEnable)]
        public void Register(params object[] parametres)
        {
            UIMessages.GUI.OnFireBtnDownRegestrier(this , OnDown);
        }

        public override void OnDestroy()
        {
            UIMessages.GUI.OnFireBtnDownRegestrier(this, OnDown, true);
        }
        private void OnDown()
        {
            ActivateTrigger();
            ActivateCustomTriggers();
        }
        public override bool GetUseCustomTriggers()
        {
            return true;
        }
        public override void OnInitializeDefaultData()
        {

            RegisterOutputTrigger("Received");
            AddCustomTrigger();
        }
    }

    /// <summary>
    /// Passes on the cannon-ball index each time a cannon ball is set through the UI channel.
    /// </summary>
    [VisualLogicBlock("On Set Cannon ball", Category = "UII/Messages", ParentName = "Receive")]
    public class UIIMessageOnSetCannonBall : LogicBlock
    {
        [Parameter(VariableType.OutControl, typeof(int), Name = "Cannon ball index")]
        public Variable Index;

        [MonoBehaviourEvent(MonoBehaviourEventType.OnEnable)]
        public void Register(params object[] parametres)
        {
            UIMessages.GUI.OnSetCannonBallReg(this,  OnSetBall);
        }

        private void OnSetBall(int index)
        {
            Index.Value = index;
            ActivateTrigger();
            ActivateCustomTriggers();
        }
        public override void OnDestroy()
        {
            UIMessages.GUI.OnSetCannonBallReg(this, OnSetBall, true);
        }
        public override bool GetUseCustomTriggers()
        {
            return true;
        }
        public override void OnInitializeDefaultData()
        {

            RegisterOutputTrigger("Received");
            AddCustomTrigger();
        }
    }








    /// <summary>
    /// Sending block: posts the bonus additional-shoot message with a ball index, a target point
    /// and a fixed true flag.
    /// </summary>
    [VisualLogicBlock("Additional Shoot", Category = "UII/Messages", ParentName = "Bonus")]
    public class UIIMessageBonusShoot : LogicBlock
    {
        [Parameter(VariableType.InControl, typeof(int), Name = "Cannon ball index")]
        public Variable Index;
        [Parameter(VariableType.InControl, typeof(Vector3), Name = "Target Point")]
        public Variable TargetPoint;

        [EntryTrigger]
        private void Shoot()
        {
            // The values are unboxed with direct casts, so Index must hold an int and Target Point
            // a Vector3 when the trigger runs. The message name is the enum member turned into a
            // string by ConvertToString.
            Manager.MessageCall(this, Obvobex.AGUI.Message.Name.Shoot_BonusAdditionalShoot.ConvertToString(), (int)Index.Value, (Vector3)TargetPoint.Value, true);

            ActivateTrigger();
            ActivateCustomTriggers();
        }
        public override bool GetUseCustomTriggers()
        {
            return true;
        }

        public override void OnInitializeDefaultData()
        {
            RegisterOutputTrigger("Sent");
            AddCustomTrigger();
        }
    }

    /// <summary>
    /// Two entry triggers post different completion messages but fire the same Sent output, so
    /// downstream blocks cannot tell which one ran.
    /// </summary>
    [VisualLogicBlock("Additional Shoot Done", Category = "UII/Messages", ParentName = "Bonus")]
    public class UIIMessageBonusShootDone : LogicBlock
    {

        [EntryTrigger]
        private void MachinegunDone()
        {
            Manager.MessageCall(this, Obvobex.AGUI.Message.Name.Click_BonusShoot_turellDone.ConvertToString());

            ActivateTrigger();
            ActivateCustomTriggers();
        }
        [EntryTrigger]
        private void TrippleGunDone()
        {
            Manager.MessageCall(this, Obvobex.AGUI.Message.Name.Click_BonusShoot_TripleDone.ConvertToString());

            ActivateTrigger();
            ActivateCustomTriggers();
        }
        public override bool GetUseCustomTriggers()
        {
            return true;
        }

        public override void OnInitializeDefaultData()
        {
            RegisterOutputTrigger("Sent");
            AddCustomTrigger();
        }
    }


    /// <summary>
    /// Switches aiming on or off: it announces the new sight state through UIMessages and sets the
    /// FSM AIM state.
    /// </summary>
    [VisualLogicBlock("AIM ON", Category = "UII/Messages", ParentName = "AIM" )]
    public class UIIMessageAimOn : LogicBlock
    {
        [Parameter(VariableType.InControl, typeof(int), Name = "Cannon ball index")]
        public Variable Index;
        [Parameter(VariableType.InControl, typeof(Vector3), Name = "Target Point")]
        public Variable TargetPoint;
        [Parameter(VariableType.InControl, typeof(bool), Name = "ON")]
        public Variable on;

        [EntryTrigger]
        private void Shoot()
        {
            // The sight message goes out before the FSM change. Both read the same ON input, which
            // must hold a bool or the cast fails.
            UIMessages.Sight.SightChangeStateCall((bool)on.Value);
            // The ternary picks FSM2VisualStudio.AIM.ON when the input is true and AIM.OFF
            // otherwise, and applies it to the GameObject of this block's Component.
            FSMCore.SetStateOn((bool)on.Value? FSM2VisualStudio.AIM.ON : FSM2VisualStudio.AIM.OFF  , Component.gameObject);

            ActivateTrigger();
            ActivateCustomTriggers();
        }
        public override bool GetUseCustomTriggers()
        {
            return true;
        }

        public override void OnInitializeDefaultData()
        {
            RegisterOutputTrigger("Sent");
            AddCustomTrigger();
        }
    }









    /// <summary>
    /// Generic receiver for any AGUI message chosen through the Message Name enum; it also outputs
    /// who sent it.
    /// </summary>
    [VisualLogicBlock("On AGUI Message", Category = "AGUI/Messages", ParentName = "Receive")]
    public class OnAGUIMessageBlock : LogicBlock
    {
        [Parameter(VariableType.InControl, typeof(Obvobex.AGUI.Message.Name), Name = "Message Name")]
        public Variable message;

        [Parameter(VariableType.OutControl, typeof(ObvobexGUIActionBase), Name = "sender")]
        public Variable sender;

        [Parameter(VariableType.OutControl, typeof(GameObject), Name = "sender GameObject")]
        public Variable senderGo;

        [MonoBehaviourEvent(MonoBehaviourEventType.OnEnable)]
        public void Register(params object[] parametres)
        {
            // The listener is keyed by the enum member's name as text, read from the input at the
            // moment the component is enabled.
            string  mName = ((Obvobex.AGUI.Message.Name)message.Value).ToString();
            Manager.MessageRegister(this, mName, MessageListener);
            
        }
        private void MessageListener()
        {
            // The sender is read from Manager at callback time; a sender that is not an
            // ObvobexGUIActionBase leaves both outputs null.
            ObvobexGUIActionBase go = Manager.CurrentSender as ObvobexGUIActionBase;
            sender.Value = go;
            // GetGameObject is called only when the cast succeeded, so a null sender does not
            // throw here.
            senderGo.Value = (go != null) ? go.GetGameObject() : null;
            ActivateTrigger();
            ActivateCustomTriggers();
        }
        /// <summary>
        /// Called when the object has been destroyed
        /// </summary>
        public override void OnDestroy()
        {
            // Builds the key exactly as Register does, so it matches only while the Message Name
            // input keeps the value it had at enable time.
            string mName = ((Obvobex.AGUI.Message.Name)message.Value).ToString();
            Manager.MessageUnRegister(this, mName, MessageListener);
        }

        public override bool GetUseCustomTriggers()
        {
            return true;
        }
        public override void OnInitializeDefaultData()
        {
            RegisterOutputTrigger("Received");
            AddCustomTrigger();
        }
    }
}
