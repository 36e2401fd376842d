using System;

namespace PrilaDex.Common.Styles.Generic.Commons
{
    /// <summary>
    /// Base of the view models shown as dialogs; the dialog's opener sets the action that ends
    /// the dialog with success, and the view model calls it.
    /// </summary>
    public class DialogBaseViewModel
    {
        public Action SetDialogResultToTrue { get; set; }
    }
}
