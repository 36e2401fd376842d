/*
 * Holds one spreadsheet cell's text, type code and style index as ImportExcelExcel reads it from a
 * workbook and writes it back.
 */
using PrilaDex.Payroll.Common.Interfaces.ImportExcel;

namespace PrilaDex.Payroll.Common.BusinessLayer.ImportExcel.Entities
{
    public class MyCell : IMyCell
    {
        public string Value { get; set; }
        public int DataType { get; set; }
        public uint StyleIndex { get; set; }
        public int Status { get; set; }

        /// <summary>
        /// Passes DataType 3 and StyleIndex 0 on. Neither constructor sets Status, so it stays 0.
        /// </summary>
        public MyCell(string Value) : this(Value, 3, 0)
        {
        }

        public MyCell(string Value, int DataType, uint StyleIndex)
        {
            this.Value = Value;
            this.DataType = DataType;
            this.StyleIndex = StyleIndex;
        }
    }
}
