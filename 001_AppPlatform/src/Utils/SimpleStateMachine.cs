/*
 * String-keyed state machine where each state's transition function names the next state and
 * optional enter handlers run on arrival; one NextState call can pass through several states.
 */
using System;
using System.Collections.Generic;

namespace App.Platform.Utils
{
    public class SimpleStateMachine
    {
        protected string currentState;
        protected Dictionary<string, Func<string>> transitions = new Dictionary<string, Func<string>>();
        protected Dictionary<string, Action> enterHandlers = new Dictionary<string, Action>();

        public SimpleStateMachine(string initialState)
        {
            currentState = initialState;
        }

        public string State
        {
            get
            {
                return currentState;
            }
        }

        public bool NextState()
        {
            Func<string> transitionFunc = null;
            if (!transitions.TryGetValue(currentState, out transitionFunc))
            {
                return false;
            }

            string nextState = null;
            // The loop stops once a transition returns the current state; e.g. with A giving B and
            // B giving B, a call from A enters B once and returns true.
            while ((nextState = transitionFunc()) != currentState)
            {
                currentState = nextState;
                Action enterHandler = null;
                if (enterHandlers.TryGetValue(currentState, out enterHandler))
                {
                    enterHandler();
                }
                // Landing in a state with no transition returns false after its enter handler has
                // already run.
                if (!transitions.TryGetValue(currentState, out transitionFunc))
                {
                    return false;
                }
            }
            return true;
        }

        public void AddTransition(string state, Func<string> transition)
        {
            transitions[state] = transition;
        }

        public void OnEnter(string state, Action handler)
        {
            enterHandlers[state] = handler;
        }
    }
}
