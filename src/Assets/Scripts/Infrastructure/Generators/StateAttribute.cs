/*
 * Marks a class with its state type and its context type. ManualInherit is an optional flag that
 * is set by name, and the attribute applies only to classes.
 */
using System;

namespace Code.Infrastructure.Generators
{
    [AttributeUsage(AttributeTargets.Class)]
    public class StateAttribute : Attribute
    {
        public StateAttribute(Type stateType, Type contextType)
        {
            StateType = stateType;
            ContextType = contextType;
        }

        public Type StateType { get; }
        public Type ContextType { get; }
        public bool ManualInherit { get; set; }
    }
}
