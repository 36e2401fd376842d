namespace Lorvomex.Common.Subjects.Company
{
    /// <summary>
    /// Outcome of reading the company data.
    /// </summary>
    public class CompanyResult
    {
        public CompanyResult(bool success)
        {
            Success = success;
        }

        public bool Success { get; }
    }
}
