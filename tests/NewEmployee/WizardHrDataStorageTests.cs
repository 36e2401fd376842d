/*
 * Checks that the wizard's HR storage writes a value entered into a component that had no rows.
 * The storage is a lazily created HrDataStorage for employee 7, backed by the stub HRMgr and
 * reporting errors into a list. After the save, the component must hold exactly one row with the
 * value, the manager must have saved once, and no error may be reported.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PrilaDex.Payroll.BusinessLayer;
using PrilaDex.Payroll.Common.ApplicationLayer.NewEmployeeWizard;
using PrilaDex.Payroll.Interfaces.Business;
using PrilaDex.Payroll.Interfaces.Business.Enums;
using Stubs.Host;
using Xunit;

namespace PrilaDex.Tests.NewEmployee
{
    public class WizardHrDataStorageTests
    {
        private const int PeselCompId = 8316;

        [Fact]
        public void SaveAppendsTheValueOfAnEmptyComponentAndSavesOnce()
        {
            var hrMgr = new HRMgr();
            // Declares component 8316 for employee 7 with one attribute of the same id and no rows
            // yet; the attribute ids follow the component id.
            hrMgr.Component(7, PeselCompId, PeselCompId);
            var errors = new List<string>();
            var storage = new WizardHrDataStorage(new Lazy<IHrDataStorage>(() => new HrDataStorage(7, () => hrMgr, errors.Add)));
            // The storage is initialised with the one component and the same open-ended range that
            // the added value carries.
            storage.InitializeForEmployee(new[] { PeselCompId }, new DateRange(new DateTime(2024, 3, 1), DateTime.MaxValue));

            var data = new WizardHrData();
            data.SingleValues[PeselCompId] = HrDataComponentValue.CreateForAdd(PeselCompId, new DateRange(new DateTime(2024, 3, 1), DateTime.MaxValue))
                .AddOrUpdateAttribute(PeselCompId, HrValueType.String, HrDataValue.From("90010112345"));

            Assert.True(storage.SaveWizardHrData(data));
            Assert.Equal("90010112345", hrMgr.Component(7, PeselCompId).Rows.Single().Values[0]);
            Assert.Equal(1, hrMgr.Saves);
            Assert.Empty(errors);
        }
    }
}
