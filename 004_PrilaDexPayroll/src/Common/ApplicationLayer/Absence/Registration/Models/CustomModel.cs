using System;
using PrilaDex.Payroll.Common.ApplicationLayer.AbsenceRegistration.Models.Interfaces;
using PrilaDex.Payroll.Common.Interfaces.Absence;
using PrilaDex.Payroll.Interfaces.Business;
using Unity;

namespace PrilaDex.Payroll.Common.ApplicationLayer.Absence.Registration.Models
{
    /// <summary>
    /// Absence model for any absence type, user-defined ones included: a predefined type is found
    /// by its name, a user-defined one by the event definition id it is chosen with. The vacation
    /// and other-absence models are built on its services.
    /// </summary>
    public class CustomModel : AbsenceModel
    {
        private int customEventDefId;

        public IEventsModel EventsModel { get; }
        public Func<int, IHrDataStorage> StorageFactory { get; }
        public IEmployeeMgr EmpMgr { get; }
        public IWorkMgr WorkMgr { get; }
        public IInfoPlanPracy InfoPlan { get; }
        public IPeriodMgr PeriodMgr { get; }

        public CustomModel(IEventsModel eventsModel, Func<int, IHrDataStorage> storageFactory, IEmployeeMgr empMgr,
            IWorkMgr workMgr, IInfoPlanPracy infoPlan, IEventDefMgr eventDefMgr, IUnityContainer container)
            : base(eventsModel, container.Resolve<IAbsenceStatesRepo>(), storageFactory, empMgr,
                  container.Resolve<IPeriodMgr>(), workMgr, infoPlan)
        {
            EventsModel = eventsModel;
            StorageFactory = storageFactory;
            EmpMgr = empMgr;
            WorkMgr = workMgr;
            InfoPlan = infoPlan;
            PeriodMgr = container.Resolve<IPeriodMgr>();
        }

        public override void ChangeAbsence(string absenceName)
        {
            customEventDefId = 0;
            base.ChangeAbsence(absenceName);
        }

        /// <summary>
        /// A positive id is a user-defined event definition (predefined types carry negative ids
        /// in the type lists) and is saved under that definition.
        /// </summary>
        public void ChangeAbsence(string absenceName, int eventDefId)
        {
            if (eventDefId <= 0)
            {
                ChangeAbsence(absenceName);
                return;
            }
            AbsenceName = absenceName;
            customEventDefId = eventDefId;
        }

        protected override int GetEvenDeftId(bool isHourly) =>
            customEventDefId > 0 ? customEventDefId : base.GetEvenDeftId(isHourly);
    }
}
