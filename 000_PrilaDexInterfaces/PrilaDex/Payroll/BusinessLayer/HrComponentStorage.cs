/*
 * Gives a view of one HR component of one employee over a date range, through an HR manager it
 * shares with its caller. The constructor loads that single component into the manager, replacing
 * whatever the manager held, and keeps the component object. Reads rebuild the rows from that
 * object on every call. Writes change the manager's values in memory until CommitChanges saves
 * them. The static helpers that load values, read rows and write attributes are also used by
 * HrDataStorage.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PrilaDex.Payroll.Interfaces.Business;
using PrilaDex.Payroll.Interfaces.Business.Enums;

namespace PrilaDex.Payroll.BusinessLayer
{
    /// <summary>
    /// The values of one HR component of one employee over a range, loaded once. Indexes are the
    /// 0-based positions in ReadValues; edits stay in the HR manager until CommitChanges.
    /// </summary>
    public class HrComponentStorage : IHrComponentStorage
    {
        private readonly IHRMgr hrMgr;
        private readonly IHRComponent component;
        private readonly Action<string> showError;

        public int HrComponentId { get; }

        public HrComponentStorage(IHRMgr hrMgr, int empId, int compId, DateRange range, Action<string> showError)
        {
            this.hrMgr = hrMgr;
            this.showError = showError;
            HrComponentId = compId;
            // The component is fetched only after LoadValues has put compId into the manager's
            // set. range must not be null, because LoadValues reads its Begin and End.
            LoadValues(hrMgr, empId, new[] { compId }, range);
            hrMgr.GetComponent(out component, compId);
        }

        public IEnumerable<HrDataComponentValue> ReadValues() => component == null ? Enumerable.Empty<HrDataComponentValue>() : ReadRows(component, HrComponentId);

        /// <summary>
        /// Position 0 is the first row, whose own Index is 1. A position below zero or past the end
        /// gives null.
        /// </summary>
        public HrDataComponentValue ReadValueOrNull(int index) => ReadValues().ElementAtOrDefault(index);

        public bool SetAttibute(HrDataValue value, int attrId, int index)
        {
            var row = ReadValueOrNull(index);
            // The written type is the one the row already has for attrId. When the row holds no
            // value for it, the type falls back to Numeric, so DoubleValue is written.
            var type = row?.Attributes.FirstOrDefault(x => x.DataId.AttrId == attrId)?.DataId.Type ?? HrValueType.Numeric;
            return row != null && WriteAttributes(component, row.Index, new[] { new HrDataAttribute(new HrDataId(attrId, type), value) });
        }

        public bool FormulaCalcValidation(int index)
        {
            var row = ReadValueOrNull(index);
            // True only when a row exists at that position and the component does not report that
            // row as calculated.
            return row != null && !component.IsCalculated(row.Index);
        }

        public bool CommitChanges()
        {
            if (hrMgr.SaveValues())
            {
                return true;
            }

            showError?.Invoke("Nie udało się zapisać danych kadrowych.");
            return false;
        }

        /// <summary>
        /// Loads into the HR manager the values of the employee's components over the range, in
        /// place of what it held.
        /// </summary>
        internal static void LoadValues(IHRMgr hrMgr, int empId, IEnumerable<int> compIds, DateRange range)
        {
            // Clearing the values and the component set first means that only the given components
            // are loaded, for this employee and this range.
            hrMgr.FreeValues();
            hrMgr.FreeHRComponentsSet();
            hrMgr.SetEmpId(empId);
            foreach (int compId in compIds)
            {
                hrMgr.AddHRComponent(compId);
            }

            hrMgr.LoadValues(range.Begin, range.End);
        }

        /// <summary>
        /// The component's rows (1-based in the component) with every attribute's value.
        /// </summary>
        internal static IEnumerable<HrDataComponentValue> ReadRows(IHRComponent component, int compId)
        {
            var rows = new List<HrDataComponentValue>();
            for (int i = 1; i <= component.GetValuesCount(); i++)
            {
                var attributes = new List<HrDataAttribute>();
                DateTime? begin = null, end = null;
                for (int a = 1; a <= component.GetAttrCount(); a++)
                {
                    int attrId = component.GetAttrId(a);
                    if (component.GetValue(out IHRValue value, i, component.GetAttribIndexById(attrId)) && value != null)
                    {
                        // A row's range is taken from the first attribute that has a value. With
                        // no such attribute the row still appears, with no attributes and a range
                        // from DateTime.MinValue to DateTime.MaxValue.
                        begin = begin ?? value.BeginDate;
                        end = end ?? value.EndDate;
                        attributes.Add(new HrDataAttribute(new HrDataId(compId, attrId, value.ValueType),
                            HrDataValue.FromAll(value.Value, value.StrValue, value.date, value.DictId, value.Id_elmentu)));
                    }
                }

                rows.Add(new HrDataComponentValue(compId, new DateRange(begin ?? DateTime.MinValue, end ?? DateTime.MaxValue), i, attributes));
            }

            return rows;
        }

        internal static bool WriteAttributes(IHRComponent component, int index, IEnumerable<HrDataAttribute> attributes)
        {
            foreach (var attribute in attributes)
            {
                // Attributes are written one at a time, and the first failure returns false. Those
                // already set stay changed in the manager, unsaved. An empty list gives true.
                int attrIndex = component.GetAttribIndexById(attribute.DataId.AttrId);
                if (!component.GetValue(out IHRValue value, index, attrIndex) || value == null)
                {
                    return false;
                }

                switch (attribute.DataId.Type)
                {
                    case HrValueType.String:
                        value.StrValue = attribute.Value.StringValue;
                        break;
                    case HrValueType.Date:
                        value.date = attribute.Value.DateValue;
                        break;
                    case HrValueType.Dictionary:
                        value.Id_elmentu = attribute.Value.ElementId;
                        break;
                    // Numeric, and any other type not listed above, writes DoubleValue into Value.
                    default:
                        value.Value = attribute.Value.DoubleValue;
                        break;
                }

                if (!component.SetValue(value, index, attrIndex))
                {
                    return false;
                }
            }

            return true;
        }
    }
}
