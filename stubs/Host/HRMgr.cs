// Stands in for the native program's HR data (IHRMgr): it keeps the components the test or run
// sets by employee and component id, hands out the rows of a component that meet the loaded
// range, and writes changes to them in place.
using System;
using System.Collections.Generic;
using System.Linq;
using PrilaDex.Payroll.Interfaces.Business;
using PrilaDex.Payroll.Interfaces.Business.Enums;

namespace Stubs.Host
{
    public class HRMgr : IHRMgr, IHRMgrUnsafe
    {
        private readonly HashSet<long> added = new HashSet<long>();
        private int empId;
        private DateTime dateFrom = DateTime.MinValue;
        private DateTime dateTo = DateTime.MaxValue;

        /// <summary>
        /// Components by (employee id, component id).
        /// </summary>
        public Dictionary<Tuple<int, long>, HRComponent> Components { get; } = new Dictionary<Tuple<int, long>, HRComponent>();

        public int Saves { get; private set; }

        public void FreeValues()
        {
            dateFrom = DateTime.MinValue;
            dateTo = DateTime.MaxValue;
        }

        public void FreeHRComponentsSet() => added.Clear();

        public void SetEmpId(int empId) => this.empId = empId;

        public void AddHRComponent(long componentId) => added.Add(componentId);

        public void LoadValues(DateTime dateFrom, DateTime dateTo)
        {
            this.dateFrom = dateFrom;
            this.dateTo = dateTo;
        }

        public void GetComponent(out IHRComponent component, long componentId) => component = Find(componentId);

        public void GetComponent(out IHRComponentUnsafe component, long componentId) => component = Find(componentId);

        public bool SaveValues()
        {
            Saves++;
            return true;
        }

        private HRComponent Find(long componentId)
        {
            if (!added.Contains(componentId) || !Components.TryGetValue(Tuple.Create(empId, componentId), out var component))
            {
                return null;
            }

            component.Visible = component.Rows.Where(r => r.Begin <= dateTo && dateFrom <= r.End).ToList();
            return component;
        }
    }

    public class HRComponent : IHRComponent, IHRComponentUnsafe
    {
        public int Id { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// Attribute ids in attribute-index order (index 1 is the first).
        /// </summary>
        public List<int> AttributeIds { get; } = new List<int>();

        public List<HRRow> Rows { get; } = new List<HRRow>();

        internal List<HRRow> Visible { get; set; } = new List<HRRow>();

        public int GetId() => Id;

        public string GetName() => Name;

        public int GetAttrCount() => AttributeIds.Count;

        public int GetAttrId(int attribIndex) => AttributeIds[attribIndex - 1];

        public string GetAttrName(int attribIndex) => AttributeIds[attribIndex - 1].ToString();

        public int GetAttribIndexById(int attributeId) => AttributeIds.IndexOf(attributeId) + 1;

        public int GetValuesCount() => Visible.Count;

        public long GetEventID(long row) => Visible[(int)row - 1].EventId;

        public bool GetValue(out IHRValue value, long row, int attribIndex)
        {
            value = null;
            if (row < 1 || row > Visible.Count || !Visible[(int)row - 1].Values.TryGetValue(GetAttrId(attribIndex), out var stored))
            {
                return false;
            }

            if (stored is HRValue hrValue)
            {
                hrValue.BeginDate = Visible[(int)row - 1].Begin;
                hrValue.EndDate = Visible[(int)row - 1].End;
            }

            value = stored;
            return true;
        }

        /// <summary>
        /// Takes an IHRValue, or any other value as the text of the attribute.
        /// </summary>
        public bool SetValue(object value, long row, int attribIndex)
        {
            if (row < 1 || row > Visible.Count || attribIndex < 1 || attribIndex > AttributeIds.Count)
            {
                return false;
            }

            Visible[(int)row - 1].Values[GetAttrId(attribIndex)] = value as IHRValue ?? new HRValue { ValueType = HrValueType.String, StrValue = value?.ToString() };
            return true;
        }

        public void SetPeriod(DateTime dateFrom, DateTime dateTo, long row)
        {
            Visible[(int)row - 1].Begin = dateFrom;
            Visible[(int)row - 1].End = dateTo;
        }

        /// <summary>
        /// Adds a row after the given one with an empty value of each attribute.
        /// </summary>
        public long AddValue2(long afterRow, bool copyValues, bool setPeriod, DateTime dateFrom, DateTime dateTo)
        {
            var row = new HRRow { Begin = dateFrom, End = dateTo };
            foreach (var attrId in AttributeIds)
            {
                var source = copyValues && afterRow > 0 ? (HRValue)Visible[(int)afterRow - 1].Values[attrId] : null;
                row.Values[attrId] = new HRValue { ValueType = source?.ValueType ?? HrValueType.Numeric, Value = source?.Value ?? 0, StrValue = source?.StrValue, date = source?.date, Id_elmentu = source?.Id_elmentu ?? 0 };
            }

            Rows.Add(row);
            Visible.Insert((int)afterRow, row);
            return afterRow + 1;
        }

        public bool IsCalculated(long row) => Visible[(int)row - 1].Calculated;

        public void DoInitValues(long row, int attributeId)
        {
        }

        public void UnFixInitValue(long row, int attribIndex)
        {
        }
    }

    public class HRRow
    {
        public DateTime Begin { get; set; }

        public DateTime End { get; set; }

        public long EventId { get; set; }

        public bool Calculated { get; set; }

        /// <summary>
        /// Values by attribute id.
        /// </summary>
        public Dictionary<int, IHRValue> Values { get; } = new Dictionary<int, IHRValue>();
    }

    public class HRValue : IHRValue
    {
        public int Id_Row { get; set; }

        public DateTime? BeginDate { get; set; }

        public DateTime? EndDate { get; set; }

        public HrValueType ValueType { get; set; }

        public double Value { get; set; }

        public string StrValue { get; set; }

        public DateTime? date { get; set; }

        public int Id_elmentu { get; set; }

        public string LMD { get; set; }
    }
}
