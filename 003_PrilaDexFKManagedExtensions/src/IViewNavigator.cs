/*
 * Builds a currency rate editing view from a set of ids.
 */
using System.Collections.Generic;
using System.Windows.Controls;

namespace PrilaDex.FK.ManagedExtensions
{
    public interface IViewNavigator
    {
        UserControl CreateCurencyRateEditView(IEnumerable<int> ids);
    }
}
