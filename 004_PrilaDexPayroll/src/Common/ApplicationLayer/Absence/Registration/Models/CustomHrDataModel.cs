using System;
using PrilaDex.Payroll.Common.ApplicationLayer.AbsenceRegistration.Models.Interfaces;
using PrilaDex.Payroll.Common.Interfaces.Absence;
using PrilaDex.Payroll.Interfaces.Business;

namespace PrilaDex.Payroll.Common.ApplicationLayer.Absence.Registration.Models
{
    /// <summary>
    /// The HR data of a user-defined absence, over the managers the registration screen hands in.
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
    }
}
