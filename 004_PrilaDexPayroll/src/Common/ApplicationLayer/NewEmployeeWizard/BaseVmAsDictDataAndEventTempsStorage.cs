/*
 * Maps the ITempsEventsStorage<DataSlot> contract onto overridable hooks. The explicit interface
 * methods forward slot reads and writes to ReadEvents, ReadTemplates, SaveEvents and
 * SaveTemplates. Callers reach them only through the interface, and subclasses override only the
 * hooks they need.
 */
using PrilaDex.Common.Styles.Generic.Services;
using PrilaDex.Payroll.Interfaces.Business;
using System;

namespace PrilaDex.Payroll.Common.ApplicationLayer.NewEmployeeWizard
{
    public abstract class BaseVmAsDictDataAndEventTempsStorage :
        BaseVmAsDictAndDataStorage, ITempsEventsStorage<DataSlot>
    {
        protected BaseVmAsDictDataAndEventTempsStorage(ISageMessageBoxService sageMessageBoxService)
            : base(sageMessageBoxService)
        {

        }

        DataSlot[] ITempsEventsStorage<DataSlot>.ReadSlots() => ReadEvents();

        DataSlot[] ITempsEventsStorage<DataSlot>.ReadSlotsTpl() => ReadTemplates();

        void ITempsEventsStorage<DataSlot>.WriteSlots(DataSlot[] data) => SaveEvents(data);

        void ITempsEventsStorage<DataSlot>.WriteSlotsTpl(DataSlot[] data) => SaveTemplates(data);

        /// <summary>
        /// By default nothing is read and writes are ignored, so a subclass that overrides no hook
        /// reports empty slot arrays.
        /// </summary>
        protected virtual DataSlot[] ReadEvents() => Array.Empty<DataSlot>();

        protected virtual DataSlot[] ReadTemplates() => Array.Empty<DataSlot>();

        protected virtual void SaveEvents(DataSlot[] data) { }

        protected virtual void SaveTemplates(DataSlot[] data) { }
    }
}
