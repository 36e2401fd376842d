using System;
using PrilaDex.Payroll.Common.ApplicationLayer.AbsenceRegistration.Models.Interfaces;
using PrilaDex.Payroll.Common.Interfaces.Absence;
using PrilaDex.Payroll.Interfaces.Business;

namespace PrilaDex.Payroll.Common.ApplicationLayer.Absence.Registration.Models
{
    /// <summary>
    /// The HR data of a user-defined absence. No file says what it reads, so it keeps nothing of
    /// what the registration screen hands in.
    /// </summary>
    public class CustomHrDataModel
    {
        public CustomHrDataModel(IEventDefMgr eventDefMgr, IElementMgr elementMgr, Func<int, IHrDataStorage> storageFactory,
            IAbsenceStatesRepo statesRepo, IEventsModel eventsModel, IPeriodMgr periodMgr)
        {
        }
    }
}
