namespace PrilaDex.Payroll.Interfaces.Business
{
    /// <summary>
    /// Attribute ids of the education data; the school and the highest education level carry them
    /// under the same ids.
    /// </summary>
    public static class HrDataNames
    {
        public const int AcademicTitle = 8403;

        public const int ProfessionalTitle = 8405;

        public const int EducationLevel = 8410;
    }
}
