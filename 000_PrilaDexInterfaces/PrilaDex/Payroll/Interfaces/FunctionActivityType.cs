namespace PrilaDex.Payroll.Interfaces
{
    /// <summary>
    /// Program functions the shell can switch on: PPK exchange through an API platform or upload,
    /// and the two kinds of PPK API plugins (signed with the program's key, or by another maker).
    /// </summary>
    public enum FunctionActivityType
    {
        PPKPlatform,
        PPKUploadCore,
        PPKSAGE,
        PPKINFO,
    }
}
