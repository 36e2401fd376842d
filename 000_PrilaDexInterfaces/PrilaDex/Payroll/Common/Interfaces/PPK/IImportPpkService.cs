namespace PrilaDex.Payroll.Common.Interfaces.PPK
{
    /// <summary>
    /// Imports the files and data of the institution.
    /// </summary>
    public interface IImportPpkService
    {
        IImportMessage NumerPpkProces(int employeeId, string name1, string name2, string surname, string idPpk, string rachunekPpk);

        IImportMessage SetEmployeProcessStatus(int employeeId, string name1, string name2, string surname, bool isProcessed);
    }
}
