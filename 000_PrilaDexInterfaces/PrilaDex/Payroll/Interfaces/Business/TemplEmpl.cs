using System;

namespace PrilaDex.Payroll.Interfaces.Business
{
    /// <summary>
    /// A template assigned to an employee over a period.
    /// </summary>
    public class TemplEmpl
    {
        public int IdEmpl { get; set; }

        public int IdTempl { get; set; }

        public DateTime BeginDate { get; set; }

        public DateTime EndDate { get; set; }
    }
}
