// Stands in for DevExpress (DevExpress.Data.Filtering.CriteriaOperator): a filter criterion written as text.
using System;
using System.Globalization;

namespace DevExpress.Data.Filtering
{
    public abstract class CriteriaOperator
    {
        /// <summary>The criterion as filter text, e.g. <c>[Date] &gt;= #2020-01-31#</c>.</summary>
        public abstract string LegacyToString();

        public override string ToString() => LegacyToString();

        /// <summary>Writes a value as a filter constant.</summary>
        protected static string FormatValue(object value)
        {
            switch (value)
            {
                case null:
                    return "?";
                case string text:
                    return "'" + text.Replace("'", "''") + "'";
                case DateTime date:
                    return "#" + date.ToString(date.TimeOfDay == TimeSpan.Zero ? "yyyy-MM-dd" : "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) + "#";
                case bool flag:
                    return flag ? "True" : "False";
                case IFormattable number:
                    return number.ToString(null, CultureInfo.InvariantCulture);
                default:
                    return "'" + value.ToString().Replace("'", "''") + "'";
            }
        }
    }
}
