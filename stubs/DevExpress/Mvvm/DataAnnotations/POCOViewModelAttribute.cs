// Stands in for DevExpress (DevExpress.Mvvm): written from the callers in this repository.
using System;

namespace DevExpress.Mvvm.DataAnnotations
{
    /// <summary>
    /// Options for the class ViewModelSource builds from the marked view model.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = true)]
    public sealed class POCOViewModelAttribute : Attribute
    {
        /// <summary>
        /// The built class implements IDataErrorInfo from the validation attributes of the properties.
        /// </summary>
        public bool ImplementIDataErrorInfo { get; set; }
    }
}
