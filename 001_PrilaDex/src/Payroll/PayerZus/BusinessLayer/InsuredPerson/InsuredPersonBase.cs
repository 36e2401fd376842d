/*
 * Minimal record of an insured person: its ID and a confirmation date, with no logic.
 */
using PrilaDex.Payroll.PayerZus.Interfaces.InsuredPerson;
using System;

namespace PrilaDex.Payroll.PayerZus.BusinessLayer.InsuredPerson
{
    public class InsuredPersonBase : IInsuredPersonBase
    {
        public int ID { get; set; }

        public DateTime ConfirmationDate { get; set; }
    }
}
