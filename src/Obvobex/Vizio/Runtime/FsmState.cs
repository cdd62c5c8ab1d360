/*
 * The small string-state FSM of a graph: named groups of named states, one state current per group.
 * Entering a state runs the graph entries keyed by its name (see VizioComponent).
 */
using System.Collections.Generic;

namespace Obvobex.Vizio.Runtime
{
    public class FsmState
    {
        public string name;
        public int id;
    }

    public class FsmGroup
    {
        public string name;
        public readonly List<FsmState> states = new List<FsmState>();
        public string currentStateName;
        public int currentStateId;
        internal string enteredStateName;
    }
}
