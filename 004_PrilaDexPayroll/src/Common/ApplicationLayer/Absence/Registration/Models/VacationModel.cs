using System;
using PrilaDex.Payroll.Common.ApplicationLayer.AbsenceRegistration.Models.Interfaces;
using PrilaDex.Payroll.Common.Interfaces.Absence;
using PrilaDex.Payroll.Interfaces.Business;

namespace PrilaDex.Payroll.Common.ApplicationLayer.Absence.Registration.Models
{
    /// <summary>
    /// Absence model of the vacation forms: leave balance, duration and the special-leave reason,
    /// over the services of the given model.
    /// </summary>
    public class VacationModel : AbsenceModel
    {
        public VacationModel(CustomModel customModel, IAbsenceStatesRepo absenceStatesRepo,
            Func<int, IHrDataStorage> storageFactory, IEventsModel eventsModel)
            : base(eventsModel, absenceStatesRepo, storageFactory, customModel.EmpMgr, customModel.PeriodMgr,
                  customModel.WorkMgr, customModel.InfoPlan)
        {
        }
    }
}
