using PrilaDex.Payroll.eZLA.Interfaces;

namespace PrilaDex.Payroll.BusinessLayer
{
    /// <summary>
    /// An event definition: its id and name.
    /// </summary>
    public class EVentDefinitionData : IEVentDefinitionData
    {
        public int IdDefinition { get; set; }

        public string DefinitionName { get; set; }
    }
}
