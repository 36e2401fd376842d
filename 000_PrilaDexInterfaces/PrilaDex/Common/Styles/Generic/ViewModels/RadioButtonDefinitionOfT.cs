using System.Windows.Media;

namespace PrilaDex.Common.Styles.Generic.ViewModels
{
    /// <summary>
    /// One choice of a wizard's start page, drawn as a large radio button, for the operation
    /// type T of that wizard.
    /// </summary>
    public class RadioButtonDefinition<T>
    {
        public virtual string Header { get; set; }

        public virtual string Description { get; set; }

        public virtual Brush Background { get; set; }

        public virtual bool IsChecked { get; set; }

        public virtual T Operation { get; set; }
    }
}
