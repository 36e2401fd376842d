/*
 * Reads the employee's first name, second name, surname and PESEL from the wizard's stored HR
 * data, and rejects component ids that are not in allIds, the component ids InitializeForEmployee
 * has loaded. Both members rely on allIds to decide what may be read.
 */
using System;
using System.Linq;
using PrilaDex.Payroll.BusinessLayer;
using PrilaDex.Payroll.Interfaces.Business;

namespace PrilaDex.Payroll.Common.ApplicationLayer.NewEmployeeWizard
{
    public partial class WizardHrDataStorage
    {
        /// <summary>
        /// The employee's names and PESEL as stored; components not yet sorted by
        /// InitializeForEmployee give empty values.
        /// </summary>
        public EmplData EmployeeIdData
        {
            get
            {
                // Order matters: Read below takes ids[0] to ids[3] as first name, second name,
                // surname and PESEL.
                HrDataId[] ids = new[] { HrDataName.Imie, HrDataName.DrugieImie, HrDataName.Nazwisko, HrDataName.Pesel }
                    .Select(x => HrDataNamesMapping.DataIds[x]).ToArray();
                // Several ids may share a component, hence Distinct; the Intersect drops
                // components not yet loaded, so they read as null instead of throwing.
                WizardHrData data = ReadWizardHrData(ids.Select(x => x.CompId).Distinct().Intersect(allIds).ToArray());

                // Null when the component has no single value or lacks that attribute.
                string Read(HrDataId id) => data.SingleValues.TryGetValue(id.CompId, out HrDataComponentValue value)
                    ? value.GetAttrOrNull(id.AttrId)?.StringValue
                    : null;

                return new EmplData { Name1 = Read(ids[0]), Name2 = Read(ids[1]), Surname = Read(ids[2]), Pesel = Read(ids[3]) };
            }
        }

        private void CheckIdsForError(int[] compIds)
        {
            // Example: compIds {5, 7} with allIds {5} gives unknown {7}, and the message lists 7.
            int[] unknown = compIds.Except(allIds).ToArray();
            if (unknown.Any())
            {
                throw new InvalidOperationException($"Elementy {string.Join(", ", unknown)} nie zostały wczytane przez InitializeForEmployee.");
            }
        }
    }
}
