/*
 * Display row made of a type name, an employee name and a description; equality is judged by the
 * hash of the three strings joined together.
 */
using PrilaDex.Payroll.EvlaRix.Interfaces;
using System;

namespace PrilaDex.Payroll.EvlaRix.BusinessLayer
{
    /// <summary>
    /// klasa reprezentuje dane do wyświetlenia w liście dokumentów wyeksportowanych z EvlaRix.
    /// </summary>
    public class ImportFromEvlaRixItemDisplay : IImportFromEvlaRixItemDisplay, IEquatable<IImportFromEvlaRixItemDisplay>
    {
        public string ItemTypeName { get; set; }

        public string EmployeeName { get; set; }

        public string Description { get; set; }
     
       /// <summary>
       /// Compares only the values from GetHashCode, so items whose joined text matches count as
       /// equal.
       /// </summary>
       public bool Equals(IImportFromEvlaRixItemDisplay other)
        {
            return this.GetHashCode() == other.GetHashCode();
        }
        public override int GetHashCode()
        {
            // Null parts concatenate as empty strings, so a null field and an empty field hash
            // alike.
            return (ItemTypeName + EmployeeName + Description).GetHashCode();
        }
    }
}
