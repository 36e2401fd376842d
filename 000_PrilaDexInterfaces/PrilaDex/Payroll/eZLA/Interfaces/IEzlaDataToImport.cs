/*
 * One import item: an employee's data together with the certificates matched to that employee.
 */
using PrilaDex.Payroll.Interfaces.Business;
using System.Collections.ObjectModel;

namespace PrilaDex.Payroll.eZLA.Interfaces
{
    public interface IEzlaDataToImport
    {
        ObservableCollection<IEzlaData> eZLAData { get; set; }

        IEmplData EzlaEmployeeData { get; set; }
    }
}
