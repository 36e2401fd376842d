/*
 * Synchronisation work items for both directions share an Id, a SynchronizationItemType and an
 * optional Guid from the abstract base. Export items point at an entity and, optionally, an
 * employee. Import items carry raw data text.
 */
using PrilaDex.Payroll.EvlaRix.Interfaces;
using System;

namespace PrilaDex.Payroll.EvlaRix.BusinessLayer.Entities
{
    public abstract class SynchronizationItem : ISynchronizationItem
    {
        public int Id { get; set; }
        public SynchronizationItemType Type { get; set; }

        public Guid? GuidId { get; set; }

        protected SynchronizationItem()
        {

        }
    }

    public class SynchronizationItemExportToEvlaRix : SynchronizationItem, ISynchronizationItemExportToEvlaRix
    {
        public int EntityId { get; set; }
        public int? EmployeeId { get; set; }

        public SynchronizationItemExportToEvlaRix(){}
        /// <summary>
        /// Leaves EmployeeId and GuidId null.
        /// </summary>
        public SynchronizationItemExportToEvlaRix(int entityId, SynchronizationItemType type)
        {
            this.EntityId = entityId;
            this.Type = type;
        }

        /// <summary>
        /// Sets every member except Id.
        /// </summary>
        public SynchronizationItemExportToEvlaRix(int entityId, int employeeId, SynchronizationItemType type, Guid guid)
        {
            this.EntityId = entityId;
            this.EmployeeId = employeeId;
            this.Type = type;
            this.GuidId = guid;
        }

    }

    /// <summary>
    /// Adds only the raw Data string to the shared base members.
    /// </summary>
    public class SynchronizationItemImportFromEvlaRix : SynchronizationItem, ISynchronizationItemImportFromEvlaRix
    {
        public string Data { get; set; }
        public SynchronizationItemImportFromEvlaRix() { }
    }
}
