/*
 * Checks how IEzlaSettings maps absence kinds to event definitions and reads stored values from
 * ISettingsSafe. Containers come from EzlaTestStart, whose optional ids decide which definitions
 * the stored-procedure result names. Where it matters, values are written to ISettingsSafe around
 * the resolve of the settings.
 */
using System;
using PrilaDex.Payroll.eZLA.Interfaces;
using PrilaDex.Payroll.Interfaces;
using Xunit;

namespace PrilaDex.Tests.eZLA
{
    public class EzlaSettingsTests
    {
        [Fact]
        public void AbsenceKindsTakeTheConfiguredDefinitions()
        {
            // 3000 replaces 2905 in the procedure result, which matches the childcare definition
            // configured on the next line.
            var container = EzlaTestStart.Start(2900, 2839, 2902, 3000);
            container.Resolve<ISettingsSafe>().SetValue(0, SettingsType.EzlaChildcareDefinitionId, 3000);
            var settings = container.Resolve<IEzlaSettings>();

            Assert.Equal(2900, settings.GetDefinitonIdAbsence(IAbsenceEnumType.HealthStop));
            Assert.Equal(2839, settings.GetDefinitonIdAbsence(IAbsenceEnumType.HospitalInpatientTreatment));
            // The configured childcare id 3000 is returned for a child under 14 in place of a
            // default.
            Assert.Equal(3000, settings.GetDefinitonIdAbsence(IAbsenceEnumType.HealthChildUnder14));
            // Descriptions come from the procedure result, so definition 2902 reads as the name
            // registered for it.
            Assert.Equal("Zdarzenie 2902", settings.GetDefinitionDescriptionAbsence(IAbsenceEnumType.HealthChildOver14));
        }

        [Fact]
        public void DefinitionMissingFromTheDatabaseStopsTheSettings()
        {
            // Only three ids come back, so the fourth default definition has no name and resolving
            // the settings throws.
            var container = EzlaTestStart.Start(2900, 2839, 2902);

            Assert.ThrowsAny<Exception>(() => container.Resolve<IEzlaSettings>());
        }

        [Fact]
        public void StoredValuesAreReadAsTheImportNeedsThem()
        {
            var container = EzlaTestStart.Start();
            var safe = container.Resolve<ISettingsSafe>();
            var settings = container.Resolve<IEzlaSettings>();

            Assert.Null(settings.LastSynchronize);
            Assert.Null(settings.PueReportFileNames);
            Assert.True(settings.ValidateEvents);
            settings.LastSynchronize = new DateTime(2024, 3, 1);
            // Setting null after a date keeps the stored date, as the assert below shows.
            settings.LastSynchronize = null;
            // These values are written after the settings were resolved and are still seen, so the
            // settings read them on access. Empty parts between semicolons are kept:
            // "raport.xml;;r2.xml" gives three names, the middle one empty.
            safe.SetStringData(0, SettingsType.EzlaPueReportFileName, "raport.xml;;r2.xml", true);
            // A stored 0 turns ValidateEvents off; with nothing stored it is true.
            safe.SetValue(0, SettingsType.EzlaValidateEvents, 0);

            Assert.Equal(new DateTime(2024, 3, 1), settings.LastSynchronize);
            Assert.Equal(new[] { "raport.xml", "", "r2.xml" }, settings.PueReportFileNames);
            Assert.False(settings.ValidateEvents);
        }
    }
}
