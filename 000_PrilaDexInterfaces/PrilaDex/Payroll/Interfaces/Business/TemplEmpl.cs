using System;

namespace PrilaDex.Payroll.Interfaces.Business
{
    /// <summary>
    /// A template assignment made by the managed code and handed to the template manager.
    /// </summary>
    public class TemplEmpl : ITemplEmpl
    {
        public int IdEmpl { get; set; }

        public int IdTempl { get; set; }

        public DateTime? BeginDate { get; set; }

        public DateTime? EndDate { get; set; }
    }
}
