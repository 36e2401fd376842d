namespace PrilaDex.Payroll.Common.Interfaces.PPK
{
    /// <summary>
    /// The PPK documents generated or sent.
    /// </summary>
    public interface IPpkFileRepository
    {
        IPpkFile GetDocumentById(int id);

        int SavePpkFile(IPpkFile file);
    }
}
