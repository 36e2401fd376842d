namespace PrilaDex.Payroll.eZLA.Interfaces
{
    /// <summary>
    /// Kinds of absence a certificate becomes. The second names stand for the same kinds: an
    /// incapacity is sickness, hospital treatment is a hospital stay, the care of a child over 14
    /// is the care of a family member and the care of a younger child is childcare.
    /// </summary>
    public enum IAbsenceEnumType
    {
        Sickness,
        HospitalStay,
        FamilyMemberCare,
        Childcare,
        HealthStop = Sickness,
        HospitalInpatientTreatment = HospitalStay,
        HealthChildOver14 = FamilyMemberCare,
        HealthChildUnder14 = Childcare,
    }
}
