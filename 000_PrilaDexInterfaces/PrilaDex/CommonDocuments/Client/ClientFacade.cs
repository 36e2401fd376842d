/*
 * Keeps the register in memory: a static list of declarations and a static map of documents by id,
 * shared by every caller. Each method matches on IIdentifier.IntId or on the name, fills its ref
 * arguments and returns a CResult labelled with the method name; only GetDeclarationStatus adds an
 * error to it.
 */
using System.Collections.Generic;
using System.Linq;
using Lorvomex.Common.Defs;
using PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries;

namespace PrilaDex.CommonDocuments.Client
{
    /// <summary>
    /// The client of the documents register: declarations by name and documents by id.
    /// </summary>
    public static class ClientFacade
    {
        public static List<RegisteredDeclaration> Declarations { get; } = new List<RegisteredDeclaration>();

        public static Dictionary<int, IClientDocument> Documents { get; } = new Dictionary<int, IClientDocument>();

        public static IResult CheckDeclarationExists(string name, ref bool exists, ref IIdentifier declarationId)
        {
            // Names compare exactly; with duplicates the first added wins, and with no match
            // exists is false and declarationId null.
            var declaration = Declarations.FirstOrDefault(d => d.Name == name);
            exists = declaration != null;
            declarationId = declaration != null ? new CIdentifier(declaration.Id) : null;
            return new CResult("ClientFacade.CheckDeclarationExists");
        }

        public static IResult DeleteDeclaration(IIdentifier declarationId)
        {
            // Removes every declaration with that id; an unknown id changes nothing.
            Declarations.RemoveAll(d => d.Id == declarationId.IntId);
            return new CResult("ClientFacade.DeleteDeclaration");
        }

        public static IResult GetDeclarationStatus(IIdentifier declarationId, ref System.Guid status)
        {
            var declaration = Declarations.FirstOrDefault(d => d.Id == declarationId.IntId);
            var result = new CResult("ClientFacade.GetDeclarationStatus");
            if (declaration == null)
            {
                // For an unknown id, status keeps whatever the caller passed in.
                return result.Add(new KeyNotFoundException("No declaration " + declarationId.IntId));
            }

            status = declaration.Status;
            return result;
        }

        /// <summary>
        /// Registers the declaration as valid under the name; document gets its new id.
        /// </summary>
        public static IResult AddDeclaration(string xml, string name, ref IIdentifier document)
        {
            // The new id is one more than the largest so far, or 1 for an empty list because
            // DefaultIfEmpty supplies 0; e.g. with ids 1, 2, 3, deleting 3 makes the next id 3
            // again.
            var declaration = new RegisteredDeclaration
            {
                Id = Declarations.Select(d => d.Id).DefaultIfEmpty().Max() + 1,
                Name = name,
                Xml = xml,
                Status = Statuses.Elements.Valid.Guid,
            };
            Declarations.Add(declaration);
            document = new CIdentifier(declaration.Id);
            return new CResult("ClientFacade.AddDeclaration");
        }

        public static IResult GetDocumentInfo(IIdentifier documentId, ref IClientDocument document)
        {
            // An unknown id leaves document null through TryGetValue's out default.
            Documents.TryGetValue(documentId.IntId, out document);
            return new CResult("ClientFacade.GetDocumentInfo");
        }

        public static IResult GetDeclarationReferenceNumber(IIdentifier declarationId, ref string referenceNumber)
        {
            // An unknown id and a declaration with no reference number both give an empty string.
            referenceNumber = Declarations.FirstOrDefault(d => d.Id == declarationId.IntId)?.ReferenceNumber ?? string.Empty;
            return new CResult("ClientFacade.GetDeclarationReferenceNumber");
        }
    }
}
