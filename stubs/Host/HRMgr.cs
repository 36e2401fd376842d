// Stands in for the native program's HR data (IHRMgr): components of each employee kept in
// memory as rows of attribute values held as text (numbers and dates in invariant form, a
// dictionary value as its element id, its dictionary set per attribute); the test or run puts
// them in with Component(...).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using PrilaDex.Payroll.Interfaces.Business;
using PrilaDex.Payroll.Interfaces.Business.Enums;

namespace Stubs.Host
{
    public class HRMgr : IHRMgr, IHRMgrUnsafe
    {
        private readonly Dictionary<Tuple<int, long>, HRComponent> data = new Dictionary<Tuple<int, long>, HRComponent>();
        private readonly List<long> added = new List<long>();
        private int empId;

        public int Saves { get; private set; }

        /// <summary>
        /// The component of the employee with the attribute ids; made empty on first use.
        /// </summary>
        public HRComponent Component(int employeeId, long componentId, params int[] attributeIds)
        {
            var key = Tuple.Create(employeeId, componentId);
            if (!data.TryGetValue(key, out var component))
            {
                component = new HRComponent(componentId, attributeIds);
                data[key] = component;
            }

            return component;
        }

        /// <summary>
        /// Nothing is loaded apart from the components, which stay in the set (FreeHRComponentsSet
        /// drops them).
        /// </summary>
        public void FreeValues()
        {
        }

        public void FreeHRComponentsSet()
        {
            added.Clear();
        }

        public void SetEmpId(int empId)
        {
            this.empId = empId;
        }

        public void AddHRComponent(long componentId)
        {
            added.Add(componentId);
        }

        public void LoadValues(DateTime dateFrom, DateTime dateTo)
        {
        }

        public void GetComponent(out IHRComponent component, long componentId)
        {
            component = added.Contains(componentId) ? Component(empId, componentId) : null;
        }

        public void GetComponent(out IHRComponentUnsafe component, long componentId)
        {
            component = added.Contains(componentId) ? Component(empId, componentId) : null;
        }

        public bool SaveValues()
        {
            Saves++;
            return true;
        }

        public class HRComponent : IHRComponent, IHRComponentUnsafe
        {
            private readonly long id;
            private readonly List<int> attributeIds;

            public HRComponent(long id, IEnumerable<int> attributeIds)
            {
                this.id = id;
                this.attributeIds = attributeIds.ToList();
            }

            /// <summary>
            /// Kind of value of an attribute, by attribute id; text when not set.
            /// </summary>
            public Dictionary<int, HrValueType> Types { get; } = new Dictionary<int, HrValueType>();

            /// <summary>
            /// Dictionary a dictionary attribute draws from, by attribute id; none when not set.
            /// </summary>
            public Dictionary<int, int> Dictionaries { get; } = new Dictionary<int, int>();

            /// <summary>
            /// Rows in order; row n of the callers is Rows[n - 1].
            /// </summary>
            public List<Row> Rows { get; } = new List<Row>();

            /// <summary>
            /// Where the component's values come from; the employee's own unless set.
            /// </summary>
            public HrValueFromType ValueFromType { get; set; } = HrValueFromType.Individual;

            /// <summary>
            /// Whether the component holds thresholds.
            /// </summary>
            public bool Progi { get; set; }

            public HrValueFromType GetValueFromType() => ValueFromType;

            public bool IsProgi() => Progi;

            public bool DeleteValue(long row)
            {
                if (row < 1 || row > Rows.Count)
                {
                    return false;
                }

                Rows.RemoveAt((int)row - 1);
                return true;
            }

            public int GetId() => (int)id;

            public string GetName() => id.ToString(CultureInfo.InvariantCulture);

            public int GetAttrCount() => attributeIds.Count;

            public int GetAttrId(int ordinal) => attributeIds[ordinal - 1];

            public string GetAttrName(int attribIndex) => attributeIds[attribIndex].ToString(CultureInfo.InvariantCulture);

            public int GetValuesCount()
            {
                return Rows.Count;
            }

            public int GetAttribIndexById(int attributeId)
            {
                return attributeIds.IndexOf(attributeId);
            }

            public long GetEventID(long row) => Rows[(int)row - 1].EventId;

            public bool IsCalculated(long row) => Rows[(int)row - 1].Calculated;

            public bool IsValue(long row) => row >= 1 && row <= Rows.Count && Rows[(int)row - 1].Values.Any(v => v != null);

            public bool GetValue(out IHRValue value, long row, int attribIndex)
            {
                value = row >= 1 && row <= Rows.Count && attribIndex >= 0
                    ? new HRValue(Rows[(int)row - 1], attribIndex, Types.TryGetValue(attributeIds[attribIndex], out var type) ? type : HrValueType.String,
                        Dictionaries.TryGetValue(attributeIds[attribIndex], out var dictId) ? dictId : 0)
                    : null;
                return value != null;
            }

            public bool SetValue(object value, long row, int attribIndex)
            {
                if (row < 1 || row > Rows.Count || attribIndex < 0)
                {
                    return false;
                }

                Rows[(int)row - 1].Values[attribIndex] = value is IHRValue hrValue ? hrValue.StrValue : value?.ToString();
                return true;
            }

            public void SetPeriod(DateTime dateFrom, DateTime dateTo, long row)
            {
                Rows[(int)row - 1].BeginDate = dateFrom;
                Rows[(int)row - 1].EndDate = dateTo;
            }

            /// <summary>
            /// Adds a row after afterRow (0: first), copying that row's values when asked; gives
            /// the new row's number.
            /// </summary>
            public int AddValue2(long afterRow, bool copyValues, bool setPeriod, DateTime dateFrom, DateTime dateTo)
            {
                var row = AddRow(setPeriod ? dateFrom : (DateTime?)null, setPeriod ? dateTo : (DateTime?)null);
                if (copyValues && afterRow >= 1)
                {
                    Rows[(int)afterRow - 1].Values.CopyTo(row.Values, 0);
                }

                Rows.Remove(row);
                Rows.Insert((int)afterRow, row);
                return (int)afterRow + 1;
            }

            public Row AddRow(DateTime? beginDate, DateTime? endDate, params string[] values)
            {
                var row = new Row { Id = Rows.Count + 1, BeginDate = beginDate, EndDate = endDate, Values = new string[attributeIds.Count] };
                values.CopyTo(row.Values, 0);
                Rows.Add(row);
                return row;
            }

            public void DoInitValues(long row, int attributeId)
            {
            }

            public void UnFixInitValue(long row, int attribIndex)
            {
            }
        }

        public class Row
        {
            public int Id { get; set; }

            public DateTime? BeginDate { get; set; }

            public DateTime? EndDate { get; set; }

            /// <summary>
            /// Event instance the row belongs to.
            /// </summary>
            public long EventId { get; set; }

            /// <summary>
            /// Values computed by the component's formula.
            /// </summary>
            public bool Calculated { get; set; }

            /// <summary>
            /// Where the row's values come from; typed in unless set.
            /// </summary>
            public HrValueFromType ValueFromType { get; set; }

            public string[] Values { get; set; }
        }

        /// <summary>
        /// One value of a row; reading and writing go to the row's text.
        /// </summary>
        private class HRValue : IHRValue
        {
            private readonly Row row;
            private readonly int attribIndex;

            public HRValue(Row row, int attribIndex, HrValueType valueType, int dictId)
            {
                this.row = row;
                this.attribIndex = attribIndex;
                ValueType = valueType;
                DictId = dictId;
            }

            public int Id_Row => row.Id;

            public DateTime? BeginDate => row.BeginDate;

            public DateTime? EndDate => row.EndDate;

            public HrValueType ValueType { get; }

            public HrValueFromType ValueFromType => row.ValueFromType;

            public string StrValue
            {
                get => row.Values[attribIndex];
                set => row.Values[attribIndex] = value;
            }

            public double Value
            {
                get => double.TryParse(StrValue, NumberStyles.Float, CultureInfo.InvariantCulture, out var number) ? number : 0;
                set => StrValue = value.ToString(CultureInfo.InvariantCulture);
            }

            public DateTime? date
            {
                get => DateTime.TryParse(StrValue, CultureInfo.InvariantCulture, DateTimeStyles.None, out var day) ? day : (DateTime?)null;
                set => StrValue = value?.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
            }

            public int Id_elmentu
            {
                get => int.TryParse(StrValue, NumberStyles.Integer, CultureInfo.InvariantCulture, out var element) ? element : 0;
                set => StrValue = value.ToString(CultureInfo.InvariantCulture);
            }

            public int DictId { get; }

            public string LMD => StrValue;
        }
    }
}
