/*
 * Wraps a personal-files Document with a display label for its group and a flag marking it as
 * recently added.
 */
using PersonalFilesApi.BusinessModel;
using PrilaDex.Payroll.PersonalFiles.Interfaces;

namespace PrilaDex.Payroll.PersonalFiles.BusinessLayer
{
    public class DocumentExtended : IDocumentExtended
    {
        public Document Document { get; set; }

        public string GroupNumber
        {
            get
            {
                // No document or no group gives an empty label; otherwise group "Akta" numbered 3
                // in section "A" gives "Akta (A/3)".
                if (Document?.Group == null)
                {
                    return string.Empty;
                }
                return $"{Document.Group.Name} ({Document.DocumentType.Section.Name}/{Document.Group.Number})";
            }
        }

        public bool RecentlyAdded { get; set; }

        public DocumentExtended()
        { }

        public DocumentExtended(Document document)
        {
            this.Document = document;
        }
    }
}
