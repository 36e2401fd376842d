using System;
using System.Collections.Generic;
using PrilaDex.Payroll.EvlaRix.BusinessLayer.Entities;
using PrilaDex.Payroll.EvlaRix.Interfaces;

namespace PrilaDex.Payroll.EvlaRix.ApplicationLayer.Interfaces
{
    /// <summary>
    /// Queues items for export to and import from the external HR system; queued export entries
    /// stay until a successful export is confirmed and then must be removed explicitly.
    /// </summary>
    public interface IEventDefinitionRepository : IDisposable
    {
        /// <summary>
        /// Reloads the data context so that later queries see changes made outside it.
        /// </summary>
        void RealodContext();

        /// <summary>
        /// Dodanie nowego obiektu do eksportu
        /// </summary>
        void AddNewIDToExport(List<int> listID, SynchronizationItemType type);

        /// <summary>
        /// Dodanie nowego obiektu do eksportu
        /// </summary>
        void AddNewEventToExport(List<Guid> listGuids, SynchronizationItemType type);

        /// <summary>
        /// Dodanie nowego obiektu do eksportu
        /// </summary>
        void AddNewEventToExport(List<IEventSqlResultData> allEvents, SynchronizationItemType type);

        /// <summary>
        /// Pobranie wszystkich obiektow ktore trzeba wyeksportowac. Te dane bedzie mozna usunac dopiero po 
        /// potwierdzeniu udanego eksportu danych
        /// </summary>
        List<int> GetIdsListToExport(SynchronizationItemType type);

        /// <summary>
        /// Pobranie wszystkich obiektow ktore trzeba wyeksportowac. Te dane bedzie mozna usunac dopiero po 
        /// potwierdzeniu udanego eksportu danych
        /// </summary>
        List<Tuple<Guid, int>> GetGuidsListToExport(SynchronizationItemType type);

        /// <summary>
        /// Usuniecie obiektu wraz z dodatkowymi danymi
        /// </summary>
        void RemoveExportIdsWithType(List<int> listIDs, SynchronizationItemType type);

        /// <summary>
        /// Usuniecie obiektu wraz z dodatkowymi danymi
        /// </summary>
        void RemoveExportGUIDsWithType(List<Guid> listGUIDs, SynchronizationItemType type);

        /// <summary>
        /// Removes one import entry once it has been processed.
        /// </summary>
        void RemoveImportGuidWithType(Guid guid, SynchronizationItemType type);
        List<SynchronizationItemImportFromEvlaRix> GetAllItemToImportWithType(SynchronizationItemType type);

        /// <summary>
        /// Stores a serialized object to import under its guid and item type.
        /// </summary>
        void SaveItemToImport(string ObjectToImport, SynchronizationItemType type, Guid guid);
    }
}
