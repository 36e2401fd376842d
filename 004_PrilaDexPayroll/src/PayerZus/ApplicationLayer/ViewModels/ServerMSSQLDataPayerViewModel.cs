/*
 * Wizard page for choosing a SQL Server and how to log in to it, before payer data is imported.
 * Initialize fills the server list and resets the login fields. Setting the server name triggers a
 * credential lookup, and toggling login mode refills the user name; these handlers use the
 * userNameChangedInCode flag so code-driven edits skip validation. On Next, Func runs in the
 * background: it tests the connection, rejects servers without SQL authentication and reads the
 * database list from master into the shared import model. Save copies the chosen settings into
 * that same model.
 */
using DevExpress.Mvvm;
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.Mvvm.POCO;
using DevExpress.Xpf.Editors;
using PrilaDex.Administration.ApplicationLayer;
using PrilaDex.Administration.Interfaces;
using PrilaDex.Administration.Interfaces.Models;
using PrilaDex.Payroll.Common.ApplicationLayer.PayerZus.Resources.SQLQuery;
using PrilaDex.Payroll.Common.ApplicationLayer.PayerZus.ViewModels;
using PrilaDex.Common.Styles.Generic.Validations;
using PrilaDex.Common.Styles.Generic.ViewModels;
using PrilaDex.Payroll.ApplicationLayer;
using PrilaDex.Payroll.ApplicationLayer.Managment.Views;
using PrilaDex.Payroll.PayerZus.ApplicationLayer.Properties;
using PrilaDex.Payroll.PayerZus.ApplicationLayer.Services;
using PrilaDex.Payroll.PayerZus.Interfaces;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using AdminResources = PrilaDex.Administration.ApplicationLayer.Properties.Resources;

namespace PrilaDex.Payroll.PayerZus.ApplicationLayer.ViewModels
{
  /// <summary>
  /// ImplementIDataErrorInfo makes the DevExpress POCO proxy report errors for properties marked
  /// ValidationByProperty, which is why the validators raise change notifications for ServerName
  /// and UserName after setting the error text.
  /// </summary>
  [POCOViewModel(ImplementIDataErrorInfo = true)]
  public class ServerMSSQLDataPayerViewModel : WizardPageViewModel
  {
    IDBAdmin dbadmin;
    public ServerMSSQLDataPayerViewModel(
        PrilaDex.Common.Styles.Generic.Services.ISageMessageBoxService sageMessageBoxService,
        IDBAdmin dbadmin,
        IImportFromPayerData data)
      : base(sageMessageBoxService, false)
    {
      this.Model = data;
      this.dbadmin = dbadmin;
      this.BackButtonVisibility = false;
    }

    IImportFromPayerData Model { get; set; }

    string myTitle = string.Empty;
    string infoString = string.Empty;
    string titleString = string.Empty;
    string tooltipString = string.Empty;
    /// <summary>
    /// Busy message that NextBackgroundOperation hands to the base class while Func runs.
    /// </summary>
    protected virtual string Msg { get => "Sprawdzanie serwera"; }


    public virtual string TitleString { get => titleString; set => titleString = value; }
    public virtual string InfoString { get => infoString; private set => infoString = value; }
    public virtual string TooltipString { get => tooltipString; private set => tooltipString = value; }
    public override bool CanCancel { get { return true; } }
    public override bool? CanClose { get => base.CanClose; }
    public override string Title { get => myTitle; }
    public override bool CanGoBack { get => false; }
    public virtual int FixedFieldWidth { get => 330; }
    public virtual int MinAddSettingsColWidth { get => 240; }
    public virtual bool ServerNamesPopupOpen { get; set; }
    public virtual int FirstColumnWidth { get => 89; }
    public virtual bool DisableServerEditing { get; set; }
    public virtual ObservableCollection<string> ServerNames { get; set; }
    [ValidationByProperty]
    public virtual string ServerName { get; set; }
    public virtual string ServerNameError { get; set; }
    public virtual bool IntegratedLogging { get; set; }
    [ValidationByProperty]
    public virtual string UserName { get; set; }
    public virtual string UserNameError { get; set; }
    public virtual string UserPassword { get; set; }
    public virtual bool SettingsChecked { get; set; }



    protected virtual bool ServerNameValidation()
    {
      // True means the name is missing; a blank server name is an error here, while
      // ServerNameError is cleared otherwise.
      bool validationResult = string.IsNullOrEmpty(this.ServerName);
      this.ServerNameError = validationResult ? AdminResources.ServerNameEmpty : string.Empty;
      this.RaisePropertyChanged(x => x.ServerName);
      return validationResult;
    }

    protected virtual bool UserNameValidation()
    {
      // An empty user name counts as an error only once SettingsChecked is set, only under SQL
      // login, and never while SetLoggingParameters is assigning the field itself. Otherwise
      // clearing the name in code would flash an error.
      bool validationResult = SettingsChecked && !IntegratedLogging && string.IsNullOrEmpty(this.UserName) && !userNameChangedInCode;
      this.UserNameError = validationResult ? AdminResources.UserNameEmpty : string.Empty;
      this.RaisePropertyChanged(x => x.UserName);
      return validationResult;
    }

    protected void SetServerNameError(string error)
    {
      ServerNameError = error;
      this.RaisePropertyChanged(x => x.ServerName);
    }

    protected void SetUserNameError(string error)
    {
      UserNameError = error;
      this.RaisePropertyChanged(x => x.UserName);
    }

    bool useSageSqlUser = false;
    /// <summary>
    /// Runs through the POCO OnXChanged convention whenever ServerName is set, including from
    /// SetServerNames and FindAllServers.
    /// </summary>
    protected void OnServerNameChanged()
    {
      useSageSqlUser = false;
      // For a Sage instance, the stored admin credentials are used only if that login is sysadmin
      // on the server; otherwise login falls back to the defaults set by SetLoggingParameters.
      if (DBAdministrator.IsSageSqlInstance(ServerName))
      {
        ILoginParams loginParams = DBAdministrator.GetDBAdminCredential(dbadmin);
        this.StartLongOperation("Sprawdzanie połączenia z serwerem.", () =>
        {
          useSageSqlUser = DBAdministrator.UserIsSysAdmin(ServerName, loginParams);
          if (useSageSqlUser)
            SetLoggingParameters(loginParams.Login, loginParams.Password);
          else
            SetLoggingParameters();
        });
      }
      else
      {
        ServerNameValidation();
        SetLoggingParameters();
      }
    }

    protected void OnIntegratedLoggingChanged()
    {
      // Skipped while SetLoggingParameters itself flips IntegratedLogging, which would otherwise
      // call it again from inside itself.
      if (!userNameChangedInCode)
        SetLoggingParameters();
    }

    protected void OnUserNameChanged()
    {
      UserNameValidation();
    }

    protected override void Initialize()
    {
      ValidationByPropertyAttribute.ClearAllErrors(this);
      // Runs before IntegratedLogging is set so that the login defaults below are filled for the
      // server that was just picked.
      SetServerNames();
      SettingsChecked = false;
      IntegratedLogging = true;
      TitleString = AdminResources.ServerChooseString;
      InfoString = string.Empty;
      TooltipString = AdminResources.AddCompanyTooltip;
      myTitle = AdminResources.MSSQLServer;
    }

    protected override void Save()
    {
      Model.MSSQLConnectionData.UserName = UserName;
      Model.MSSQLConnectionData.UserPassword = UserPassword;
      Model.MSSQLConnectionData.ServerName = this.ServerName;
      Model.MSSQLConnectionData.IntegratedLogging = this.IntegratedLogging;
      // This only updates the in-memory setting; Func writes the settings to disk after a
      // successful check.
      Settings.Default.LastServerName = this.ServerName;
      base.Save();
    }

    public override void ValidateProperties()
    {
      ServerNameValidation();
      UserNameValidation();
    }

    protected override void NextBackgroundOperation(ref Func<bool> func, ref string msg)
    {
      msg = Msg;
      // The base class runs func in the background and shows msg; a true result from Func lets the
      // wizard move on.
      func = () => Func();
    }

    protected void SetServerNames()
    {
      // A non-null list means the servers were already looked up, so the slow availability probes
      // are not repeated when the page is shown again.
      if (ServerNames != null) // Było już wywoływane sprawdzanie dostępnych serwerów SQL >> Unikaj ponownego wyszukiwania
        return;
      ServerNames = new ObservableCollection<string>();
      if (!DisableServerEditing)
      {
        // Fallback order: the last server used successfully, then the one stored in the model,
        // then this machine with the default instance, then this machine alone, then an empty
        // entry.
        if (!string.IsNullOrEmpty(Settings.Default.LastServerName)) // Próba odwołania się do ostatnego udanego połączenia 
          ServerNames.Add(Settings.Default.LastServerName);
        else if (!string.IsNullOrEmpty(Model.MSSQLConnectionData.ServerName)) // Próba odwołania się do zapamiętanego poprawnego połączenia 
          ServerNames.Add(Model.MSSQLConnectionData.ServerName);
        else // Używanie MachineName z instancji sage
        {
          string machineNamePath = Environment.MachineName;
          string machineNamePathWithInstance = machineNamePath + "\\" + PrilaDex.Administration.ApplicationLayer.Properties.Settings.Default.SageServer;
          if (DBAdministrator.CheckServerAvailability(machineNamePathWithInstance))
            ServerNames.Add(machineNamePathWithInstance);
          else if (DBAdministrator.CheckServerAvailability(machineNamePath))
            ServerNames.Add(machineNamePath);
          else
            ServerNames.Add("");
        }
        // Assigning ServerName fires OnServerNameChanged, so the credential check starts as soon
        // as the list is built.
        ServerName = ServerNames.FirstOrDefault();
      }
    }

    protected bool AndDatabaseNames()
    {
      bool hasError = false;
      try
      {
        var connectionService = new PayerConnectionService();
        // The model's database name is overwritten with master, so the listing query runs against
        // the system database whatever was chosen before.
        Model.MSSQLConnectionData.DatabaseName = "master";
        connectionService.CreateConnection(Model.MSSQLConnectionData);
        if (connectionService != null)
        {
          Model.ListDatabaseAndPayer.ListDatabases = connectionService.DbConnectionService
                .ExecuteQueryWithListStringResult(SQLQuery.ShowDatabaseList);

          // A null or empty list is reported on the server field just like a failed connection,
          // and the page stays put.
          if (Model.ListDatabaseAndPayer.ListDatabases == null
            || Model.ListDatabaseAndPayer.ListDatabases.Count == 0)
          {
            hasError = true;
            ValidationByPropertyAttribute.SetError(this, x => x.ServerName, PayerResource.NoDatabasePayer);
          }
          else
          {
            Model.ListDatabaseAndPayer.ListDatabases.Sort();
          }
        }
      }
      catch (Exception)
      {
        hasError = true;
        ValidationByPropertyAttribute.SetError(this, x => x.ServerName, AdminResources.ServerConnectionError);
      }
      // True signals failure, which matches Func's convention where true means error.
      return hasError;
    }

    /// <summary>
    /// Error checks run in order, and each runs only if the previous one passed: connection test,
    /// mixed-mode check, database listing. Internally result true means an error, but the method
    /// returns the opposite, so true means the page may advance.
    /// </summary>
    protected virtual bool Func()
    {
      bool result = false;
      result = ServerError();
      if (result)
        ValidationByPropertyAttribute.SetError(this, x => x.ServerName, AdminResources.ServerConnectionError);

      else if (!result)
      {
        bool? mixedMode = DBAdministrator.IsMixedModeEnabled(ServerName, UserName, UserPassword, IntegratedLogging);
        // A null answer from IsMixedModeEnabled is not treated as disabled, so only an explicit
        // false stops here.
        result = mixedMode.HasValue && !mixedMode.Value;
        if (result)
          SetServerNameError("Serwer bazy danych ma wyłączone uwierzytelnianie Sql.");
        else
          result = AndDatabaseNames();
      }

      if (result)
      {
        // On failure, validation is re-run so the error texts show, and false keeps the wizard on
        // this page.
        Validate();
        return false;
      }
      else
      {
        // On success, the LastServerName stored by Save is written to disk.
        Settings.Default.Save();
        return result == false;
      }
    }

    bool userNameChangedInCode;
    void SetLoggingParameters(string userName = null, string password = null)
    {
      SetUserNameError(string.Empty);
      // Set for the duration of the assignments below so OnIntegratedLoggingChanged and
      // UserNameValidation ignore changes made here.
      userNameChangedInCode = true;
      // Both values must be present to switch to SQL login; for example, a login with an empty
      // password goes to the else branch.
      if (!string.IsNullOrEmpty(userName) && !string.IsNullOrEmpty(password))
      {
        IntegratedLogging = false;
        UserName = userName;
        UserPassword = password;
      }
      else
      {
        UserPassword = "";
        if (!IntegratedLogging)
          UserName = string.Empty;
        else
          Task.Factory.StartNew(() => UserName = DBAdministrator.GetUserName(ServerName));
      }

      userNameChangedInCode = false;
    }

    bool serverNamesLoaded = false;
    /// <summary>
    /// Handler for the server combo's popup-opening event; the list is built once, and later
    /// openings go ahead normally.
    /// </summary>
    public void FindAllServers(OpenPopupEventArgs args)
    {
      if (serverNamesLoaded)
        return;
      ServerNamesPopupOpen = false;
      ValidationByPropertyAttribute.ClearAllErrors(this);
      // Cancelling stops the popup from opening empty; it is reopened by setting
      // ServerNamesPopupOpen once the list is loaded.
      args.Cancel = true;
      this.StartLongOperation(AdminResources.ServerListLoading, () =>
      {
        var sqlServerList = DBAdministrator.GetSqlServerInstancesColl(false);
        string pcName = Environment.MachineName;
        string defInstanceName = AdminResources.DbInstanceName;
        int pcDefIndex = -1;
        // The index is used only below, to pick the machine's default instance when no server name
        // is set yet.
        if (sqlServerList.Count > 0)
          pcDefIndex = sqlServerList.IndexOf($"{pcName}\\{defInstanceName}");
        // The indexes of names containing the machine name come first, then those containing the
        // default instance name in alphabetical order; the same entry can match both.
        var pcNameServList = sqlServerList.Select((l, i) => new { lName = l, Index = i }).Where(x => x.lName.Contains(pcName)).Select(x => x.Index);
        var pcInstNameServList = sqlServerList.Select((s, i) => new { sName = s, Index = i }).Where(x => x.sName.Contains(defInstanceName)).OrderBy(x => x.sName).Select(x => x.Index);
        ObservableCollection<string> localSqlServerLIst = new ObservableCollection<string>();
        foreach (var item in pcNameServList)
          localSqlServerLIst.Add(sqlServerList[item]);
        foreach (var item in pcInstNameServList)
          localSqlServerLIst.Add(sqlServerList[item]);
        // Indexes are removed in descending order so earlier removals do not shift later ones. For
        // example, with list [SRV\B, PC1\A, PC1] on machine PC1, indexes 2 and 1 are removed,
        // leaving [SRV\B].
        var itemsToRemove = pcNameServList.Concat(pcInstNameServList).Distinct().OrderBy(i => i);
        var indexsToRemove = new List<int>();
        indexsToRemove = itemsToRemove.ToList();
        indexsToRemove.Reverse();
        for (int i = 0; i < indexsToRemove.Count(); i++)
          sqlServerList.RemoveAt(indexsToRemove[i]);
        sqlServerList.Sort();
        // Union keeps the order of its first list and drops duplicates, so local matches stay
        // first and the rest follow in sorted order; the example gives [PC1\A, PC1, SRV\B].
        localSqlServerLIst = Extensions.ToObservableCollection(localSqlServerLIst.Union(sqlServerList));
        ServerNames = localSqlServerLIst;
        if (string.IsNullOrEmpty(ServerName))
        {
          if (pcDefIndex > -1)
            ServerName = $"{pcName}\\{defInstanceName}";
          else if (ServerNames.Count > 0)
            ServerName = ServerNames.FirstOrDefault();
        }
        serverNamesLoaded = true;
        ServerNamesPopupOpen = true;
      });
    }

    bool IsServerLocal()
    {
      // The check is case-insensitive and ignores surrounding spaces: the machine name, "." or
      // "(local)" matches either alone or followed by a backslash and an instance, so
      // "(LOCAL)\SQL" counts as local.
      string serverName = (ServerName ?? "").Trim().ToLower();
      return (new string[] { Environment.MachineName.ToLower(), ".", "(local)" })
        .Any(
          x => (serverName.Length.Equals(x.Length) && serverName.StartsWith(x)) ||
          (serverName.Length > x.Length && serverName.StartsWith(x + "\\"))
          );
    }
    protected bool ServerError()
    {
      // Returns true when the test connection with the current login settings fails.
      return DBAdministrator.TestConnection(ServerName, UserName, UserPassword, IntegratedLogging) == false;
    }
    protected virtual bool ConnectionError()
    {
      var result = new Lorvomex.Common.Defs.CResult("Sprawdzanie poprawności danych");
      // CResult is used as a condition here, so each step runs only while the earlier steps have
      // reported no failure.
      if (result)
        result.Add(Lorvomex.Common.DAL.DALFInitialization.InitializeMainDALPlugins(
				  DBAdministrator.SetMSSQLServerDALPluginParameters(this.ServerName, null, false, IntegratedLogging, UserName, UserPassword, IntegratedLogging, UserName, UserPassword)));
      if (result)
        result.Add(Lorvomex.Common.DAL.FDatabase.ValidateServerProperties());
      if (!result)
      {
        Exception[] errors;
        // The checks go from most specific to most general: an unsupported server version, then
        // bad parameters mapped to a field, and only then any other DAL error, which is shown in a
        // message box.
        errors = result.GetErrors(true, new Type[] { typeof(Lorvomex.Common.DAL.DALNotSupportedServerVersionException) });
        if (errors != null && errors.Length > 0)
        {
          this.ServerNameError = errors[0].Message;
          return true;
        }

        Lorvomex.Common.DAL.DALPluginParameterIncorrectException[] parameterProblems;
        parameterProblems = result.GetErrors<Lorvomex.Common.DAL.DALPluginParameterIncorrectException>(true);
        if (parameterProblems != null && parameterProblems.Length > 0)
        {
          foreach (var parameterProblem in parameterProblems)
          {
            if (parameterProblem != null && !string.IsNullOrWhiteSpace(parameterProblem.ParamName) &&
              parameterProblem.ParamName == "SQLServer")
            {
              this.ServerNameError = AdminResources.ServerNameError;
              return true;
            }
            else if (parameterProblem != null && !string.IsNullOrWhiteSpace(parameterProblem.ParamName) &&
              (parameterProblem.ParamName == "UserName" || parameterProblem.ParamName == "SAUser"))
            {
              // A rejected user parameter switches to SQL login so the user name field the error
              // refers to can be edited.
              this.IntegratedLogging = false;
              this.UserNameError = AdminResources.UserNameAndPasswordError;
              return true;
            }
          }
        }

        errors = result.GetErrors(true, new Type[] { typeof(Lorvomex.Common.DAL.DALException) });
        if (errors != null && errors.Length > 0)
        {
          this.SageMessageBoxService.ShowError(errors[0].Message);
          return true;
        }
      }
      // False means no error was found.
      return false;
    }
  }
}
