// Stands in for the native program's HR data (IHRMgr): components of each employee kept in
// memory as rows of attribute values; the test or run puts them in with Component(...).
using System;
using System.Collections.Generic;
using System.Linq;
using PrilaDex.Payroll.Interfaces.Business;

namespace Stubs.Host
{
    public class HRMgr : IHRMgr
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
                component = new HRComponent(attributeIds);
                data[key] = component;
            }

            return component;
        }

        public void FreeValues()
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

        public bool SaveValues()
        {
            Saves++;
            return true;
        }

        public class HRComponent : IHRComponent
        {
            private readonly List<int> attributeIds;

            public HRComponent(IEnumerable<int> attributeIds)
            {
                this.attributeIds = attributeIds.ToList();
            }

            /// <summary>
            /// Rows in order; row n of the callers is Rows[n - 1].
            /// </summary>
            public List<Row> Rows { get; } = new List<Row>();

            public int GetValuesCount()
            {
                return Rows.Count;
            }

            public int GetAttribIndexById(int attributeId)
            {
                return attributeIds.IndexOf(attributeId);
            }

            public void GetValue(out IHRValue value, long row, int attribIndex)
            {
                value = row >= 1 && row <= Rows.Count && attribIndex >= 0 ? new HRValue(Rows[(int)row - 1], attribIndex) : null;
            }

            public bool SetValue(object value, long row, int attribIndex)
            {
                if (row < 1 || row > Rows.Count || attribIndex < 0)
                {
                    return false;
                }

                Rows[(int)row - 1].Values[attribIndex] = value?.ToString();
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
            public long AddValue2(long afterRow, bool copyValues, bool setPeriod, DateTime dateFrom, DateTime dateTo)
            {
                var row = AddRow(setPeriod ? dateFrom : (DateTime?)null, setPeriod ? dateTo : (DateTime?)null);
                if (copyValues && afterRow >= 1)
                {
                    Rows[(int)afterRow - 1].Values.CopyTo(row.Values, 0);
                }

                Rows.Remove(row);
                Rows.Insert((int)afterRow, row);
                return afterRow + 1;
            }

            public Row AddRow(DateTime? beginDate, DateTime? endDate, params string[] values)
            {
                var row = new Row { Id = Rows.Count + 1, BeginDate = beginDate, EndDate = endDate, Values = new string[attributeIds.Count] };
                values.CopyTo(row.Values, 0);
                Rows.Add(row);
                return row;
            }
        }

        public class Row
        {
            public int Id { get; set; }

            public DateTime? BeginDate { get; set; }

            public DateTime? EndDate { get; set; }

            public string[] Values { get; set; }
        }

        private class HRValue : IHRValue
        {
            public HRValue(Row row, int attribIndex)
            {
                Id_Row = row.Id;
                BeginDate = row.BeginDate;
                EndDate = row.EndDate;
                StrValue = row.Values[attribIndex];
            }

            public int Id_Row { get; }

            public DateTime? BeginDate { get; }

            public DateTime? EndDate { get; }

            public string StrValue { get; }
        }
    }
}
