/*
 * Groups the data needed to register a company contract: tax and registry identifiers, court and
 * share-capital details, form of business, company and correspondence addresses, and lists of
 * beneficial owners, contact people, administrators and representatives. It is a plain property
 * bag that the caller fills.
 */
using PrilaDex.Payroll.Common.Interfaces.PPK.Enums;
using System.Collections.Generic;

namespace PrilaDex.Payroll.Common.BusinessLayer.PPK.API
{
    public class ContractRegistraionData
    {
        public string NIP { get; set; }
        public string KRS { get; set; }
        public string REGON { get; set; }
        public string CompanyName { get; set; }
        public string AdditionalPayment { get; set; }
        public string CourtName { get; set; }
        public string CourtIdentifier { get; set; }
        /// <summary>
        /// This flag is independent of ShareCapital and ShareCapitalStatus, which are plain strings
        /// and are not checked against it here.
        /// </summary>
        public bool HasShareCapitalData { get; set; }
        public string ShareCapital { get; set; }
        public string ShareCapitalStatus { get; set; }
        public FormOfBusiness FormOfBusiness { get; set; }
        public EmployerData Employer { get; set; }
        public RegisterData Register { get; set; }
        public AdressData CompanyAddress { get; set; }
        public AdressData correspondenceAddress { get; set; }
        /// <summary>
        /// No constructor initialises the collections, so each one may be null as well as empty.
        /// </summary>
        public IEnumerable<BeneficiaryData> BeneficialOwners { get; set; }
        public IEnumerable<PersonalContactData> ContactPeople { get; set; }
        public IEnumerable<ExtendedPersonalContactData> Administrators { get; set; }
        public IEnumerable<RepresentativeContactData> Representatives { get; set; }
        public int PeopleCount { get; set; }
        public string Code { get; set; }
    }
}
