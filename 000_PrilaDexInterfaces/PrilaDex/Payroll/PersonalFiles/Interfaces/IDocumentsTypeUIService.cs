using PersonalFilesApi.BusinessModel;

namespace PrilaDex.Payroll.PersonalFiles.Interfaces
{
    /// <summary>
    /// The document type windows: add a type, choose a type.
    /// </summary>
    public interface IDocumentsTypeUIService
    {
        bool? ShowAddDocumentTypeDialog(DocumentType documentType);

        bool? ChooseEteczkaDocumentType(string eteczkaDocumentShortName, out string newShortName);
    }
}
