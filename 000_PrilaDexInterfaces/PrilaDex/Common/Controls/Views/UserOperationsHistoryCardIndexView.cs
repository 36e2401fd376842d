using System.Windows.Controls;

namespace PrilaDex.Common.Controls.Views
{
    /// <summary>
    /// The shell's list of the users' operations (change history).
    /// </summary>
    public class UserOperationsHistoryCardIndexView : UserControl
    {
    }
}
