/*
 * Carries one row of an import result: employee id, display name, status, the kind of element
 * imported and details. Display attributes set each column's caption and order, and NameSurname
 * also carries GroupColumnAttribute(0). The part-based constructor builds the name as surname,
 * first name, second name, skipping empty parts.
 */
using System;
using System.ComponentModel.DataAnnotations;
using PrilaDex.Payroll.Common.Interfaces.PPK;
using PrilaDex.Payroll.Interfaces.Attributes;
using PrilaDex.Payroll.Common.Interfaces.PPK.Enums;


namespace PrilaDex.Payroll.Common.BusinessLayer.PPK
{
    public class ImportMessage : IImportMessage
    {
        [Display(Name = "Id pracownika", Order = 1)]
        public Int32 EmployeeId
        {
            get;
            set;
        }

        [Display(Name = "Pracownik", Order = 2)]
        [GroupColumnAttribute(0)]
        public String NameSurname
        {
            get;
            set;
        }

        [Display(Name = "Status", Order = 3)]
        public ImportStatusType Status
        {
            get;
            set;
        }

        [Display(Name = "Element importu", Order = 4)]
        public ImportElementType ImportElement
        {
            get;
            set;
        }

        [Display(Name = "Szczegóły", Order = 5)]
        public String Details
        {
            get;
            set;
        }

        /// <summary>
        /// Leaves every property at its default: the strings stay null, and Status and
        /// ImportElement take their enums' default values.
        /// </summary>
        public ImportMessage()
        {

        }

        public ImportMessage(Int32 emplId, String nameSurname, ImportStatusType status, ImportElementType importElement, String details)
        {
            EmployeeId = emplId;
            NameSurname = nameSurname;
            Status = status;
            ImportElement = importElement;
            Details = details;
        }

        /// <summary>
        /// Builds NameSurname from the non-empty parts, separated by single spaces. For example,
        /// surname "S", name1 "A" and name2 "B" give "S A B", and an empty surname with name1 "A"
        /// gives "A". If every part is null or empty, NameSurname stays null.
        /// </summary>
        public ImportMessage(Int32 emplId, String name1, string name2, String surname, ImportStatusType status, ImportElementType importElement, String details)
        {
            EmployeeId = emplId;
            Status = status;
            ImportElement = importElement;
            Details = details;

            if (!String.IsNullOrEmpty(surname))
            {
                NameSurname = surname;
            }
            if (!String.IsNullOrEmpty(name1))
            {
                // Without this check, a name with no surname would begin with a space.
                if (!String.IsNullOrEmpty(NameSurname))
                {
                    NameSurname = NameSurname + " " + name1;
                }
                else
                {
                    NameSurname = name1;
                }
            }
            if (!String.IsNullOrEmpty(name2))
            {
                NameSurname = NameSurname + " " + name2;
            }
        }
    }
}
