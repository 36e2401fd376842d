// Stands in for DevExpress (DevExpress.Mvvm): written from the callers in this repository.
using System;

namespace DevExpress.Mvvm.DataAnnotations
{
    /// <summary>
    /// Makes a virtual property with its own getter and setter notify like an auto-property, or
    /// (false) keeps an auto-property silent; can name the method called after a change.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, Inherited = true)]
    public sealed class BindablePropertyAttribute : Attribute
    {
        public BindablePropertyAttribute()
            : this(true)
        {
        }

        public BindablePropertyAttribute(bool isBindable)
        {
            IsBindable = isBindable;
        }

        public bool IsBindable { get; private set; }

        /// <summary>
        /// Method called after the value changes, instead of On&lt;Property&gt;Changed.
        /// </summary>
        public string OnPropertyChangedMethodName { get; set; }
    }
}
