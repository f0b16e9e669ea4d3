/*
 * Generic async state machine. The constructor scans the assembly that declares TState for types
 * whose State attribute names the same state and context types, creates each with the shared
 * context and indexes it by MyState. During SwitchState, NextState already holds the target while
 * CurrentState keeps the old value until the new state has entered.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Code.Infrastructure.Generators;
using Cysharp.Threading.Tasks;
using UnityEngine;

namespace Code.Infrastructure.StateMachine
{
    public abstract class BaseStateMachine<TState, TContext>
    {
        private Dictionary<TState, BaseState<TState, TContext>> _states = new();

        protected BaseStateMachine(TContext context)
        {
            Context = context;
            // Only state classes in the same assembly as TState are found.
            foreach (Type type in typeof(TState).Assembly.GetTypes())
            {
                var attribute = type.GetCustomAttribute<StateAttribute>();
                // For a type with no attribute, the null-conditional gives null, which never
                // equals typeof(TState), so the type is skipped before ContextType is read.
                if (attribute?.StateType != typeof(TState) || attribute.ContextType != typeof(TContext))
                    continue;

                // Each state needs a public constructor that takes the context, and a second state
                // with the same MyState makes Add throw.
                var state = (BaseState<TState, TContext>)Activator.CreateInstance(type, context);
                _states.Add(state.MyState, state);
            }
        }

        /// <summary>
        /// Until the first switch completes, this holds the enum's default value.
        /// </summary>
        public TState CurrentState { get; private set; }
        public TState NextState { get; private set; }
        protected TContext Context { get; }
        protected BaseState<TState, TContext> State { get; private set; }

        public async UniTask SwitchState(TState state)
        {
            NextState = state;
            // The first switch has no state to exit; switching to the current state exits it and
            // enters it again.
            if (State != null)
                await State.ExitState();

            // Throws KeyNotFoundException if no class was registered for this value.
            State = _states[state];
            await State.EnterState();
            CurrentState = state;
            Debug.Log($"{GetType().Name}: {state}");
        }
    }

    public abstract class BaseState<TState, TContext>
    {
        protected BaseState(TContext context)
        {
            Context = context;
        }

        public TContext Context { get; }
        public abstract TState MyState { get; }

        public abstract UniTask EnterState();
        public abstract UniTask ExitState();
    }
}
