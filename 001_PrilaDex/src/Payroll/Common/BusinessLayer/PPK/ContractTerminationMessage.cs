/*
 * Carries one row of a contract-termination result: employee id, display name, status and details.
 * Display attributes give each column its caption and order. Callers fill it either with a
 * ready-made name or from name parts; the part-based constructor joins them as surname, first name
 * and second name, skipping empty parts.
 */
using System;
using System.ComponentModel.DataAnnotations;
using PrilaDex.Payroll.Common.Interfaces.PPK;
using PrilaDex.Payroll.Common.Interfaces.PPK.Enums;

namespace PrilaDex.Payroll.Common.BusinessLayer.PPK
{
    public class ContractTerminationMessage : IContractTerminationMessage
    {
        [Display(Name = "Id pracownika", Order = 1)]
        public Int32 EmployeeId
        {
            get;
            set;
        }

        [Display(Name = "Pracownik", Order = 2)]
        public String NameSurname
        {
            get;
            set;
        }

        [Display(Name = "Status", Order = 3)]
        public ContractTerminationStatusType Status
        {
            get;
            set;
        }

        [Display(Name = "Szczegóły", Order = 4)]
        public String Details
        {
            get;
            set;
        }

        /// <summary>
        /// Leaves every property at its default: the name and details stay null and Status takes
        /// the enum's default value.
        /// </summary>
        public ContractTerminationMessage()
        {

        }

        /// <param name="emplId">Id pracownika</param>
        /// <param name="nameSurname">Imie Nazwisko w postaci "Nazwisko Imię"</param>
        /// <param name="status">Status komunikatu</param>
        /// <param name="details">Komunikat</param>
        public ContractTerminationMessage(Int32 emplId, String nameSurname, ContractTerminationStatusType status, String details)
        {
            EmployeeId = emplId;
            NameSurname = nameSurname;
            Status = status;
            Details = details;
        }

        /// <summary>
        /// Builds NameSurname from the parts that are not null or empty, separated by single
        /// spaces. For example, surname "S", name1 "A" and name2 "B" give "S A B". An empty surname
        /// with name1 "A" gives "A". If all three parts are empty, NameSurname stays null.
        /// </summary>
        public ContractTerminationMessage(Int32 emplId, String name1, string name2, String surname, ContractTerminationStatusType status, String details)
        {
            EmployeeId = emplId;
            Status = status;
            Details = details;

            if (!String.IsNullOrEmpty(surname))
            {
                NameSurname = surname;
            }
            if (!String.IsNullOrEmpty(name1))
            {
                // This check keeps a leading space off the result when there is no surname.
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
