namespace PrilaDex.Payroll.Interfaces.Business
{
    /// <summary>
    /// Employee data read from an import file.
    /// </summary>
    public interface IEmplDataImport : IEmplData
    {
        System.DateTime DateofBirth { get; set; }

        System.Collections.Generic.List<ICustomId> CustomId { get; set; }
    }
}
