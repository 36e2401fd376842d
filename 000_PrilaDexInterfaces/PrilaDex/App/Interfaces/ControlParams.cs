using System.Windows;

namespace PrilaDex.App.Interfaces
{
    /// <summary>
    /// The title and size a hosting window gives a control.
    /// </summary>
    public class ControlParams
    {
        public ControlParams(string title)
        {
            Title = title;
        }

        public string Title { get; set; }

        public Size DesiredSize { get; set; }
    }
}
