/*
 * Backs a settings screen that chooses between an API provider plugin and form filling, and edits
 * the optional data items a plugin exports. Main settings are read from and written to the
 * settings store at index 0. `ReadSettings` and `Save` both change state through the property
 * setters, which raise the editing flag, so each clears it again when done. Optional data has its
 * own edit cycle: it is loaded when the second tab is selected, and cloned copies are kept so that
 * `CancelPropertiesToExport` can restore them.
 */
namespace PrilaDex.Payroll.Common.ApplicationLayer.PPK.ViewModels
{
    using System.Collections.Generic;
    using System.Linq;
    using DevExpress.Mvvm;
    using DevExpress.Mvvm.POCO;
    using PrilaDex.App.Interfaces;
    using PrilaDex.Payroll.Common.ApplicationLayer.PPK.Services;
    using PrilaDex.Payroll.Common.ApplicationLayer.PPK.Services.PluginManagement;
    using PrilaDex.Payroll.Common.Interfaces.PPK;
    using PrilaDex.Payroll.Interfaces;

    public class PPKSettingsViewModel
    {
        #region protected readonly

        protected readonly ApiPluginService apiPluginService;
        protected readonly ISettingsSafe settingsSafe;
        protected readonly IPpkSettingsService settingsService;
        protected readonly OptionalDataService optionalDataService;

        #endregion

        /// <summary>
        /// Backing field for `IsApiEnabled`; `Save` reads it directly when looking up the plugin
        /// file name.
        /// </summary>
        private bool isApiEnabled;

        #region Services

        protected virtual IMessageBoxService MessageBoxService => this.GetService<IMessageBoxService>();

        public virtual IDispatcherService DispatcherService => null;

        #endregion

        #region properties

        public virtual Dictionary<string, System.Collections.ObjectModel.ObservableCollection<IOptionalDataItem>> OptionalDataDictionary { get; set; }

        /// <summary>
        /// Any real change marks the form as edited and rebuilds the plugin settings content, which
        /// is shown only while the API is enabled.
        /// </summary>
        public virtual bool IsApiEnabled
        {
            get => this.isApiEnabled;
            set
            {
                if (this.isApiEnabled != value)
                {
                    this.IsEditingMode = true;
                    this.isApiEnabled = value;
                    this.SetSettingsControl();
                    this.RaisePropertyChanged(x => x.IsApiEnabled);
                }
            }
        }

        public virtual bool SelectedSecondTab { get; set; }

        public virtual System.Windows.Controls.ContentControl PluginSettingsContent { get; set; }

        public virtual System.Collections.ObjectModel.ObservableCollection<ApiPluginInfo> ApiModules { get; set; }

        public virtual System.Guid SelectedApiModule
        {
            get => this.selectedApiModule;
            set
            {
                // `CompareTo` returns 0 only for equal Guids, so setting the same module again
                // does not mark the form as edited.
                if (this.selectedApiModule.CompareTo(value) != 0)
                {
                    this.IsEditingMode = true;
                    this.selectedApiModule = value;
                    this.RaisePropertyChanged(x => x.SelectedApiModule);
                }
            }
        }

        /// <summary>
        /// Cloned snapshot of the optional data items taken at the last load or save;
        /// `CancelPropertiesToExport` restores the displayed data from it.
        /// </summary>
        protected List<IOptionalDataItem> OriginalDataItemsList { get; set; }
        private System.Guid selectedApiModule = System.Guid.Empty;

        private void SetSettingsControl()
        {
            // Switching the API off drops the control to null, so no stale plugin settings stay on
            // screen.
            this.PluginSettingsContent = this.IsApiEnabled ? this.apiPluginService.GetSettingsControl() : null;
            this.RaisePropertyChanged(x => x.PluginSettingsContent);
        }

        public virtual string AgreementUrl
        {
            get => this.agreementUrl;
            set
            {
                // When the field is null, `?.CompareTo` yields null, which is not equal to 0, so
                // any value is accepted.
                if (this.agreementUrl?.CompareTo(value) != 0)
                {
                    this.agreementUrl = value;
                    this.IsEditingMode = true;
                    this.RaisePropertyChanged(x => x.AgreementUrl);
                    // `IsAgreementUrl` is computed from this property and raises no notification
                    // itself, so it is notified here.
                    this.RaisePropertyChanged(x => x.IsAgreementUrl);
                }
            }
        }

        public virtual bool IsAgreementUrl => !string.IsNullOrEmpty(this.AgreementUrl);

        private string agreementUrl = string.Empty;

        public virtual bool IsEditingMode { get; set; }

        public virtual bool IsEditingOptionalDataMode { get; set; }

        #endregion

        public PPKSettingsViewModel(ApiPluginService apiPluginService, ISettingsSafe settingsSafe, IPpkSettingsService settingsService)
        {
            this.apiPluginService = apiPluginService;
            this.settingsSafe = settingsSafe;
            this.settingsService = settingsService;
            // The module list is copied once, so modules that become available later are not
            // shown.
            this.ApiModules = new System.Collections.ObjectModel.ObservableCollection<ApiPluginInfo>(apiPluginService.AvailableModules);
            // This runs before `optionalDataService` is assigned, which works only because
            // `ReadSettings` does not use that field.
            this.ReadSettings();
            this.optionalDataService = new OptionalDataService(apiPluginService, settingsSafe, settingsService);
        }

        #region methods

        /// <summary>
        /// Optional data is loaded each time the second tab becomes selected and not when it is
        /// deselected, so reopening the tab discards unsaved edits to that data.
        /// </summary>
        public virtual void OnSelectedSecondTabChanged()
        {
            if (this.SelectedSecondTab)
            {
                this.LoadOptionalDataitems();
            }
        }

        public void LoadOptionalDataitems()
        {
            var loaded = this.optionalDataService.LoadOptionalDataitems();
            // Clones are stored so that edits made through the dictionary do not change this
            // baseline.
            this.OriginalDataItemsList = loaded.Select(x => x.Clone()).ToList();
            this.CreateDictionaryFromList(loaded);
        }

        private void CreateDictionaryFromList(List<IOptionalDataItem> optionalDataForPlugin)
        {
            // Items are grouped by `GroupName`, one observable collection per group. For example,
            // items in groups A, B and A give two keys, with two items under A.
            this.OptionalDataDictionary = optionalDataForPlugin.GroupBy(x => x.GroupName)
                .ToDictionary(x => x.Key, x => new System.Collections.ObjectModel.ObservableCollection<IOptionalDataItem>(x.ToList()));
        }

        public virtual void Cancel()
        {
            this.ReadSettings();
        }

        public virtual void ReadSettings()
        {
            // A missing value defaults to form filling, so the API counts as enabled only when the
            // stored value equals the API provider type.
            this.IsApiEnabled = this.settingsSafe.GetValue(0, SettingsType.PPK_Enabled, (int)PPKProviderType.FillInTheForm) == (int)PPKProviderType.ProviderAPI;
            this.AgreementUrl = this.settingsSafe.GetStringData(0, SettingsType.PPK_Enabled_Api_AgreementUrl, false);
            // When no Guid is stored, `SelectedApiModule` keeps its current value.
            var guidString = this.settingsSafe.GetStringData(0, SettingsType.PPK_Enabled_Api_PlugginGuid, true);
            if (!string.IsNullOrEmpty(guidString))
            {
                this.SelectedApiModule = new System.Guid(guidString);
            }

            // The setters above set `IsEditingMode` to true, so it is cleared here to mark the
            // freshly read state as unedited.
            this.IsEditingMode = false;
        }

        public virtual void Save()
        {
            if (this.IsApiEnabled)
            {
                // Enabling the API without choosing a module stops the save before anything is
                // written.
                if (this.SelectedApiModule == System.Guid.Empty)
                {
                    this.MessageBoxService.ShowMessage("Wybierz API aby zapisać ustawienia.", "Ustawienia PPK", MessageButton.OK, MessageIcon.Information);
                    return;
                }
            }

            this.settingsSafe.PutValue(0, SettingsType.PPK_Enabled, this.IsApiEnabled ? (int)PPKProviderType.ProviderAPI : (int)PPKProviderType.FillInTheForm);
            if (!this.IsApiEnabled)
            {
                // Clearing the module and URL when the API is off means empty values are stored.
                this.SelectedApiModule = System.Guid.Empty;
                this.AgreementUrl = string.Empty;
            }

            var fileName = string.Empty;
            if (this.isApiEnabled && (this.ApiModules?.Count > 0))
            {
                // Only a matching entry that is a `PluginInfo` supplies a file name; otherwise
                // `fileName` becomes null.
                var item = this.ApiModules.Where(x => x.ClientId.Equals(this.SelectedApiModule)).FirstOrDefault() as PluginInfo;
                fileName = item?.FileName;
            }

            this.settingsSafe.SetStringData(0, SettingsType.PPK_Enabled_Api_PlugginGuid, this.SelectedApiModule.ToString(), true);
            this.settingsSafe.SetStringData(0, SettingsType.PPK_Enabled_Api_PlugginName, fileName, true);
            this.settingsSafe.SetStringData(0, SettingsType.PPK_Enabled_Api_AgreementUrl, this.AgreementUrl ?? string.Empty, false);

            // The settings control is rebuilt only when the service reports that selecting the
            // module succeeded.
            if (this.apiPluginService.SelectModule(this.SelectedApiModule))
            {
                this.SetSettingsControl();
            }

            // Cleared last, because the setters called earlier in `Save` set it back to true.
            this.IsEditingMode = false;
        }

        public virtual void SavePropertiesToExport()
        {
            // Flattens every group back into one list, in dictionary order, before it is handed to
            // the settings service.
            var optionalDataItems = this.OptionalDataDictionary.Values.SelectMany(x => x).ToList();
            this.settingsService.SetOptionalDataToSettings(this.IsApiEnabled, optionalDataItems);
            // The saved items become the new baseline, so a later cancel returns to this state
            // rather than the loaded one.
            this.OriginalDataItemsList = optionalDataItems.Select(x => x.Clone()).ToList();
            this.IsEditingOptionalDataMode = false;
        }

        public virtual void CancelPropertiesToExport()
        {
            // Cloning again keeps the baseline unchanged when the restored items are edited.
            this.CreateDictionaryFromList(this.OriginalDataItemsList.Select(x => x.Clone()).ToList());
            this.IsEditingOptionalDataMode = false;
        }

        public bool CanCloseWindow()
        {
            // Only `IsEditingMode` is checked; pending optional data edits do not trigger the
            // prompt.
            if (this.IsEditingMode)
            {
                var msgResult = this.MessageBoxService.ShowMessage("Wprowadzone dane zostaną anulowane. Czy kontynuować?", "Ustawienia PPK", MessageButton.YesNo, MessageIcon.Question);
                if (msgResult == MessageResult.No)
                {
                    return false;
                }

                // After the user confirms, the flag is cleared so the prompt is not shown again
                // during the same close.
                this.IsEditingMode = false;
            }

            return true;
        }

        public virtual void Closing()
        {
            /* nop */
        }

        public void ManageKeyDown(System.Windows.Forms.Keys key, bool isCtrlDown, bool isAltDown)
        {
            switch (key)
            {
                case System.Windows.Forms.Keys.Escape:
                    // Escape cancels only without Ctrl or Alt, and Ctrl+S saves only without Alt;
                    // Shift is not checked, and other keys are ignored.
                    if (!isCtrlDown && !isAltDown)
                    {
                        this.Cancel();
                    }

                    break;

                case System.Windows.Forms.Keys.S:
                    if (isCtrlDown && !isAltDown)
                    {
                        this.Save();
                    }

                    break;
            }
        }

        public void UserControlLoaded(object sender, IHelpOnline helpService)
        {
            // With no help service, nothing is registered; a sender that is not a `UserControl` is
            // passed on as null.
            if (helpService != null)
            {
                helpService.SetHelpID(sender as System.Windows.Controls.UserControl, 131180L);
            }
        }
        #endregion
    }
}
