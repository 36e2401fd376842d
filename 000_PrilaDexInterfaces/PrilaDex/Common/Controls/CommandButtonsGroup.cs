using System.Windows.Controls;

namespace PrilaDex.Common.Controls
{
    /// <summary>
    /// A group of command buttons shown over a view.
    /// </summary>
    public class CommandButtonsGroup : ItemsControl
    {
    }
}
