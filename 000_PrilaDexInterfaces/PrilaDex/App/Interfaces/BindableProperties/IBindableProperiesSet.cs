using System.Collections.Generic;
using System.Windows.Input;

namespace PrilaDex.App.Interfaces.BindableProperties
{
    /// <summary>
    /// The selection a list view offers to the command plugins of its toolbar.
    /// </summary>
    public interface IBindableProperiesSet
    {
        int? CurrentItemId { get; }

        IEnumerable<int> SelectedItemsId { get; }

        int SelectedItemsCount { get; }

        string FilterString { get; set; }

        IEnumerable<object> SelectedRows { get; }

        InputBindingCollection InputBindings { get; }
    }
}
