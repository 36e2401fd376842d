namespace PrilaDex.Payroll.eZLA.Interfaces
{
    /// <summary>
    /// An event definition: its id and name.
    /// </summary>
    public interface IEVentDefinitionData
    {
        int IdDefinition { get; set; }

        string DefinitionName { get; set; }
    }
}
