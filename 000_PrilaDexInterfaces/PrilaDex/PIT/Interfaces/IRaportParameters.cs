using System.Collections.Generic;

namespace PrilaDex.PIT.Interfaces
{
    /// <summary>
    /// What the payroll hands over to export or print the employees' PIT declarations.
    /// </summary>
    public interface IRaportParameters
    {
        /// <summary>
        /// The payroll XML of each employee's declaration.
        /// </summary>
        List<string> ListOfXml { get; set; }

        /// <summary>
        /// Path of the stylesheet that turns the payroll XML into the declaration of one form
        /// variant (it names KodFormularza and WariantFormularza).
        /// </summary>
        string VersionXSL { get; set; }

        bool GenerateEDeclaration { get; set; }

        bool TabbedPreview { get; set; }

        string LocalisationFilesExport { get; set; }

        bool ShowEDeclarationAfterExport { get; set; }

        string Footer { get; set; }

        bool PrintExtraEmployeeData { get; set; }

        bool PrintDualSide { get; set; }

        bool PrintExplanations { get; set; }

        string StatementOfPayerFirstName { get; set; }

        string StatementOfPayerLastName { get; set; }

        string StatementOfPayerWorkPosition { get; set; }

        string AuthorizedPersonFirstName { get; set; }

        string AuthorizedPersonLastName { get; set; }

        string AuthorizedWorkPosition { get; set; }

        bool NIPOrPesel { get; set; }
    }
}
