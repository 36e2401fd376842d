using System;
using PrilaDex.Payroll.Common.Interfaces.Absence;
using PrilaDex.Payroll.Interfaces.Business;

namespace PrilaDex.Payroll.Common.ApplicationLayer.Absence.Registration.Models
{
    /// <summary>
    /// Absence model of the other-absence forms (unjustified, justified, lateness, downtime with
    /// its pay), over the events and services of the given model.
    /// </summary>
    public class OtherModel : AbsenceModel
    {
        public OtherModel(CustomModel customModel, IAbsenceStatesRepo absenceStatesRepo, Func<int, IHrDataStorage> storageFactory)
            : base(customModel.EventsModel, absenceStatesRepo, storageFactory, customModel.EmpMgr, customModel.PeriodMgr,
                  customModel.WorkMgr, customModel.InfoPlan)
        {
        }
    }
}
