/*
 * Groups the parts of one insured person's record behind their interfaces. The constructor fills
 * the five single-valued parts with empty default objects, so their fields can be written at once;
 * both lists start null and must be assigned before items are added.
 */
using PrilaDex.Payroll.PayerZus.Interfaces.InsuredPerson;
using System.Collections.Generic;

namespace PrilaDex.Payroll.PayerZus.BusinessLayer.InsuredPerson
{
    public class InsuredPerson : IInsuredPerson
    {
        
        public InsuredPerson()
        {
            this.InsuredPersonBaseData = new InsuredPersonBase();
            this.InsuredPersonIdentData = new InsuredPersonIdentData();
            this.InsuredPersonAdditionalData = new InsuredPersonAdditionalData();
            this.InsuredPersonInsure = new InsuredPersonInsure();
            this.InsuredPersonWorkCode = new InsuredPersonWorkCode();
        }

        public IInsuredPersonBase InsuredPersonBaseData { get; set; }

        public IInsuredPersonIdentData InsuredPersonIdentData { get; set; }

        public IInsuredPersonAdditionalData InsuredPersonAdditionalData { get; set; }

        public List<IInsuredPersonAddress> ListInsuredPersonAddress { get; set; }

        public IInsuredPersonInsure InsuredPersonInsure { get; set; }

        public IInsuredPersonWorkCode InsuredPersonWorkCode { get; set; }

        public List<IInsuredPersonFamilyPerson> ListInsuredPersonFamilyPerson { get; set; }
    }
}
