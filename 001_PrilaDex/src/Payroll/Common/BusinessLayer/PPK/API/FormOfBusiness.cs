/*
 * Enums for transaction confirmation type and frequency, plus a numbered list of business forms.
 */
namespace PrilaDex.Payroll.Common.BusinessLayer.PPK.API
{
    /// <summary>
    /// The members have no explicit numbers, so they are 0 to 3 in the order listed; reordering
    /// them changes those numbers.
    /// </summary>
    public enum enumTransactionConfirmationType
    {
        NoConfirmation,
        StandardFrequency,
        IndividualFrequency,
        Mandatory
    };

    /// <summary>
    /// Implicit numbers 0 to 4 follow the order listed, so a new member should be added at the end
    /// to keep the existing numbers.
    /// </summary>
    public enum enumTransactionConfirmationFrequency
    {
        Monthly,
        Quarterly,
        HalfYear,
        Year,
        EveryTransaction
    };


    /// <summary>
    /// The numbers are explicit and jump from 0 to 2, so 1 has no name and Enum.IsDefined returns
    /// false for it. A cast from an integer with no matching member still succeeds.
    /// </summary>
    public enum FormOfBusiness
    {
        Others = 0,
        OnePersonCompany = 2,
        Freelancer = 3,
        CivilPartnershipCompany = 4,
        GeneralPartnership = 5,
        PartnerCompany = 6,
        LimitedPartnership = 7,
        LimitedJointStockompany = 8,
        LimitedLiabilityCompany = 9,
        LimitedLiabilityCompanyInOrganization = 10,
        JointStockCompany = 11,
        JointStockCompanyInOrganization = 12,
        Cooperative = 13,
        StateOwnednterprise = 14,
        MutualInsuranceompany = 15,
        MainBranchOfaForeignInsuranceCompany = 16,
        ResearchAndDevelopmentUnit = 17,
        Association = 18,
        Foundation = 19,
        SocialAndProfessionalOrganization = 20,
        ForeignCompany = 21,
        BranchOfaForeignEntrepreneurOnTheTerritoryOfRP = 22
    }
}
