namespace PrilaDex.Payroll.Common.ApplicationLayer.Absence.Lists.ViewModels
{
    /// <summary>
    /// The balance sheet tab of the absence list; its grid layout is kept in the user settings.
    /// </summary>
    public class BalanceSheetViewModel
    {
        public string GetLayout()
        {
            return Absence.Default.BalanceSheetGridLayout;
        }

        public void SaveLayout(string layout)
        {
            Absence.Default.BalanceSheetGridLayout = layout;
            Absence.Default.Save();
        }
    }
}
