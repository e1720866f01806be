// Stand-in for PlayMaker's PlayMakerFSM component, not the real plug-in: holds an Fsm whose
// states the host builds in code (AddState), enters the start state on Start, updates the
// active state each frame, and SetState as the game and the host call it.
using HutongGames.PlayMaker;
using UnityEngine;

public class PlayMakerFSM : MonoBehaviour
{
    /// <summary>State entered on Start when no state is active yet; none when empty.</summary>
    public string startState;

    private Fsm fsm;

    public Fsm Fsm => fsm ?? (fsm = new Fsm(gameObject));

    public string ActiveStateName => Fsm.ActiveStateName;

    /// <summary>Adds a state made of these actions; chain AddTransition on the result.</summary>
    public FsmState AddState(string name, params FsmStateAction[] actions) => Fsm.AddState(name, actions);

    public void SetState(string stateName) => Fsm.SetState(stateName);

    private void Start()
    {
        if (!string.IsNullOrEmpty(startState) && Fsm.ActiveState == null)
            Fsm.SetState(startState);
    }

    private void Update()
    {
        Fsm.Update();
    }
}
