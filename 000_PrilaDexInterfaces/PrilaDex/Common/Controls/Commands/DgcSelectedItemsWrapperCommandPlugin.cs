using System.Windows.Input;

namespace PrilaDex.Common.Controls.Commands
{
    /// <summary>
    /// A command plugin run on the items selected in the view's grid.
    /// </summary>
    public class DgcSelectedItemsWrapperCommandPlugin<T> : CommandWrapperPlugin<T>
    {
        public DgcSelectedItemsWrapperCommandPlugin(RoutedUICommand command)
            : base(command)
        {
        }
    }
}
