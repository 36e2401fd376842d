// Stands in for DevExpress (DevExpress.Mvvm): written from the callers in this repository.
using System;

namespace DevExpress.Mvvm.DataAnnotations
{
    /// <summary>
    /// Marks a virtual get-only property that returns a service of the view model's container,
    /// optionally the one registered under <see cref="Key"/>.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, Inherited = true)]
    public sealed class ServicePropertyAttribute : Attribute
    {
        public string Key { get; set; }
    }
}
