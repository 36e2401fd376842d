namespace PrilaDex.PIT.Interfaces.CPP
{
    /// <summary>
    /// The native program's e-declaration viewer.
    /// </summary>
    public interface IShowEDeclarationCPP
    {
        /// <summary>
        /// Opens the register's declaration of that name.
        /// </summary>
        void ShowDeclaration(string declarationName);
    }
}
