// Stands in for the database buffers of the HR service link (IEventDefinitionRepository): items
// waiting for export and received items waiting for import, kept in memory.
using System;
using System.Collections.Generic;
using System.Linq;
using PrilaDex.Payroll.EvlaRix.ApplicationLayer.Interfaces;
using PrilaDex.Payroll.EvlaRix.BusinessLayer.Entities;
using PrilaDex.Payroll.EvlaRix.Interfaces;

namespace Stubs.Host
{
    public class EventDefinitionRepository : IEventDefinitionRepository
    {
        public List<SynchronizationItemExportToEvlaRix> Export { get; } = new List<SynchronizationItemExportToEvlaRix>();

        public List<SynchronizationItemImportFromEvlaRix> Import { get; } = new List<SynchronizationItemImportFromEvlaRix>();

        public void RealodContext()
        {
        }

        public void AddNewIDToExport(List<int> listID, SynchronizationItemType type)
        {
            foreach (int id in listID.Where(id => !Export.Any(x => x.Type == type && x.EntityId == id && x.GuidId == null)).Distinct())
            {
                Export.Add(new SynchronizationItemExportToEvlaRix(id, type));
            }
        }

        public void AddNewEventToExport(List<Guid> listGuids, SynchronizationItemType type)
        {
            foreach (Guid guid in listGuids.Where(g => !Export.Any(x => x.Type == type && x.GuidId == g)).Distinct())
            {
                Export.Add(new SynchronizationItemExportToEvlaRix { Type = type, GuidId = guid });
            }
        }

        public void AddNewEventToExport(List<IEventSqlResultData> allEvents, SynchronizationItemType type)
        {
            foreach (IEventSqlResultData item in allEvents.Where(e => !Export.Any(x => x.Type == type && x.GuidId == e.GuidId)))
            {
                Export.Add(new SynchronizationItemExportToEvlaRix(item.ID, item.Employee, type, item.GuidId));
            }
        }

        /// <summary>
        /// The entity ids of the type's items (0 for an event known only by its GUID).
        /// </summary>
        public List<int> GetIdsListToExport(SynchronizationItemType type)
        {
            return Export.Where(x => x.Type == type).Select(x => x.EntityId).Distinct().ToList();
        }

        /// <summary>
        /// GUID and employee (0 when unknown) of the type's items that have a GUID.
        /// </summary>
        public List<Tuple<Guid, int>> GetGuidsListToExport(SynchronizationItemType type)
        {
            return Export.Where(x => x.Type == type && x.GuidId != null).Select(x => Tuple.Create(x.GuidId.Value, x.EmployeeId ?? 0)).ToList();
        }

        public void RemoveExportIdsWithType(List<int> listIDs, SynchronizationItemType type)
        {
            Export.RemoveAll(x => x.Type == type && listIDs != null && listIDs.Contains(x.EntityId));
        }

        public void RemoveExportGUIDsWithType(List<Guid> listGUIDs, SynchronizationItemType type)
        {
            Export.RemoveAll(x => x.Type == type && x.GuidId != null && listGUIDs != null && listGUIDs.Contains(x.GuidId.Value));
        }

        public void RemoveImportGuidWithType(Guid guid, SynchronizationItemType type)
        {
            Import.RemoveAll(x => x.Type == type && x.GuidId == guid);
        }

        public List<SynchronizationItemImportFromEvlaRix> GetAllItemToImportWithType(SynchronizationItemType type)
        {
            return Import.Where(x => x.Type == type).ToList();
        }

        /// <summary>
        /// Replaces an item of the same GUID and type.
        /// </summary>
        public void SaveItemToImport(string ObjectToImport, SynchronizationItemType type, Guid guid)
        {
            RemoveImportGuidWithType(guid, type);
            Import.Add(new SynchronizationItemImportFromEvlaRix { Data = ObjectToImport, Type = type, GuidId = guid });
        }

        public void Dispose()
        {
        }
    }
}
