/*
 * Sorts HR component ids for the new-employee wizard into individual, global and progi groups,
 * then reads and writes their values through a lazily created IHrDataStorage inside bulk-operation
 * tokens. InitializeForEmployee has to run first, because it sets the date range and fills the id
 * lists that the read, save and remove methods rely on. Components listed in
 * WizardConfiguration.ComponentsWithAllValuesEdited are handled as whole value lists: those
 * flagged true use the full min-to-max range, those flagged false use the employee range. Every
 * other component is handled as one value. UpdateEmploymentRelatedDates reuses the save path with
 * writers that only update existing values, and EmploymentDates follows the employment start
 * component.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PrilaDex.Payroll.BusinessLayer;
using PrilaDex.Payroll.Interfaces.Business;
using PrilaDex.Payroll.Interfaces.Business.Enums;

namespace PrilaDex.Payroll.Common.ApplicationLayer.NewEmployeeWizard
{
    public partial class WizardHrDataStorage : IWizardHrDataStorage
    {
        /// <summary>
        /// Its last value in the employee range sets EmploymentDates during initialization, and
        /// saving it with a non-default range refreshes them.
        /// </summary>
        private const int EmploymentStartDateCompId = 8489;

        private readonly Lazy<IHrDataStorage> storage;
        /// <summary>
        /// Filled during initialization and read by GetDataName, so asking for an id that was never
        /// initialized throws KeyNotFoundException.
        /// </summary>
        private readonly Dictionary<int, string> titles = new Dictionary<int, string>();

        /// <summary>
        /// An id goes either to individual or to globalOrProgi, and globalOrProgi holds exactly the
        /// ids of global plus progi.
        /// </summary>
        private List<int> individual = new List<int>();
        private List<int> global = new List<int>();
        private List<int> progi = new List<int>();
        private List<int> globalOrProgi = new List<int>();

        /// <summary>
        /// Stays null until the first InitializeForEmployee call, and after that it is the range
        /// for the bulk tokens in read, save and remove.
        /// </summary>
        private DateRange range;

        /// <summary>
        /// Every id sorted since the last reset, so that a repeated call with the same range skips
        /// the ids it already knows.
        /// </summary>
        private IEnumerable<int> allIds => individual.Concat(globalOrProgi);

        public DateRange EmploymentDates { get; private set; }

        public WizardHrDataStorage(Lazy<IHrDataStorage> storage)
        {
            this.storage = storage;
        }

        public void InitializeForEmployee(int[] allUsedCompIds, DateRange range)
        {
            int[] idsToRead;
            // With the same range the call only adds to what is stored: if {1,2} were loaded and
            // {2,3} now arrive, only 3 is read and sorted.
            if (this.range != null && this.range.Equals(range))
            {
                idsToRead = allUsedCompIds.Except(allIds).ToArray();
            }
            else
            {
                // A new or first range discards the earlier sorting, while titles keep their old
                // entries and are overwritten as ids are read again.
                this.range = range ?? throw new ArgumentNullException("'range' nie może być nullem.");
                idsToRead = allUsedCompIds.ToArray();

                individual.Clear();
                global.Clear();
                progi.Clear();
                globalOrProgi.Clear();
            }

            // Returning early leaves EmploymentDates as the previous call set them.
            if (!idsToRead.Any())
            {
                return;
            }

            var dateRange = new DateRange(DateTime.Today, DateTime.Today);
            // The component names and types are read in a bulk session over today's date only,
            // whatever the employee range is.
            using (storage.Value.StartBulkOperations(idsToRead, dateRange))
            {
                foreach (int id in idsToRead)
                {
                    titles[id] = storage.Value.GetComponentName(id);

                    if (storage.Value.GetComponentType(id) == HrValueFromType.Individual)
                    {
                        individual.Add(id);
                    }
                    else
                    {
                        globalOrProgi.Add(id);
                        if (storage.Value.IsProgiComponent(id))
                        {
                            progi.Add(id);
                        }
                        else
                        {
                            global.Add(id);
                        }
                    }
                }
            }

            // Read after the sorting token is disposed, against the employee range; if there is no
            // value, GetEmploymentDates returns an open MinValue..MaxValue range.
            HrDataComponentValue empComponent = storage.Value.ReadLastComponentValueOrNull(EmploymentStartDateCompId, this.range);
            EmploymentDates = GetEmploymentDates(empComponent);
        }

        public WizardHrData ReadWizardHrData(int[] compIds)
        {
            CheckIdsForError(compIds);

            // Splits the configured ids by flag: true means all values are read and written over
            // the full range, false means within the employee range.
            var edited = WizardConfiguration.ComponentsWithAllValuesEdited.Where(x => x.Value).Select(x => x.Key);
            var notEdited = WizardConfiguration.ComponentsWithAllValuesEdited.Where(x => !x.Value).Select(x => x.Key);

            var hrData = new WizardHrData();

            // This token covers every requested id in the employee range, and the read path always
            // disposes it with false.
            HrDataOperationToken token = storage.Value.StartBulkOperations(compIds, range);

            // Each requested individual id gets an entry: its last value read without a date
            // filter, or an empty update value when it has none.
            var singleIndividual = compIds.Except(WizardConfiguration.ComponentsWithAllValuesEdited.Keys)
                .Intersect(individual)
                .Select(compId => new Tuple<int, HrDataComponentValue>(
                    compId, 
                    storage.Value.ReadLastComponentValueOrNull(compId, null) ??
                        HrDataComponentValue.CreateForUpdate(compId)))
                .ToArray();

            var singleGlobalOrProgi = new List<Tuple<int, HrDataComponentValue>>();
            // For global and progi ids the employee's own value is preferred over a global one, as
            // ReadProgi and ReadGlobal choose.
            foreach (int id in compIds.Except(WizardConfiguration.ComponentsWithAllValuesEdited.Keys)
                .Intersect(globalOrProgi))
            {
                IEnumerable<HrDataComponentValue> allValues = storage.Value.ReadComponent(id, null);

                HrDataComponentValue value = progi.Contains(id) ? ReadProgi(allValues) : ReadGlobal(allValues);
                singleGlobalOrProgi.Add(new Tuple<int, HrDataComponentValue>(id, value ?? HrDataComponentValue.CreateForUpdate(id)));
            }

            // Ids flagged false are read within the open session over the employee range.
            var multipleValues = compIds.Intersect(notEdited);
            hrData.MultipleValues = multipleValues.ToDictionary(
                compId => compId, 
                compId => storage.Value.ReadComponent(compId, null).ToArray());

            hrData.SingleValues = singleIndividual.Concat(singleGlobalOrProgi)
                .ToDictionary(x => x.Item1, x => x.Item2);

            int[] multipleValuesMinMax = compIds.Intersect(edited).ToArray();
            // Ids flagged true need a full-range session, and only when the current range is
            // narrower is the token replaced. The indexer then adds these ids beside the
            // false-flagged ones.
            if (multipleValuesMinMax.Any() && !range.IsFromMinToMax)
            {
                token.Dispose(false);
                token = storage.Value.StartBulkOperations(multipleValuesMinMax, DateRange.FromMinToMax);
            }

            foreach (int id in multipleValuesMinMax)
            {
                hrData.MultipleValues[id] = storage.Value.ReadComponent(id, null).ToArray();
            }

            token.Dispose(false);

            return hrData;
        }

        /// <summary>
        /// Returns the first non-global value. When every value is global it returns the
        /// second-to-last one: for [A,B,C] reversing gives [C,B,A], skipping one leaves B. A single
        /// value gives null, and the callers treat that as having no value.
        /// </summary>
        private HrDataComponentValue ReadProgi(IEnumerable<HrDataComponentValue> allValues)
        {
            HrDataComponentValue personalProgi = allValues.FirstOrDefault(x => !x.IsGlobal);
            if (personalProgi != null)
            {
                return personalProgi;
            }

            return allValues.Reverse().Skip(1).FirstOrDefault();
        }

        /// <summary>
        /// Prefers the last non-global value, then falls back to the last value of any kind, and
        /// returns null when the list is empty.
        /// </summary>
        private HrDataComponentValue ReadGlobal(IEnumerable<HrDataComponentValue> allValues)
        {
            return allValues.LastOrDefault(x => !x.IsGlobal) ?? allValues.LastOrDefault();
        }

        public bool SaveWizardHrData(WizardHrData wizardHrData)
        {
            return SaveWizardHrDataInternal(wizardHrData, WriteIndividual, WriteAllValues);
        }

        /// <summary>
        /// Order of writes: individual single values, the employment dates, lists flagged false,
        /// global and progi single values, and last the lists flagged true. The first failed write
        /// disposes the token with false and returns false, so no later group is attempted.
        /// </summary>
        private bool SaveWizardHrDataInternal(WizardHrData wizardHrData,
            Func<HrDataComponentValue, bool> writeIndividual,
            Func<HrDataComponentValue[], int, bool> writeAll)
        {
            // When there is nothing to save the method returns true without touching storage.
            int[] idsToSave = wizardHrData.AllIds;
            if (!idsToSave.Any())
            {
                return true;
            }

            CheckIdsForError(idsToSave);

            var edited = WizardConfiguration.ComponentsWithAllValuesEdited.Where(x => x.Value).Select(x => x.Key);
            var notEdited = WizardConfiguration.ComponentsWithAllValuesEdited.Where(x => !x.Value).Select(x => x.Key);

            HrDataOperationToken token = storage.Value.StartBulkOperations(idsToSave, range);

            IEnumerable<int> singleIndividualCompIds = idsToSave.Intersect(individual);
            // All stops at the first write that fails.
            if (!wizardHrData.SingleValues.Where(x => singleIndividualCompIds.Contains(x.Key))
                    .All(x => writeIndividual(x.Value)))
            {
                token.Dispose(false);
                return false;
            }

            // EmploymentDates changes here, before the later groups are written, so it stays
            // changed even if a later write fails.
            if (wizardHrData.SingleValues.TryGetValue(EmploymentStartDateCompId, out HrDataComponentValue empComponent)
                && !empComponent.Range.IsDefault)
            {
                EmploymentDates = GetEmploymentDates(empComponent);
            }

            IEnumerable<int> multipleWithLimitedRangeCompIds = idsToSave.Intersect(notEdited);
            if (!wizardHrData.MultipleValues
                .Where(x => multipleWithLimitedRangeCompIds.Contains(x.Key))
                .All(x => writeAll(x.Value, x.Key)))
            {
                token.Dispose(false);
                return false;
            }

            IEnumerable<int> singleGlobalCompIds = idsToSave.Intersect(globalOrProgi);
            foreach (KeyValuePair<int,HrDataComponentValue> valueToSave in wizardHrData.SingleValues.Where(x => singleGlobalCompIds.Contains(x.Key)))
            {
                IEnumerable<HrDataComponentValue> allValues = storage.Value.ReadComponent(valueToSave.Key, null);

                HrDataComponentValue current = progi.Contains(valueToSave.Key) ? ReadProgi(allValues) : ReadGlobal(allValues);
                // Uses the later of the current value's begin and range.Begin; when there is no
                // current value this is range.Begin.
                DateTime currentBeginDate = current?.Range.Begin ?? DateTime.MinValue;
                DateTime beginDate = currentBeginDate < range.Begin ? range.Begin : currentBeginDate;
                // With no current value, a value that is valid for add is appended, and one that
                // is not valid counts as success without a write.
                bool success = current == null
                    ? !valueToSave.Value.IsValidForAdd() || storage.Value.AppendComponentValue(valueToSave.Value, null, false)
                    : progi.Contains(valueToSave.Key)
                        ? storage.Value.UpdateProgiComponent(valueToSave.Value, beginDate, 1, 1) 
                        : storage.Value.UpdateGlobalComponent(valueToSave.Value, beginDate);

                if (!success)
                {
                    token.Dispose(false);
                    return false;
                }
            }

            int[] multipleWithMinMaxRangeCompIds = idsToSave.Intersect(edited).ToArray();
            if (multipleWithMinMaxRangeCompIds.Any() && !range.IsFromMinToMax)
            {
                // The employee-range token is closed with true, as on success, before a full-range
                // token opens for the remaining lists.
                token.Dispose(true);
                token = storage.Value.StartBulkOperations(multipleWithMinMaxRangeCompIds, DateRange.FromMinToMax);
            }

            if (!wizardHrData.MultipleValues
                .Where(x => multipleWithMinMaxRangeCompIds.Contains(x.Key))
                .All(x => writeAll(x.Value, x.Key)))
            {
                token.Dispose(false);
                return false;
            }

            // The result of disposing the last token is the result of the save.
            return token.Dispose(true);
        }

        /// <summary>
        /// A component with no values gets the new one appended, or skipped when it is not valid
        /// for add; otherwise its last value is overwritten.
        /// </summary>
        private bool WriteIndividual(HrDataComponentValue value)
        {
            if (storage.Value.CountComponentValues(value.CompId, null) <= 0)
            {
                return !value.IsValidForAdd() || storage.Value.AppendComponentValue(value, null, false);
            }

            return storage.Value.UpdateLastComponentValue(value, null);
        }

        /// <summary>
        /// Replaces the whole list: if the removal fails nothing is appended, and an empty array
        /// just clears the component.
        /// </summary>
        private bool WriteAllValues(IEnumerable<HrDataComponentValue> values, int compId)
        {
            if (!storage.Value.RemoveAllComponentValues(compId, null))
            {
                return false;
            }

            return !values.Any() || storage.Value.AppendComponentValues(values, null);
        }

        /// <summary>
        /// Wraps each id in an update value, puts configured ids into MultipleValues and the others
        /// into SingleValues, then saves with writers that leave components without values
        /// untouched.
        /// </summary>
        public bool UpdateEmploymentRelatedDates(int[] compIdsToUpdate, DateTime date)
        {
            var hrDataToWrite = new WizardHrData();

            foreach (int compId in compIdsToUpdate)
            {
                HrDataComponentValue updateComp = CreateUpdateComp(compId, date);

                if (WizardConfiguration.ComponentsWithAllValuesEdited.Keys.Contains(compId))
                {
                    hrDataToWrite.MultipleValues[compId] = new[] { updateComp };
                }
                else
                {
                    hrDataToWrite.SingleValues[compId] = updateComp;
                }
            }

            return SaveWizardHrDataInternal(hrDataToWrite, UpdateIndividual, UpdateAllValues);
        }

        private bool UpdateAllValues(HrDataComponentValue[] values, int compId)
        {
            // Overwrites every existing value, by its index, with the first supplied value; a
            // component with no values returns true.
            IEnumerable<HrDataComponentValue> existingValues = storage.Value.ReadComponent(compId, null);
            int index = 0;
            foreach (HrDataComponentValue value in existingValues)
            {
                if (!storage.Value.UpdateComponentValue(values.First(), index, null))
                {
                    return false;
                }

                index++;
            }

            return true;
        }

        private bool UpdateIndividual(HrDataComponentValue value)
        {
            // The || stops early, so a component with no values counts as success and nothing is
            // written to it.
            return storage.Value.CountComponentValues(value.CompId, null) == 0 ||
                   storage.Value.UpdateLastComponentValue(value, null);
        }

        public string GetDataName(int compId)
        {
            return titles[compId];
        }

        private DateRange GetEmploymentDates(HrDataComponentValue empComponent)
        {
            // The employment end date comes from the attribute that HrDataNamesMapping maps to
            // HrDataName.DataZakonczeniaStosunkuPracy.
            HrDataId empEndDataId = HrDataNamesMapping.DataIds[HrDataName.DataZakonczeniaStosunkuPracy];

            // With a null component or a missing attribute the range stays open at that end.
            DateTime begin = empComponent?.Range.Begin ?? DateTime.MinValue;
            DateTime end = empComponent
                ?.Attributes.FirstOrDefault(x => x.DataId == empEndDataId)?.Value.DateValue
                ?? DateTime.MaxValue;

            return new DateRange(begin, end);
        }

        /// <summary>
        /// Without a definition the range runs from newDate to MaxValue. With one, a missing
        /// UpdateBegin gives MinValue and a missing UpdateEnd gives MaxValue, and UpdateAttr, when
        /// set, writes a date attribute under AttrId.
        /// </summary>
        public static HrDataComponentValue CreateUpdateComp(int compId, DateTime newDate)
        {
            bool hasDefinition = WizardConfiguration.CompIdToDateUpdateDefinition.TryGetValue(compId, out DateUpdateDefinition definition);
            if (!hasDefinition)
            {
                return HrDataComponentValue.CreateForUpdate(compId, new DateRange(newDate, DateTime.MaxValue));
            }

            DateTime begin = definition.UpdateBegin?.Invoke(newDate) ?? DateTime.MinValue;
            DateTime end = definition.UpdateEnd?.Invoke(newDate) ?? DateTime.MaxValue;
            HrDataComponentValue result = HrDataComponentValue.CreateForUpdate(compId, new DateRange(begin, end));
            if (definition.UpdateAttr != null)
            {
                DateTime value = definition.UpdateAttr(newDate);
                // The result of AddOrUpdateAttribute is assigned back to result, so it carries the
                // added attribute.
                result = result.AddOrUpdateAttribute(definition.AttrId, HrValueType.Date, HrDataValue.From(value));
            }

            return result;
        }

        public bool RemoveAllValues(int[] compIds)
        {
            HrDataOperationToken token = storage.Value.StartBulkOperations(compIds, range);

            // Any stops at the first failed removal; the token is then disposed with false and the
            // later ids are not removed.
            if (compIds.Any(x => !storage.Value.RemoveAllComponentValues(x, null)))
            {
                token.Dispose(false);
                return false;
            }

            return token.Dispose(true);
        }
    }
}
