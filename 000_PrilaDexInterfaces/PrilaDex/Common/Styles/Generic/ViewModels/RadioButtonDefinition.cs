using System.Windows.Media;

namespace PrilaDex.Common.Styles.Generic.ViewModels
{
    /// <summary>
    /// One choice of a wizard's start page, drawn as a large radio button.
    /// </summary>
    public class RadioButtonDefinition
    {
        public virtual string Header { get; set; }

        public virtual string Description { get; set; }

        public virtual Brush Background { get; set; }

        public virtual bool IsChecked { get; set; }

        public virtual OperationType Operation { get; set; }
    }
}
