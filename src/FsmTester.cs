/*
 * When the test key is pressed and the component's FSM contains the named state, looks up that
 * state's group and sets its current state name and numeric id directly.
 */
using UnityEngine;

public class FsmTester : MonoBehaviour{
    public VizioComponent vizioComponent;
    public string stateId;
    public KeyCode testKey = KeyCode.Alpha1;

    void Update()
    {       
        if( Input.GetKeyDown( testKey ) && this.vizioComponent.FSMContainsState(this.stateId) ) {
            var group = this.vizioComponent.GetGroupForState( this.stateId );

            if ( group != null ) {
                // This local shadows the string field and holds the numeric id matching that name.
                int stateId = this.vizioComponent.FSMGetStateId( this.stateId );
                group.currentStateName = this.stateId;            
                group.currentStateId = stateId;
            }   
        }
    }
}
