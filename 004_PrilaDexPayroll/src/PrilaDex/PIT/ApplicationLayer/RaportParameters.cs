/*
 * Plain settings bag implementing IRaportParameters, made only of auto-properties with no logic or
 * validation. It carries the XML inputs, an XSL version string, output and printing switches, an
 * export location, footer text, and the names and positions of the payer-statement person and the
 * authorized person.
 */
namespace PrilaDex.PIT.ApplicationLayer
{
    using PrilaDex.PIT.Interfaces;

    using System.Collections.Generic;

    public class RaportParameters : IRaportParameters
    {
        /// <summary>
        /// There is no constructor or initializer, so reference properties such as this list start
        /// null and bool properties start false until a caller sets them.
        /// </summary>
        public List<string> ListOfXml { get; set; }

        public string VersionXSL { get; set; }

        public bool GenerateEDeclaration { get; set; }

        public bool TabbedPreview { get; set; }

        public string LocalisationFilesExport { get; set; }

        public bool ShowEDeclarationAfterExport { get; set; }

        public string Footer { get; set; }

        public bool PrintExtraEmployeeData { get; set; }

        public bool PrintDualSide { get; set; }

        public bool PrintExplanations { get; set; }

        public string StatementOfPayerFirstName { get; set; }

        public string StatementOfPayerLastName { get; set; }

        public string StatementOfPayerWorkPosition { get; set; }

        public string AuthorizedPersonFirstName { get; set; }

        public string AuthorizedPersonLastName { get; set; }

        public string AuthorizedWorkPosition { get; set; }

        public bool NIPOrPesel { get; set; }
    }
}
