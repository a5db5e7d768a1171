using UnityEngine;
using System;

///<summary>Component that holds an FSMContainer and forwards calls to it.</summary>
[AddComponentMenu("NodeCanvas/FSM Owner")]
public class FSMOwner : GraphOwner
{

    public FSMContainer FSM;

    /// <summary>
    /// Assigning a graph that is not an FSMContainer throws an invalid cast, but null is accepted.
    /// </summary>
    public override NodeGraphContainer graph { get { return FSM; } set { FSM = (FSMContainer)value; } }
    public override Type graphType { get { return typeof(FSMContainer); } }

    ///<summary>Trigger the state with the specified name on the assigned FSM, if any.</summary>
    public void TriggerState(string stateName) { if ( FSM ) { FSM.TriggerState(stateName); } }
}
