/*
 * Plain data carrier for IHrvItemKorekta: integer ids for period, definition, employee, row, data
 * type and user, a last-change time, flags, a numeric Value, an Element number, two optional dates
 * and a string value, with no logic.
 */
using PrilaDex.Payroll.Interfaces.Business;
using System;

namespace PrilaDex.Payroll.Common.BusinessLayer.Business
    {
    public class HrvItemKorekta : IHrvItemKorekta
        {
        public int Id { get; set; }
        public int Okres_id { get; set; }
        public int Definition_id { get; set; }
        public int Employee_id { get; set; }
        public int Row_id { get; set; }
        public int Datatype_id { get; set; }
        public int User_id { get; set; }
        public DateTime Last_change { get; set; }
        public int Flags { get; set; }
        public double Value { get; set; }
        public int Element { get; set; }
        public DateTime? Date1 { get; set; }
        public DateTime? Date2 { get; set; }
        public string Strvalue { get; set; }
        }
    }
