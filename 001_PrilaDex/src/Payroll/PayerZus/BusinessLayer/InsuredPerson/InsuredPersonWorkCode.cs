/*
 * Plain record of one work code for an insured person, with the start and end dates of its
 * validity.
 */
using PrilaDex.Payroll.PayerZus.Interfaces.InsuredPerson;
using System;

namespace PrilaDex.Payroll.PayerZus.BusinessLayer.InsuredPerson
{
    public class InsuredPersonWorkCode : IInsuredPersonWorkCode
    {
        public int ID_InsuredPerson { get; set; }

        public string WordCode { get; set; }

        public DateTime StartDate { get; set; }

        public DateTime EndDate { get; set; }
    }
}
