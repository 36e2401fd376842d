/*
 * Holds one employee record to be imported, with names, identity document data, display text,
 * flags and a lookup status.
 */
using PrilaDex.Payroll.Interfaces.Business;
using PrilaDex.Payroll.Interfaces.Enums;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace PrilaDex.Payroll.Common.BusinessLayer.ImportExcel.Entities
{
    /// <summary>
    /// Obiekt przechowujタcy dane pracownika, ktひry ma zostaあ zaimportowany
    /// </summary>
    public class EmplDataImport : IEmplDataImport
    {
        /// <summary>
        /// Data urodzenia
        /// </summary>
        public DateTime DateofBirth { get; set; }

        /// <summary>
        /// Null until assigned; nothing in this class creates the list.
        /// </summary>
        public List<ICustomId> CustomId { get; set; }

        public string DisplayName { get; set; }

        public int id { get; set; }
        public int Flags { get; set; }


        public string Name1 { get; set; }


        public string Name2 { get; set; }

        public string Pesel { get; set; }


        public string Surname { get; set; }


        public int IdentityDocumentType { get; set; }

        public string IdentityDocumentNumber { get; set; }


        public string PeselOrPassportToDisplay { get; set; }


        public FindEmploeeStatus Status { get; set; }

        /// <summary>
        /// Kept apart from DateofBirth: this one is nullable, while DateofBirth is
        /// DateTime.MinValue when never set.
        /// </summary>
        public DateTime? Birthdate { get; set; }
    }
}
