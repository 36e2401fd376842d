/*
 * Summary row for one synchronisation item: the change date, the modifier id, and display text for
 * the item type, employee name and description.
 */
using PrilaDex.Payroll.EvlaRix.Interfaces;
using System;
namespace PrilaDex.Payroll.EvlaRix.BusinessLayer.Entities
{
    public class SynchronizationItemSummary : ISynchronizationItemSummary
    {
        public long Id { get; set; }

        public DateTime Date { get; set; }

        public int ModifiedBy { get; set; }

        public string ItemTypeName { get; set; }

        public string EmployeeName { get; set; }

        public string Description { get; set; }
    }
}
