using System.Windows.Controls;

namespace PrilaDex.VatRegister.ViewLayer
{
    /// <summary>
    /// The VAT register's view of the relief of bad debts.
    /// </summary>
    public class ReliefBadDebtsView : UserControl
    {
    }
}
