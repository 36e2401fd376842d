using System.Linq;
using PersonalFilesApi.BusinessModel;
using PrilaDex.Payroll.PersonalFiles.ApplicationLayer.Cache;
using Unity;

namespace PrilaDex.Payroll.Common.ApplicationLayer.PersonalFiles.ViewModels
{
    /// <summary>
    /// Choosing the personal-files document type a payroll document is filed as; the type with
    /// the given short name is chosen at the start.
    /// </summary>
    public class SetPersonalFileDocumentTypeViewModel
    {
        public SetPersonalFileDocumentTypeViewModel(IUnityContainer container, string eteczkaDocumentShortName)
        {
            SelectedType = DocumentTypesCache.Get(container).FirstOrDefault(t => t.ShortName == eteczkaDocumentShortName);
        }

        public virtual DocumentType SelectedType { get; set; }
    }
}
