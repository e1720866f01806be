// Stand-in for the PlayMaker framework (namespace HutongGames.PlayMaker), not the real plug-in:
// the action base classes, variables, events and attributes that the actions in src/ use, and a
// small Fsm that runs states made of those actions.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace HutongGames.PlayMaker
{
    /// <summary>An event an action sends to its Fsm; a state's transition of the same name moves the Fsm on.</summary>
    public class FsmEvent
    {
        public static readonly FsmEvent Finished = new FsmEvent("FINISHED");

        public FsmEvent(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }

    public abstract class NamedVariable
    {
        public string Name;
        public bool UseVariable;
    }

    public class FsmFloat : NamedVariable
    {
        public float Value;

        public static implicit operator FsmFloat(float value) => new FsmFloat { Value = value };
    }

    public class FsmVector3 : NamedVariable
    {
        public Vector3 Value;

    }

    public class FsmGameObject : NamedVariable
    {
        public GameObject Value;

        public FsmGameObject() { }
        public FsmGameObject(string name) { Name = name; }
    }

    public enum OwnerDefaultOption { UseOwner, SpecifyGameObject }

    /// <summary>An action's target: the Fsm's owner, or the object in GameObject.</summary>
    public class FsmOwnerDefault
    {
        public OwnerDefaultOption OwnerOption;
        public FsmGameObject GameObject = new FsmGameObject();
    }

    /// <summary>Named variables; GlobalVariables is shared by every Fsm.</summary>
    public class FsmVariables
    {
        public static FsmVariables GlobalVariables { get; } = new FsmVariables();

        private readonly Dictionary<string, FsmGameObject> gameObjects = new Dictionary<string, FsmGameObject>();

        /// <summary>The variable of that name, made on first use.</summary>
        public FsmGameObject GetFsmGameObject(string name)
        {
            if (!gameObjects.TryGetValue(name, out FsmGameObject variable))
            {
                variable = new FsmGameObject(name);
                gameObjects[name] = variable;
            }
            return variable;
        }
    }

    public static class FsmTime
    {
        public static float RealtimeSinceStartup => Time.realtimeSinceStartup;
    }

    /// <summary>A named state: its actions, and the state each event leads to.</summary>
    public class FsmState
    {
        public FsmState(string name, FsmStateAction[] actions)
        {
            Name = name;
            Actions = actions ?? new FsmStateAction[0];
        }

        public string Name { get; }
        public FsmStateAction[] Actions { get; }
        public Dictionary<string, string> Transitions { get; } = new Dictionary<string, string>();

        /// <summary>When eventName is sent in this state, go to toState ("FINISHED" is sent once every action has finished).</summary>
        public FsmState AddTransition(string eventName, string toState)
        {
            Transitions[eventName] = toState;
            return this;
        }
    }

    /// <summary>
    /// Runs one state at a time: entering it calls each action's OnEnter; each update calls
    /// OnUpdate on the actions not yet finished; when all have finished, FINISHED is sent. An
    /// event with a transition in the active state enters the state it names.
    /// </summary>
    public class Fsm
    {
        private readonly Dictionary<string, FsmState> states = new Dictionary<string, FsmState>();

        public Fsm(GameObject owner = null)
        {
            GameObject = owner;
        }

        public GameObject GameObject { get; }
        public FsmState ActiveState { get; private set; }
        public string ActiveStateName => ActiveState == null ? null : ActiveState.Name;

        public FsmState AddState(string name, params FsmStateAction[] actions)
        {
            var state = new FsmState(name, actions);
            states[name] = state;
            return state;
        }

        public void SetState(string stateName)
        {
            if (!states.TryGetValue(stateName, out FsmState state))
                throw new ArgumentException("No state named " + stateName, nameof(stateName));
            ActiveState = state;
            foreach (FsmStateAction action in state.Actions)
            {
                action.Fsm = this;
                action.Finished = false;
            }
            foreach (FsmStateAction action in state.Actions)
            {
                action.OnEnter();
                if (ActiveState != state) return;
            }
            CheckFinished(state);
        }

        public void Event(FsmEvent fsmEvent)
        {
            if (fsmEvent == null) return;
            if (ActiveState != null && ActiveState.Transitions.TryGetValue(fsmEvent.Name, out string next))
                SetState(next);
        }

        public void Update()
        {
            FsmState state = ActiveState;
            if (state == null) return;
            bool anyRunning = false;
            foreach (FsmStateAction action in state.Actions)
            {
                if (action.Finished) continue;
                anyRunning = true;
                action.OnUpdate();
                if (ActiveState != state) return;
            }
            if (anyRunning) CheckFinished(state);
        }

        private void CheckFinished(FsmState state)
        {
            foreach (FsmStateAction action in state.Actions)
                if (!action.Finished) return;
            if (ActiveState == state) Event(FsmEvent.Finished);
        }
    }

    /// <summary>
    /// Base of an action. The host builds one, calls Reset() for its defaults (as adding it in the
    /// editor does), sets its fields, and puts it in a state.
    /// </summary>
    public abstract class FsmStateAction
    {
        private Fsm fsm;

        /// <summary>The Fsm running this action (a detached one when it runs outside any).</summary>
        public Fsm Fsm
        {
            get { return fsm ?? (fsm = new Fsm()); }
            set { fsm = value; }
        }

        public GameObject Owner => Fsm.GameObject;
        public bool Finished { get; set; }

        public virtual void Reset() { }
        public virtual void OnEnter() { }
        public virtual void OnUpdate() { }

        public void Finish()
        {
            Finished = true;
        }

        protected static UnityEngine.Object[] FindObjectsOfType(Type type)
        {
            return UnityEngine.Object.FindObjectsOfType(type);
        }
    }

    /// <summary>An action working on a component of type T on a GameObject, looked up once per object.</summary>
    public abstract class ComponentAction<T> : FsmStateAction where T : Component
    {
        protected GameObject cachedGameObject;
        protected T cachedComponent;

        protected Rigidbody rigidbody => cachedComponent as Rigidbody;

        /// <summary>Finds T on go; false (and a log line) when go is null or has none.</summary>
        protected bool UpdateCache(GameObject go)
        {
            if (go == null) return false;
            if (cachedComponent == null || cachedGameObject != go)
            {
                cachedComponent = go.GetComponent<T>();
                cachedGameObject = go;
                if (cachedComponent == null)
                    Debug.Log("Missing component: " + typeof(T).Name + " on: " + go.name);
            }
            return cachedComponent != null;
        }
    }

    public enum ActionCategory { Physics, StateMachine, Vector3 }

    public enum UIHint { None, Variable }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActionCategoryAttribute : Attribute
    {
        public ActionCategoryAttribute(ActionCategory category) { Category = category; }
        public ActionCategory Category { get; }
    }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string text) { Text = text; }
        public string Text { get; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RequiredFieldAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class UIHintAttribute : Attribute
    {
        public UIHintAttribute(UIHint hint) { Hint = hint; }
        public UIHint Hint { get; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class CheckForComponentAttribute : Attribute
    {
        public CheckForComponentAttribute(Type type) { Type = type; }
        public Type Type { get; }
    }
}
