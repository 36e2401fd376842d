using System.Windows;

namespace PrilaDex.App.Interfaces
{
    /// <summary>
    /// The title and size a hosting window gives a control.
    /// </summary>
    public class ControlParams
    {
        public ControlParams(string ControlTitle)
        {
            Title = ControlTitle;
        }

        public ControlParams(string ControlTitle, Size size)
            : this(ControlTitle)
        {
            DesiredSize = size;
        }

        public string Title { get; set; }

        public Size DesiredSize { get; set; }
    }
}
