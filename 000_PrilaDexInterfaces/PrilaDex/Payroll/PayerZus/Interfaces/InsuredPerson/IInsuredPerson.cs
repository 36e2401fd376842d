/*
 * One insured person as read from the payer program: base, ident, additional, insurance and work
 * code parts, plus lists of addresses and family members.
 */
using System.Collections.Generic;

namespace PrilaDex.Payroll.PayerZus.Interfaces.InsuredPerson
{
    public interface IInsuredPerson
    {
        IInsuredPersonBase InsuredPersonBaseData { get; set; }

        IInsuredPersonIdentData InsuredPersonIdentData { get; set; }

        IInsuredPersonAdditionalData InsuredPersonAdditionalData { get; set; }

        /// <summary>
        /// Each address and each family member carries its own ID_InsuredPerson.
        /// </summary>
        List<IInsuredPersonAddress> ListInsuredPersonAddress { get; set; }

        IInsuredPersonInsure InsuredPersonInsure { get; set; }

        IInsuredPersonWorkCode InsuredPersonWorkCode { get; set; }

        List<IInsuredPersonFamilyPerson> ListInsuredPersonFamilyPerson { get; set; }
    }
}
