using System.Collections.Generic;
using Lorvomex.Common.Defs;
using PrilaDex.PIT.Interfaces.Enums;

namespace PrilaDex.PIT.Interfaces
{
    /// <summary>
    /// The PIT declarations the shell asks for: export, print settings and the status dialog.
    /// </summary>
    public interface IPITService
    {
        void GetREPXReport(IRaportParameters raportParameters, out object listDeclaration);

        /// <summary>
        /// Asks for the print settings and reads the declarations; false when the user cancels.
        /// </summary>
        bool GetRexpDataFromRDF(List<IIdentifier> identifiersList, string footer, bool HSYSenable, out List<IRaportParametersRDF> listDeclaration, out int typeOfShowing, out bool tabbedPreview);

        /// <summary>
        /// Asks what to do with a declaration that already exists; false when the user cancels.
        /// </summary>
        bool ShowDeclarationStatus(string title, bool isKorekta, bool isSent, out DeclarationEventEnum declarationEventEnum, out bool setForAllDeclaration);
    }
}
