namespace PrilaDex.Payroll.Common.ViewLayer.NewEmployeeWizard
{
    /// <summary>Represents formating order of date for datetimepicker edit in UI</summary>
    public enum DateFormatOrder
    {
        /// <summary>Year must be first</summary>
        YMD = 0,
        /// <summary>Day must be first</summary>
        DMY = 1
    }
}
