namespace PrilaDex.Payroll.Common.Interfaces.NewEmployeeWizard
{
    /// <summary>
    /// The new-employee wizard's windows: documents for the employee, messages, and the HR data
    /// windows of the native program.
    /// </summary>
    public interface INewEmployeeWizardUIService
    {
        bool? ShowSendDocumentsToEmployeeWindow(string email);

        bool? ShowInfoMessage(string info, string question);

        bool? ShowPrintDocumentsForEmployeeWindow();

        void ShowEditPersonalData(int empId);

        void ShowEditHrData(int empId, int idZest);

        void ShowEditHrDataElem(int empId, int idElem);
    }
}
