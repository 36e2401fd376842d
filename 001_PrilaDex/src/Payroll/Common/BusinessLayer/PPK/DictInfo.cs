/*
 * A dictionary entry with id, name and optional date. DisplayName joins the name, the month name
 * and the year into one label.
 */
using System;
using PrilaDex.Payroll.Common.Interfaces.PPK;
using System.Globalization;

namespace PrilaDex.Payroll.Common.BusinessLayer.PPK
{
    public class DictInfo : IDictInfo
    {
        public int Id
        {
            get;
            set;
        }
        public string Name
        {
            get;
            set;
        }
        public DateTime? Date
        {
            get;
            set;
        }
        public string DisplayName
        {
            get
            {
                // The month name follows the current culture. With no date, both parts are empty,
                // so Name "X" renders as "X" followed by two spaces.
                string miesiacNazwa = Date.HasValue ? CultureInfo.CurrentCulture.DateTimeFormat.GetMonthName(Date.Value.Month) : string.Empty;
                return string.Format("{0} {1} {2}", Name, miesiacNazwa, Date.HasValue ? Date.Value.Year.ToString() : "");
            }
        }
    }
}
