using System;
using System.Collections.Generic;
using System.Linq;
using PrilaDex.Payroll.Common.ApplicationLayer.AbsenceRegistration.Models.Interfaces;
using PrilaDex.Payroll.Common.Interfaces.Absence;
using PrilaDex.Payroll.Interfaces.Business;

namespace PrilaDex.Payroll.Common.ApplicationLayer.Absence.Registration.Models
{
    /// <summary>
    /// Reads the HR data shown with a user-defined absence: the HR elements of its event
    /// definition that the user may see, with the employee's values.
    /// </summary>
    public class CustomHrDataModel
    {
        private readonly IEventDefMgr eventDefMgr;
        private readonly IElementMgr elementMgr;
        private readonly Func<int, IHrDataStorage> storageFactory;

        public CustomHrDataModel(IEventDefMgr eventDefMgr, IElementMgr elementMgr, Func<int, IHrDataStorage> storageFactory,
            IAbsenceStatesRepo statesRepo, IEventsModel eventsModel, IPeriodMgr periodMgr)
        {
            this.eventDefMgr = eventDefMgr;
            this.elementMgr = elementMgr;
            this.storageFactory = storageFactory;
        }

        /// <summary>
        /// The elements in the definition's order, each with the value in force on the day; an
        /// element the user has no access to is left out.
        /// </summary>
        public List<CustomHrDataElement> Read(int empId, long eventDefId, DateTime day)
        {
            var storage = storageFactory(empId);
            var range = new DateRange(day.Date, day.Date);
            return eventDefMgr.GetAbsenceHrElements(eventDefId)
                .Where(id => elementMgr.hasZestawAccess(id))
                .Select(id => new CustomHrDataElement(id, elementMgr.GetElementPropertyById(id)?.name,
                    storage.ReadLastComponentValueOrNull(id, range)))
                .ToList();
        }
    }
}
