/*
 * Keeps a page-level cache of employee HR component values for the new-employee wizard, with one
 * value per component in one dictionary and a list of values per component in another.
 * SaveWizardHrData writes incoming data into those caches, notifies the view if anything changed,
 * and then clears the change flags. ReadWizardHrData turns the cache back into WizardHrData, first
 * re-dating components from the cached employment begin. The typed GetHrData and SetHrData helpers
 * read and write single-component attributes through HrDataNamesMapping. They only see what has
 * already been saved into the cache.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Mvvm.POCO;
using Microsoft.Practices.ServiceLocation;
using PrilaDex.CMN.Interfaces.Defs.DataUsages;
using PrilaDex.Common.Styles.Generic.Services;
using PrilaDex.CurrencyServices;
using PrilaDex.Payroll.BusinessLayer;
using PrilaDex.Payroll.Interfaces.Business;

namespace PrilaDex.Payroll.Common.ApplicationLayer.NewEmployeeWizard
{
    /// <summary>
    /// Holds wizard data for view models; the initialization members of IWizardHrDataStorage are
    /// not supported here and throw NotSupportedException.
    /// </summary>
    public abstract class BaseVmAsDictAndDataStorage : BaseVmAsDictStorage, IWizardHrDataStorage
    {
        /// <summary>
        /// Set from the incoming data on every SaveData call.
        /// </summary>
        protected int empId;

        public Action<int?, int?> ReloadData; // employee id, packet id

        /// <summary>
        /// One cached value per component id, written by WriteSingle and read by ReadSingle and the
        /// GetHrData and SetHrData helpers.
        /// </summary>
        protected internal readonly Dictionary<int, WizardComponentValue> singleComponent
            = new Dictionary<int, WizardComponentValue>();

        /// <summary>
        /// A list of cached values per component id, replaced as a whole by WriteMultiple whenever
        /// it differs from the incoming set.
        /// </summary>
        protected internal readonly Dictionary<int, List<WizardComponentValue>> multipleComponent
            = new Dictionary<int, List<WizardComponentValue>>();

        /// <summary>
        /// Set by writes and removals; together with the base dictsChanged flag it decides whether
        /// SaveWizardHrData raises property changes, and ResetChangedStatus clears all three.
        /// </summary>
        protected bool singleDataChanged;
        protected bool multipleDataChanged;

        protected BaseVmAsDictAndDataStorage(ISageMessageBoxService sageMessageBoxService) : base(sageMessageBoxService)
        {
        }

        public DateRange EmploymentDates
        {
            get
            {
                // If component 8489 is not cached, the range is unbounded;
                // UpdateComponentWithDates reads MinValue as "no begin" and skips re-dating.
                if (
                    !singleComponent.TryGetValue(
                        8489, out var zatr))
                    return new DateRange(DateTime.MinValue, DateTime.MaxValue);
                return new DateRange(zatr.Begin, zatr.End);
            }
        }

        public EmplData EmployeeIdData
        {
            get
            {
                // Built only from cached values, so a name or identifier that was never saved
                // comes back from a null HrDataValue.
                return new EmplData
                {
                    Name1 = GetHrData(HrDataName.Imie).StringValue,
                    Name2 = GetHrData(HrDataName.DrugieImie).StringValue,
                    Surname = GetHrData(HrDataName.Nazwisko).StringValue,
                    Pesel = GetHrData(HrDataName.Pesel).StringValue
                };
            }
        }

        public virtual WizardHrData ReadWizardHrData(int[] compIds)
        {
            // Reads every cached component id; reading can change the cached values in place,
            // because UpdateComponentWithDates sets their dates and first attribute.
            return new WizardHrData
            {
                SingleValues = singleComponent.Keys.ToDictionary(x => x, ReadSingle),
                MultipleValues = multipleComponent.Keys.ToDictionary(x => x, ReadMultiple)
            };
        }

        private HrDataComponentValue ReadSingle(int compId)
        {
            var comp = singleComponent[compId];
            UpdateComponentWithDates(new List<WizardComponentValue> { comp }, compId);
            // AddOrUpdateAttribute's result is assigned back on each pass, so the value returned
            // holds every cached attribute.
            var hrDataComponentValue = HrDataComponentValue.CreateForUpdate(compId,
                new DateRange(comp.Begin, comp.End));
            foreach (var attr in comp.Attributes)
            {
                hrDataComponentValue =
                    hrDataComponentValue.AddOrUpdateAttribute(attr.Key, attr.Value);
            }

            return hrDataComponentValue;
        }

        private HrDataComponentValue[] ReadMultiple(int compId)
        {
            var comp = multipleComponent[compId];
            UpdateComponentWithDates(comp, compId);
            // Each cached entry keeps its own range and packet id in the read value.
            return comp
                .Select(x => HrDataComponentValue.CreateForRead(
                    compId,
                    x.Attributes.Select(y => new HrDataAttribute(y.Key, y.Value)),
                    new DateRange(x.Begin, x.End),
                    x.PacketId,
                    false))
                .ToArray();
        }

        private void UpdateComponentWithDates(List<WizardComponentValue> values, int compId)
        {
            // An existing employee uses the list of components to close; a new employee uses every
            // component that has a date-update definition.
            var compsForUpdate = IsForExistingEmployee
                ? WizardConfiguration.CompIdsWhichShouldBeClosedForExistingEmployee
                : WizardConfiguration.CompIdToDateUpdateDefinition.Keys.ToArray();

            // EmploymentDates has a MinValue begin both when component 8489 is missing and when
            // its begin was never set; in either case the values keep their own dates.
            if (EmploymentDates.Begin == DateTime.MinValue || !compsForUpdate.Contains(compId))
                return;

            var comp = WizardHrDataStorage.CreateUpdateComp(compId, EmploymentDates.Begin);

            foreach (var value in values)
            {
                // Empty entries stay empty, so a cleared component is not brought back with only a
                // date attribute.
                if (!value.Attributes.Any())
                    continue;

                value.Begin = comp.Range.Begin;
                value.End = comp.Range.End;

                // Only the first attribute of the generated update component is copied, and it
                // overwrites any cached value under the same data id.
                var attr = comp.Attributes.FirstOrDefault();
                if (attr != null)
                    value.Attributes[attr.DataId] = attr.Value;
            }
        }

        /// <summary>
        /// A page holds only what the wizard model writes into it; components are read by the
        /// shared storage, so a page takes no part in initialization.
        /// </summary>
        public void InitializeForEmployee(int[] allUsedCompIds, DateRange range)
        {
            throw new NotSupportedException();
        }

        public bool UpdateEmploymentRelatedDates(int[] compIdsToUpdate, DateTime date)
        {
            throw new NotSupportedException();
        }

        public string GetDataName(int compId)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Drops the cached values of the components from the page.
        /// </summary>
        public bool RemoveAllValues(int[] compIds)
        {
            // Uses |= so a compId that is absent from both dictionaries does not clear a flag set
            // by an earlier id. No notification is raised here; the flags wait for the next
            // SaveWizardHrData.
            foreach (var compId in compIds)
            {
                singleDataChanged |= singleComponent.Remove(compId);
                multipleDataChanged |= multipleComponent.Remove(compId);
            }

            return true;
        }

        public virtual bool SaveWizardHrData(WizardHrData wizardHrData)
        {
            // Writing must come before the notification check, and the reset must come after it;
            // resetting first would clear the flags and no property change would ever be raised.
            SaveData(wizardHrData);

            RaisePropertyChangedIfNeeded();

            ResetChangedStatus();
            return true;
        }

        protected void SaveData(WizardHrData wizardHrData)
        {
            empId = wizardHrData.EmpId;
            foreach (var singleValue in wizardHrData.SingleValues)
            {
                WriteSingle(singleValue.Value, singleValue.Key);
            }

            foreach (var multipleValue in wizardHrData.MultipleValues)
            {
                WriteMultiple(multipleValue.Value, multipleValue.Key);
            }
        }

        private void RaisePropertyChangedIfNeeded()
        {
            if (singleDataChanged || multipleDataChanged || dictsChanged)
            {
                RaiseAllPropertiesChanged();
            }
        }

        protected void ResetChangedStatus()
        {
            singleDataChanged = false;
            multipleDataChanged = false;
            dictsChanged = false;
        }

        private void WriteSingle(HrDataComponentValue value, int compId)
        {
            if (!singleComponent.ContainsKey(compId))
            {
                // A first write always counts as a change, even if the value that follows is
                // invalid and the method returns early.
                singleComponent[compId] = new WizardComponentValue
                {
                    CompId = compId,
                    Begin = DateTime.MinValue,
                    End = DateTime.MaxValue,
                };
                singleDataChanged = true;
            }

            // An invalid incoming value clears a cached component that has attributes, giving it
            // an empty open range. It is ignored when the cached component is already empty.
            if (!value.IsValidForUpdate() && singleComponent[compId].Attributes.Any())
            {
                singleComponent[compId] = new WizardComponentValue
                {
                    CompId = compId,
                    Begin = DateTime.MinValue,
                    End = DateTime.MaxValue,
                };
                singleDataChanged = true;
                return;
            }
            else if (!value.IsValidForUpdate() && !singleComponent[compId].Attributes.Any())
            {
                return;
            }

            // Merges rather than replaces: cached attributes are copied first and incoming ones
            // overwrite them per data id. For example, cached {A:1, B:2} with incoming {B:3} gives
            // {A:1, B:3}.
            var vmValue = new WizardComponentValue
            {
                CompId = value.CompId,
                Begin = value.Range.Begin,
                End = value.Range.End,
                Attributes = singleComponent[compId].Attributes.ToDictionary(x => x.Key, x => x.Value),
            };

            foreach (var attribute in value.Attributes)
            {
                vmValue.Attributes[attribute.DataId] = attribute.Value;
            }

            // A MinValue end is stored as open-ended (MaxValue), so that it matches the default
            // entry and GetHrComponentEnd returns null for both.
            if (vmValue.End == DateTime.MinValue)
                vmValue.End = DateTime.MaxValue;
            // The entry is replaced and flagged only when it differs, so saving the same data
            // twice raises no notification.
            if (!vmValue.Equals(singleComponent[compId]))
            {
                singleComponent[compId] = vmValue;
                singleDataChanged = true;
            }
        }

        private void WriteMultiple(IEnumerable<HrDataComponentValue> values, int compId)
        {
            if (!multipleComponent.ContainsKey(compId))
            {
                multipleComponent[compId] = new List<WizardComponentValue>();
                multipleDataChanged = true;
            }

            var vmValues = multipleComponent[compId];
            // An empty incoming set clears a non-empty cache entry, and it does nothing when the
            // entry is already empty.
            if (!values.Any() && vmValues.Any())
            {
                multipleComponent[compId] = new List<WizardComponentValue>();
                multipleDataChanged = true;
                return;
            }

            if (!values.Any() && !vmValues.Any())
            {
                return;
            }

            //No changes detected.
            if (values.Count() == vmValues.Count() && values.All(x => vmValues.Count(y => y.Equals(x)) == 1)
                                                   && vmValues.All(x => values.Count(y => x.Equals(y)) == 1))
            {
                return;
            }

            // The list is rebuilt from the incoming values with their own packet ids and ranges;
            // earlier cached attributes are not merged in.
            multipleComponent[compId] = values.Select(x => new WizardComponentValue
            {
                CompId = x.CompId,
                PacketId = x.PacketId,
                Begin = x.Range.Begin,
                End = x.Range.End,
                Attributes = x.Attributes.ToDictionary(y => y.DataId, y => y.Value),
            }).ToList();

            multipleDataChanged = true;
        }

        public virtual void RaiseAllPropertiesChanged()
        {
            // Uses the DevExpress POCO extension to raise change notifications for the view
            // model's properties.
            this.RaisePropertiesChanged();
        }

        /// <summary>
        ///Attention! this method does not ask DB for missing value, returns just what it has in cached data. It has to be loaded via special methods first.
        /// </summary>
        protected internal HrDataValue GetHrData(HrDataName name)
        {
            return GetHrData(HrDataNamesMapping.DataIds[name]);
        }

        /// <summary>
        ///Attention! this method does not ask DB for missing value, returns just what it has in cached data. It has to be loaded via special methods first
        /// </summary>
        protected internal HrDataValue GetHrData(HrDataId dataId)
        {
            // If the component is not cached, the result is a value made from a null string, not
            // an exception.
            return singleComponent.ContainsKey(dataId.CompId)
                ? singleComponent[dataId.CompId].GetHrData(dataId)
                : HrDataValue.From((string)null);
        }

        /// <summary>
        ///Attention! this method does not ask DB for missing value, returns just what it has in cached data. It has to be loaded via special methods first
        /// </summary>
        protected internal DictionaryElement GetHrDataDict(HrDataName name)
        {
            return GetHrDataDict(GetHrData(name));
        }

        /// <summary>
        ///Attention! this method does not ask DB for missing value, returns just what it has in cached data. It has to be loaded via special methods first
        /// </summary>
        protected internal DictionaryElement GetHrDataDict(HrDataValue dataValue)
        {
            // Looks the element up in the dictionary for the value's DictId and returns null when
            // no element has a matching ValueId.
            return GetDict(dataValue.DictId).FirstOrDefault(x => x.ValueId == dataValue.ElementId);
        }

        protected internal void SetHrData(HrDataName name, string value)
        {
            SetHrData(name, HrDataValue.From(value));
        }

        protected internal void SetHrData(HrDataName name, DateTime? value)
        {
            SetHrData(name, HrDataValue.From(value));
        }

        protected internal void SetHrData(HrDataName name, double value)
        {
            SetHrData(name, HrDataValue.From(value));
        }

        protected internal void SetHrData(HrDataName name, DictionaryElement value)
        {
            var dataId = HrDataNamesMapping.DataIds[name];
            // The component must already be cached; the dictionary indexer throws
            // KeyNotFoundException otherwise, and the same holds for every SetHr helper below.
            singleComponent[dataId.CompId].SetHrData(dataId.AttrId, value);
        }

        protected internal void SetHrData(HrDataName name, HrDataValue value)
        {
            var dataId = HrDataNamesMapping.DataIds[name];
            singleComponent[dataId.CompId].Attributes[dataId] = value;
        }

        protected internal void SetHrData(HrDataId dataId, HrDataValue value)
        {
            singleComponent[dataId.CompId].Attributes[dataId] = value;
        }

        protected internal void SetHrComponentBegin(HrDataName anyCompDataName, DateTime? begin)
        {
            var dataId = HrDataNamesMapping.DataIds[anyCompDataName];
            // A null begin is stored as MinValue, which GetHrComponentBegin turns back into null.
            singleComponent[dataId.CompId].Begin = begin ?? DateTime.MinValue;
        }

        protected internal void SetHrComponentEnd(HrDataName anyCompDataName, DateTime? end)
        {
            var dataId = HrDataNamesMapping.DataIds[anyCompDataName];
            // A null end is stored as MaxValue, the open-ended marker that WriteSingle also uses.
            singleComponent[dataId.CompId].End = end ?? DateTime.MaxValue;
        }

        protected internal DateTime? GetHrComponentBegin(HrDataName anyCompDataName)
        {
            var dataId = HrDataNamesMapping.DataIds[anyCompDataName];
            if (!singleComponent.ContainsKey(dataId.CompId))
                return null;
            var date = singleComponent[dataId.CompId].Begin;
            // MinValue is the "unset" marker, so it is reported as null.
            if (date != DateTime.MinValue)
            {
                return date;
            }

            return null;
        }

        protected internal DateTime? GetHrComponentEnd(HrDataName anyCompDataName)
        {
            var dataId = HrDataNamesMapping.DataIds[anyCompDataName];
            if (!singleComponent.ContainsKey(dataId.CompId))
                return null;
            var date = singleComponent[dataId.CompId].End;
            // Both MinValue and MaxValue mean there is no real end date, so both give null.
            if (date != DateTime.MinValue && date != DateTime.MaxValue)
            {
                return date;
            }

            return null;
        }

        private Dictionary<TKey, TValue> MergeDictionaries<TKey, TValue>(params Dictionary<TKey, TValue>[] dict)
        {
            // ToDictionary throws ArgumentException if two of the dictionaries share a key.
            return dict.SelectMany(x => x).ToDictionary(pair => pair.Key, pair => pair.Value);
        }


        public static string HoursToStringTime(double dailyNorm)
        {
            var timeSpan = TimeSpan.FromHours(dailyNorm);
            // Whole days are folded back into hours, so 25.5 gives 1 day, 1 hour and 30 minutes,
            // which becomes "25:30".
            var hourToText = (timeSpan.Days * 24 + timeSpan.Hours).ToString();
            var minutesToText = timeSpan.Minutes.ToString();
            // Minutes are padded to two digits; 7.5 hours gives 30 minutes and "7:30", and 7.1
            // hours gives 6 minutes and "7:06".
            if (minutesToText.Length == 1)
                minutesToText = "0" + minutesToText;
            return hourToText + ":" + minutesToText;
        }

        public static double StringTimeToHours(string dailyNorm)
        {
            // Null or empty text means zero hours.
            if (string.IsNullOrEmpty(dailyNorm))
                return 0;
            // The text needs at least two colon-separated integers; int.Parse throws on
            // non-numeric parts, and with no colon the second index is out of range. For example,
            // "7:30" gives 7 hours and 30 minutes, which is 7.5 hours.
            var totalMinutes = dailyNorm.Split(':').Select(int.Parse).ToArray();
            var timeSpan = new TimeSpan(totalMinutes[0], totalMinutes[1], 0);
            return timeSpan.TotalHours;
        }
    }
}
