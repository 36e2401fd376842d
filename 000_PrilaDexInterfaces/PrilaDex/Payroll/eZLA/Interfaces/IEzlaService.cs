/*
 * Certificates come in either as CSV lines or as XML documents, through the two
 * SetEzlaDataToImport overloads; each overload is given the list of import items to work on.
 * Stored certificates come back through GetEzlaDataToImportFromRepository, and ImportEvent
 * receives the collection chosen for import.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace PrilaDex.Payroll.eZLA.Interfaces
{
    /// <summary>
    /// Reads sick-leave certificates, matches them with employees and imports them as absences.
    /// </summary>
    public interface IEzlaService
    {
        bool ValidateFirm(string[] csvLines);

        void ValidateEmployeeAndEZLA(IEzlaDataToImport ezlaDataToImport);

        void SetEzlaDataToImport(string[] csvLines, List<IEzlaDataToImport> dataToImport);

        void SetEzlaDataToImport(List<string> dokumentyEzlaXml, List<IEzlaDataToImport> dataToImport);

        ObservableCollection<IEzlaDataToImport> GetEzlaDataToImportFromRepository();

        void ImportEvent(ObservableCollection<IEzlaDataToImport> EZLAItemsToImport);

        bool RemoveEzlaDataByIds(List<long> ids);

        IEzlaOriginalData GetEzlaOriginalDataForEvent(long eventId);

        bool IsSkippedStatus(string status);
    }
}
