using System;

namespace PrilaDex.Common.Interfaces.Attributes
{
    /// <summary>
    /// Load order of a module among modules of the same dependency level; lower loads first.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class PriorityAttribute : Attribute
    {
        public PriorityAttribute(int priority)
        {
            Priority = priority;
        }

        public int Priority { get; }
    }
}
