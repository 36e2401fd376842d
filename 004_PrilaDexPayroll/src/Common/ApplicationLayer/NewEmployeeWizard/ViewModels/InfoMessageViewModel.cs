namespace PrilaDex.Payroll.Common.ApplicationLayer.NewEmployeeWizard.ViewModels
{
    /// <summary>
    /// A message and the question asked after it.
    /// </summary>
    public class InfoMessageViewModel
    {
        public InfoMessageViewModel(string info, string question)
        {
            Info = info;
            Question = question;
        }

        public virtual string Info { get; set; }

        public virtual string Question { get; set; }
    }
}
