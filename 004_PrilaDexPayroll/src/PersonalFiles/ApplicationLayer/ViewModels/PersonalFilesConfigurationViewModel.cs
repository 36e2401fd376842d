/*
 * Collects a contact e-mail for a company and sends it, with the company's NIP, name and a stored
 * URL, through an ICompanyManager resolved from the Unity container. SetParameters must run before
 * Send, since the URL is kept only in a private field. Every Email change and every Send call runs
 * the same validation, which fills EmailError and asks the view to show errors. A failed or
 * rejected send is reported in a message box. A successful one shows a confirmation and sets
 * DialogResult to true.
 */
using System;
using System.Windows.Forms;
using DevExpress.Mvvm;
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.Mvvm.POCO;
using Microsoft.Practices.Unity;
using PrilaDex.Common.Styles.Generic.Validations;
using PrilaDex.Payroll.ApplicationLayer;
using PrilaDex.Payroll.PersonalFiles.Interfaces;

namespace PrilaDex.Payroll.PersonalFiles.ApplicationLayer.ViewModels;

/// <summary>
/// DevExpress builds a runtime proxy from this class, so its virtual properties raise change
/// notifications and the protected service property is filled in.
/// </summary>
[POCOViewModel(ImplementIDataErrorInfo = true)]
public class PersonalFilesConfigurationViewModel : IDisposable
{
    protected IUnityContainer container;
    private string url;
    private bool disposedValue;

    public PersonalFilesConfigurationViewModel(IUnityContainer Container)
    {
        container = Container;
        HasErrors = true;
    }

    public virtual string CompanyName { get; set; }

    public virtual string CompanyNip { get; set; }

    [ValidationByProperty]
    public virtual string Email { get; set; }

    public virtual string EmailError { get; set; }

    public virtual bool HasErrors { get; set; }
    public virtual Action<bool> ForceShowErrors { get; set; }

    protected virtual IMessageBoxService MessageBoxService => null;
    public virtual bool? DialogResult { get; set; }


    public void Send()
    {
        // Invalid input stops here, and the error text has already been set and shown.
        if (!emailValidation())
        {
            return;
        }

        try
        {
            Cursor.Current = Cursors.WaitCursor;
            // The manager reports failure by returning false, which is turned into an exception so
            // that both kinds of failure use the same message.
            if (container.Resolve<ICompanyManager>().SendEmail(url, Email, CompanyNip, CompanyName))
            {
                MessageBoxService.ShowMessage("Informacje zostały przesłane.", "", MessageButton.OK, MessageIcon.Information);
                DialogResult = true;
            }
            else
            {
                // Because the message is empty, the catch shows the plain text ending in a period.
                // A message such as "timeout" would instead be appended after a colon.
                throw new Exception("");
            }
        }
        catch (Exception e)
        {
            MessageBoxService.ShowMessage($"Wysłanie nie powiodło się{(string.IsNullOrEmpty(e.Message) ? "." : ": " + e.Message)}", "Błąd wysyłania", MessageButton.OK,
                MessageIcon.Error);
        }
        finally
        {
            // The wait cursor is restored on success, on failure and on early exceptions alike.
            Cursor.Current = Cursors.Default;
        }
    }
    
    public void SetParameters(string companyName, string nip, string url)
    {
        CompanyName = companyName;
        CompanyNip = nip;
        this.url = url;
    }

    /// <summary>
    /// The DevExpress POCO convention calls this after each change to Email.
    /// </summary>
    protected void OnEmailChanged()
    {
        emailValidation();
    }

    /// <summary>
    /// Returns true only for a non-empty address that passes isValidEmail. An empty address sets
    /// the "enter address" message, an invalid one sets the "wrong address" message, and a valid
    /// one clears EmailError.
    /// </summary>
    private bool emailValidation()
    {
        var validated = true;

        if (string.IsNullOrEmpty(Email))
        {
            EmailError = "Wprowadź adres e-mail.";
            validated = false;
        }
        else
        {
            validated = Email.isValidEmail();
            EmailError = validated ? string.Empty : "Błędny adres e-mail.";
        }

        // Re-raising Email's change makes the bound editor read its error state again.
        this.RaisePropertyChanged(x => x.Email);
        // The view (PersonalFilesConfigurationControl) sets ForceShowErrors as it creates the view model.
        ForceShowErrors(true);

        return validated;
    }

    #region IDisposable Support

    /// <summary>
    /// Only marks the instance as disposed; later calls change nothing.
    /// </summary>
    protected virtual void Dispose(bool disposing)
    {
        if (!disposedValue)
        {
            disposedValue = true;
        }
    }
    
    public void Dispose()
    {
        Dispose(true);
    }

    #endregion
}
