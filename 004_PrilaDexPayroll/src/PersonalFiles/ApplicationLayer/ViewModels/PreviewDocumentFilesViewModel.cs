/*
 * Lets the user pick one of the supplied document files and preview it, or close the window with a
 * positive DialogResult.
 */
using System.Collections.Generic;
using DevExpress.Mvvm;
using Microsoft.Practices.Unity;
using PersonalFilesApi.BusinessModel;
using PrilaDex.App.Interfaces;

namespace PrilaDex.Payroll.PersonalFiles.ApplicationLayer.ViewModels;

public class PreviewDocumentFilesViewModel
{
    private IUnityContainer container;

    public virtual bool? DialogResult { get; set; }

    public virtual bool WaitShow { get; set; }

    public List<DocumentFile> FilesList { get; set; }

    public virtual DocumentFile SelectedFile { get; set; }
    
    /// <summary>
    /// The caller's list is used as given, so later changes to it show in FilesList.
    /// </summary>
    public PreviewDocumentFilesViewModel(IUnityContainer container, List<DocumentFile> documentFiles)
    {
        this.container = container;
        FilesList = documentFiles;
    }

    public void CloseWindow()
    {
        DialogResult = true;
    }

    public void ShowPreview()
    {
        // With no selection, the preview request is silently ignored.
        if (SelectedFile != null)
        {
            if (SelectedFile.File != null)
            {
                SelectedFile.ShowDociumentFilePreview();
            }
            else
            {
                // A file with no content gets an error box titled with the product name instead of
                // a preview.
                IApplicationInfo payrollAppInfo = container.Resolve<IApplicationInfo>();
                MessageBoxService.ShowMessage("Wybrany plik jest pusty.", payrollAppInfo.ProductName, MessageButton.OK, MessageIcon.Error);
            }
        }
    }
    
    protected virtual IMessageBoxService MessageBoxService => null;
}
