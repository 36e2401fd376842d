/*
 * Holds a document type name and its reports for display; Close sets DialogResult to true so the
 * hosting window can close.
 */
using System.Collections.Generic;
using PrilaDex.Payroll.Common.Interfaces.Raporty.MapRap;

namespace PrilaDex.Payroll.PersonalFiles.ApplicationLayer.ViewModels;

public class ReportsListViewModel
{
    public ReportsListViewModel(string documentTypeName, List<IReportsDocumentType> reports)
    {
        Reports = reports;
        DocumentTypeName = documentTypeName;
    }

    public virtual string DocumentTypeName { get; set; }

    public virtual List<IReportsDocumentType> Reports { get; set; }

    public void Close()
    {
        DialogResult = true;
    }
    
    private bool DisposedValue;

    /// <summary>
    /// Only sets the flag once; no resources are released.
    /// </summary>
    protected virtual void Dispose(bool disposing)
    {
        if (!DisposedValue)
        {
            DisposedValue = true;
        }
    }

    public void Dispose()
    {
        Dispose(true);
    }

    public virtual bool? DialogResult { get; set; }
}
