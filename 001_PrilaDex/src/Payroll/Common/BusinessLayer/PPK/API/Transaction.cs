/*
 * Describes one transaction for a participant. It extends the ParticipantIDPPK identifiers with
 * the employee's name, the contribution, its date and the transaction type.
 */
using System;

#nullable enable
namespace PrilaDex.Payroll.Common.BusinessLayer.PPK.API
{
    public class Transaction : ParticipantIDPPK
    {
        public string EmployeeName { get; set; }
        public string EmployeeSurname { get; set; }
        public Contribution Contribution { get; set; }
        public DateTime Date { get; set; }
        public Interfaces.PPK.Enums.TransactionTypeEnum TransactionType { get; set; }
    }
}
