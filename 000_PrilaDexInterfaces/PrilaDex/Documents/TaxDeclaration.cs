namespace PrilaDex.Documents
{
    /// <summary>
    /// A tax declaration of the register.
    /// </summary>
    public class TaxDeclaration : Document
    {
    }
}
