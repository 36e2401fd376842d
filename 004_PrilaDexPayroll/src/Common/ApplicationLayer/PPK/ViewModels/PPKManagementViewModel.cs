namespace PrilaDex.Payroll.Common.ApplicationLayer.PPK.ViewModels
{
    /// <summary>
    /// View model of the PPK management view (participants, refunds, payments, transfers).
    /// </summary>
    public class PPKManagementViewModel
    {
        /// <summary>
        /// The view holds no edits of its own, so it may always close.
        /// </summary>
        public bool CanCloseWindow()
        {
            return true;
        }
    }
}
