using System;
using System.Collections.Generic;
using System.Linq;
using PrilaDex.Payroll.Interfaces.Business;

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

        public HrDataStorage(int idEmployee, Func<IHRMgr> getHrMgrFunc, Action<string> showErrorMessage)
        {
            this.empId = idEmployee;
            this.hrMgrFactory = getHrMgrFunc;
            this.showError = showErrorMessage;
        }

        public IEnumerable<HrDataComponentValue> ReadComponent(int compId, DateRange range)
        {
            var component = Load(hrMgrFactory(), compId, range);
            return component == null ? Enumerable.Empty<HrDataComponentValue>() : HrComponentStorage.ReadRows(component, compId);
        }

        public bool AppendComponentValue(HrDataComponentValue value, DateRange range, bool forced = false)
        {
            var hrMgr = hrMgrFactory();
            var component = Load(hrMgr, value.CompId, range);
            if (component == null)
            {
                return false;
            }

            if (!forced && HrComponentStorage.ReadRows(component, value.CompId).Any(x => x.Range.Equals(value.Range)))
            {
                showError($"Wartość elementu {component.GetName()} w tym okresie już istnieje.");
                return false;
            }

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
                index = HrComponentStorage.ReadRows(component, value.CompId).FirstOrDefault(x => x.Range.Equals(range))?.Index ?? 0;
            }

            if (index <= 0 || index > component.GetValuesCount())
            {
                showError($"Brak wartości elementu {component.GetName()} do zmiany.");
                return false;
            }

            return HrComponentStorage.WriteAttributes(component, index, value.Attributes) && Save(hrMgr);
        }

        private IHRComponent Load(IHRMgr hrMgr, int compId, DateRange range)
        {
            hrMgr.FreeValues();
            hrMgr.FreeHRComponentsSet();
            hrMgr.SetEmpId(empId);
            hrMgr.AddHRComponent(compId);
            hrMgr.LoadValues(range.Begin, range.End);
            hrMgr.GetComponent(out IHRComponent component, compId);
            if (component == null)
            {
                showError($"Nie udało się wczytać elementu {compId}.");
            }

            return component;
        }

        private bool Save(IHRMgr hrMgr)
        {
            if (hrMgr.SaveValues())
            {
                return true;
            }

            showError("Nie udało się zapisać danych kadrowych.");
            return false;
        }
    }
}
