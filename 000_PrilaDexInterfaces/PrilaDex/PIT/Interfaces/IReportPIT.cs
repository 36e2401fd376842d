using System.Collections.Generic;
using Lorvomex.Common.Defs;

namespace PrilaDex.PIT.Interfaces
{
    /// <summary>
    /// Builds the PIT declarations: from the payroll XML (export) or from the register's documents (print).
    /// </summary>
    public interface IReportPIT
    {
        /// <summary>
        /// Exports the declarations; listDeclaration gets the typed declarations, or null when the
        /// form is unknown or a declaration could not be written.
        /// </summary>
        void GetREPXReport(IRaportParameters raportParameters, out object listDeclaration);

        /// <summary>
        /// Reads the register's declarations for printing, grouped by report layout.
        /// </summary>
        void GetRexpDataFromRDF(List<IIdentifier> identifiersList, out List<IRaportParametersRDF> listDeclaration, bool printExplanations,
            bool printNameAndSurname, bool printDualSide, bool printUSAddress, string footer);
    }
}
