using System;

namespace PrilaDex.Payroll.Interfaces.Business
{
    /// <summary>
    /// The value of one HR attribute: a number, text, date or dictionary element.
    /// </summary>
    public class HrDataValue
    {
        public double DoubleValue { get; private set; }

        public string StringValue { get; private set; }

        public DateTime? DateValue { get; private set; }

        public int DictId { get; private set; }

        public int ElementId { get; private set; }

        public static HrDataValue From(double value) => new HrDataValue { DoubleValue = value };

        public static HrDataValue From(string value) => new HrDataValue { StringValue = value };

        public static HrDataValue From(DateTime? value) => new HrDataValue { DateValue = value };

        public static HrDataValue From(int dictId, int elementId) => new HrDataValue { DictId = dictId, ElementId = elementId };

        public static HrDataValue FromAll(double doubleValue, string stringValue, DateTime? dateValue, int dictId, int elementId)
            => new HrDataValue { DoubleValue = doubleValue, StringValue = stringValue, DateValue = dateValue, DictId = dictId, ElementId = elementId };
    }
}
