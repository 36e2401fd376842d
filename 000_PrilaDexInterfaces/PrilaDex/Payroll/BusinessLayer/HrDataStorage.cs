/*
 * Reads and changes one employee's HR component values through HR managers made by a factory. Most
 * operations load the single component they need through Load, read rows or write attributes with
 * HrComponentStorage's helpers, and then save at once. Between StartBulkOperations and
 * FinishBulkOperations, one manager loaded with several components is kept in bulkMgr. While it is
 * set, Mgr hands it out, Load with a null range reuses its loaded component, and Save skips
 * saving, so the commit saves everything together. A failed load, a missing value or a failed save
 * shows a Polish message through showError.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PrilaDex.Payroll.Interfaces.Business;
using PrilaDex.Payroll.Interfaces.Business.Enums;

namespace PrilaDex.Payroll.BusinessLayer
{
    /// <summary>
    /// Reads and writes an employee's HR component values through the HR manager; failures are
    /// reported through showError.
    /// </summary>
    public class HrDataStorage : IHrDataStorage
    {
        private readonly int empId;
        private readonly Func<IHRMgr> hrMgrFactory;
        private readonly Action<string> showError;
        private IHRMgr bulkMgr;

        public HrDataStorage(int idEmployee, Func<IHRMgr> getHrMgrFunc, Action<string> showErrorMessage)
        {
            this.empId = idEmployee;
            this.hrMgrFactory = getHrMgrFunc;
            this.showError = showErrorMessage;
        }

        public HrDataOperationToken StartBulkOperations(int[] compIds, DateRange range)
        {
            var hrMgr = hrMgrFactory();
            HrComponentStorage.LoadValues(hrMgr, empId, compIds, range);
            bulkMgr = hrMgr;
            // The token only holds a callback to FinishBulkOperations. A second start replaces
            // bulkMgr without saving the first one.
            return new HrDataOperationToken(commit => FinishBulkOperations(commit));
        }

        public bool FinishBulkOperations(bool commit = false)
        {
            var hrMgr = bulkMgr;
            // bulkMgr is cleared before Save so that Save really calls SaveValues. Without commit
            // nothing is saved and the result is true.
            bulkMgr = null;
            return !commit || Save(hrMgr);
        }

        public string GetComponentName(int compId)
        {
            // When the component cannot be loaded, the name is null, the type is Individual and
            // IsProgiComponent gives false.
            return Load(Mgr(), compId, null)?.GetName();
        }

        public HrValueFromType GetComponentType(int compId)
        {
            return Load(Mgr(), compId, null)?.GetValueFromType() ?? HrValueFromType.Individual;
        }

        public bool IsProgiComponent(int compId)
        {
            return Load(Mgr(), compId, null)?.IsProgi() ?? false;
        }

        public IEnumerable<HrDataComponentValue> ReadComponent(int compId, DateRange range)
        {
            var component = Load(Mgr(), compId, range);
            return component == null ? Enumerable.Empty<HrDataComponentValue>() : HrComponentStorage.ReadRows(component, compId);
        }

        public IEnumerable<HrDataComponentValue> ReadComponent(int compId)
        {
            return ReadComponent(compId, null);
        }

        public HrDataComponentValue ReadLastIndividualComponentValueOrNull(int compId)
        {
            // Reads over the whole range, or over the bulk one, and gives the last row not marked
            // global, or null.
            return ReadComponent(compId, null).LastOrDefault(x => !x.IsGlobal);
        }

        public HrDataComponentValue ReadLastComponentValueOrNull(int compId, DateRange range)
        {
            return ReadComponent(compId, range).LastOrDefault();
        }

        public int CountComponentValues(int compId, DateRange range)
        {
            return Load(Mgr(), compId, range)?.GetValuesCount() ?? 0;
        }

        public bool AppendComponentValues(IEnumerable<HrDataComponentValue> values, DateRange range)
        {
            // All stops at the first failure. Outside a bulk operation, each earlier append was
            // already saved on its own and stays saved. forced skips the duplicate-period check.
            return values.All(x => AppendComponentValue(x, range, true));
        }

        public bool UpdateLastComponentValue(HrDataComponentValue value, DateRange range)
        {
            var hrMgr = Mgr();
            var component = Load(hrMgr, value.CompId, range);
            if (component == null)
            {
                return false;
            }

            // Rows are 1-based, so the count is the index of the last value. A component with no
            // values is an error.
            int index = component.GetValuesCount();
            if (index <= 0)
            {
                showError($"Brak wartości elementu {component.GetName()} do zmiany.");
                return false;
            }

            // The period is moved only for a non-null, non-default range; otherwise only the
            // attributes change.
            if (value.Range != null && !value.Range.IsDefault)
            {
                component.SetPeriod(value.Range.Begin, value.Range.End, index);
            }

            return HrComponentStorage.WriteAttributes(component, index, value.Attributes) && Save(hrMgr);
        }

        public bool UpdateGlobalComponent(HrDataComponentValue value, DateTime begin)
        {
            var hrMgr = Mgr();
            var component = Load(hrMgr, value.CompId, null);
            if (component == null)
            {
                return false;
            }

            // Example: one row runs from the 1st to the 31st of a month and begin is the 10th.
            // That row is cut to end on the 9th, and a new row from the 10th to the 31st is added
            // after it. A row starting exactly on begin is overwritten instead. When no row starts
            // on or before begin, AddValue2 gets 0 and false, and the new row ends at
            // DateTime.MaxValue.
            var current = HrComponentStorage.ReadRows(component, value.CompId).LastOrDefault(x => x.Range.Begin <= begin);
            int index;
            if (current != null && current.Range.Begin == begin)
            {
                index = current.Index;
            }
            else
            {
                if (current != null)
                {
                    component.SetPeriod(current.Range.Begin, begin.AddDays(-1), current.Index);
                }

                int after = current?.Index ?? 0;
                index = component.AddValue2(after, after > 0, true, begin, current?.Range.End ?? DateTime.MaxValue);
            }

            return HrComponentStorage.WriteAttributes(component, index, value.Attributes) && Save(hrMgr);
        }

        public bool UpdateProgiComponent(HrDataComponentValue value, DateTime begin, int threshold, int thresholdsCount)
        {
            return UpdateGlobalComponent(value, begin);
        }

        public bool RemoveAllComponentValues(int compId, DateRange range)
        {
            var hrMgr = Mgr();
            var component = Load(hrMgr, compId, range);
            if (component == null)
            {
                return false;
            }

            // Deleting from the last index down keeps the indexes still to be deleted from
            // shifting. A failure stops the loop, leaving the earlier deletions unsaved.
            for (int i = component.GetValuesCount(); i >= 1; i--)
            {
                if (!component.DeleteValue(i))
                {
                    showError($"Nie udało się usunąć wartości elementu {component.GetName()}.");
                    return false;
                }
            }

            return Save(hrMgr);
        }

        public bool AppendComponentValue(HrDataComponentValue value, DateRange range, bool forced = false)
        {
            // This method takes its manager from the factory rather than through Mgr.
            var hrMgr = hrMgrFactory();
            var component = Load(hrMgr, value.CompId, range);
            if (component == null)
            {
                return false;
            }

            // Unless forced, a value whose range equals an existing row's range is refused.
            if (!forced && HrComponentStorage.ReadRows(component, value.CompId).Any(x => x.Range.Equals(value.Range)))
            {
                showError($"Wartość elementu {component.GetName()} w tym okresie już istnieje.");
                return false;
            }

            // The new value goes after the last one, and the attributes are written at the index
            // AddValue2 returns.
            int index = (int)component.AddValue2(component.GetValuesCount(), false, true, value.Range.Begin, value.Range.End);
            return HrComponentStorage.WriteAttributes(component, index, value.Attributes) && Save(hrMgr);
        }

        public bool UpdateComponentValue(HrDataComponentValue value, int index, DateRange range)
        {
            var hrMgr = hrMgrFactory();
            var component = Load(hrMgr, value.CompId, range);
            if (component == null)
            {
                return false;
            }

            if (index <= 0)
            {
                // A non-positive index means: find the row whose range equals range. If none
                // matches, the index stays 0 and the check below reports an error.
                index = HrComponentStorage.ReadRows(component, value.CompId).FirstOrDefault(x => x.Range.Equals(range))?.Index ?? 0;
            }

            if (index <= 0 || index > component.GetValuesCount())
            {
                showError($"Brak wartości elementu {component.GetName()} do zmiany.");
                return false;
            }

            return HrComponentStorage.WriteAttributes(component, index, value.Attributes) && Save(hrMgr);
        }

        private IHRMgr Mgr() => bulkMgr ?? hrMgrFactory();

        /// <summary>
        /// Within a bulk operation a null range takes the component already loaded.
        /// </summary>
        private IHRComponent Load(IHRMgr hrMgr, int compId, DateRange range)
        {
            IHRComponent component;
            // A non-null range, even during a bulk operation, reloads the given manager with this
            // component alone over that range. Outside a bulk operation, a null range means
            // DateRange.FromMinToMax.
            if (bulkMgr != null && range == null)
            {
                bulkMgr.GetComponent(out component, compId);
            }
            else
            {
                HrComponentStorage.LoadValues(hrMgr, empId, new[] { compId }, range ?? DateRange.FromMinToMax);
                hrMgr.GetComponent(out component, compId);
            }

            if (component == null)
            {
                showError($"Nie udało się wczytać elementu {compId}.");
            }

            return component;
        }

        private bool Save(IHRMgr hrMgr)
        {
            // Within a bulk operation the token's commit saves.
            if (bulkMgr != null || hrMgr.SaveValues())
            {
                return true;
            }

            showError("Nie udało się zapisać danych kadrowych.");
            return false;
        }
    }
}
