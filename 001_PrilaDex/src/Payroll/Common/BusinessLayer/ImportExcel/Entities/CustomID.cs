/*
 * Holds one custom identifier value for an element, with an optional attribute id and a date.
 */
using PrilaDex.Payroll.Interfaces.Business;
using System;

namespace PrilaDex.Payroll.Common.BusinessLayer.ImportExcel.Entities
{
    public class CustomID : ICustomId
    {
        public int IdElement { get; set; }
        public int? IdAttribute { get; set; }
        public string Value { get; set; }
        public DateTime DateValue { get; set; }
    }
}
