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

        /// <summary>
        /// The fraction a number was entered as (e.g. a working-time 1/2); 0 when none.
        /// </summary>
        public int Nominator { get; private set; }

        public int Denominator { get; private set; }

        /// <summary>
        /// The years/months/days period the text holds (a length of service).
        /// </summary>
        public LmdPeriod LMDPeriod => LmdPeriod.Parse(StringValue);

        public static HrDataValue From(double value, int nominator, int denominator)
            => new HrDataValue { DoubleValue = value, Nominator = nominator, Denominator = denominator };

        /// <summary>
        /// True when no value has been set.
        /// </summary>
        public bool IsDefault() => DoubleValue == 0 && string.IsNullOrEmpty(StringValue) && DateValue == null && DictId == 0 && ElementId == 0;

        public override bool Equals(object obj) => obj is HrDataValue other && other.DoubleValue == DoubleValue
            && other.StringValue == StringValue && other.DateValue == DateValue && other.DictId == DictId && other.ElementId == ElementId;

        public override int GetHashCode() => DoubleValue.GetHashCode() ^ (StringValue?.GetHashCode() ?? 0) ^ DateValue.GetHashCode() ^ ElementId;

        public static HrDataValue From(double value) => new HrDataValue { DoubleValue = value };

        public static HrDataValue From(string value) => new HrDataValue { StringValue = value };

        public static HrDataValue From(DateTime? value) => new HrDataValue { DateValue = value };

        public static HrDataValue From(int dictId, int elementId) => new HrDataValue { DictId = dictId, ElementId = elementId };

        public static HrDataValue FromAll(double doubleValue, string stringValue, DateTime? dateValue, int dictId, int elementId)
            => new HrDataValue { DoubleValue = doubleValue, StringValue = stringValue, DateValue = dateValue, DictId = dictId, ElementId = elementId };
    }
}
