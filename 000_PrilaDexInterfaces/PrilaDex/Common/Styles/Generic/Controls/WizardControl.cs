using System.Windows.Controls;

namespace PrilaDex.Common.Styles.Generic.Controls
{
    /// <summary>
    /// The host of a wizard's pages; shows its content with the data context it is given.
    /// </summary>
    public class WizardControl : ContentControl
    {
    }
}
