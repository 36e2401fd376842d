using System.Windows.Controls;

namespace PrilaDex.Common.Styles.Generic.Controls
{
    /// <summary>
    /// Shown over a view while it waits for work to finish; shows the content it is given.
    /// </summary>
    public class WaitIndicator : ContentControl
    {
    }
}
