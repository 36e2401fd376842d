/*
 * Edits a group's name. The constructor removes the group's own name from the list of existing
 * names, so keeping the current name is not flagged as a duplicate. Following the DevExpress POCO
 * convention, each GroupName change runs OnGroupNameChanged, which validates. CloseWindow
 * validates again and then saves on a background task, but only when the name changed; a failed
 * save restores the old name and shows an error on the UI thread. A successful save sets
 * DialogResult to true, and CancelWindow sets it to false.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using DevExpress.Mvvm;
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.Mvvm.POCO;
using PersonalFilesApi.BusinessModel;
using PrilaDex.App.Interfaces;
using PrilaDex.Common.Styles.Generic.Validations;
using PrilaDex.Payroll.PersonalFiles.ApplicationLayer.Services;
using PrilaDex.Payroll.PersonalFiles.Interfaces;

#endregion

namespace PrilaDex.Payroll.PersonalFiles.ApplicationLayer.ViewModels
{
    /// <summary>
    /// The generated POCO class reports errors through IDataErrorInfo.
    /// </summary>
    [POCOViewModel(ImplementIDataErrorInfo = true)]
    public class GroupEditViewModel
    {
        #region Private Members

        private Group group;
        private List<string> listGroupsNames;
        private IDocumentGroups documentGroups;
        private IApplicationInfo applicationInfo;

        #endregion

        #region Public Members

        [ValidationByProperty]
        public virtual string GroupName { get; set; }
        /// <summary>
        /// Holds the validation message; an empty string means the name is valid.
        /// </summary>
        public virtual string GroupNameError { get; set; }

        public virtual bool? DialogResult { get; set; }
        public virtual bool WaitShow { get; set; }

        /// <summary>
        /// Set by the view; after each validation it is called with true when it is not null.
        /// </summary>
        public virtual Action<bool> ForceShowErrors { get; set; }
        public virtual bool HasErrors { get; set; }

        #endregion Public Members

    
        #region Constructors

        public GroupEditViewModel(Group group, IApplicationInfo applicationInfo, IDocumentGroups documentGroups, List<string> listGroupsNames)
        {
            this.group = group;
            this.applicationInfo = applicationInfo;
            this.documentGroups = documentGroups;
            this.listGroupsNames = listGroupsNames;
            // Removes the name from the caller's own list; List.Remove drops only its first
            // occurrence. Example: with names [A, B] and editing A, the list becomes [B], so A
            // passes and B is rejected.
            this.listGroupsNames.Remove(group.Name);
            GroupName = group.Name;
        }
        #endregion

        #region Protected Properties

        protected virtual IMessageBoxService MessageBoxService { get { return this.GetService<IMessageBoxService>(); } }

        #endregion
        #region Methods

        private void GroupNameValidation()
        {
            // An empty name is checked before a duplicate, and List.Contains compares strings
            // case-sensitively, so "a" does not clash with "A".
            if (string.IsNullOrEmpty(GroupName))
                GroupNameError = "Wprowadź skrót.";
            else if (listGroupsNames.Contains(GroupName))
                GroupNameError = "Podana nazwa grupy już istnieje";
            else
                GroupNameError = string.Empty;

            if (!string.IsNullOrEmpty(GroupNameError))
                HasErrors = true;
            else
                HasErrors = false;

            // Raising GroupName makes bindings query its error state again.
            this.RaisePropertyChanged(x => x.GroupName);
            if (ForceShowErrors != null)
                ForceShowErrors(true);
            
        }

        protected void OnGroupNameChanged()
        {
            GroupNameValidation();
        }
        public void CloseWindow()
        {
            // Validation runs again because OnGroupNameChanged fires only on a change, so an
            // untouched empty initial name would otherwise pass.
            GroupNameValidation();

            if (!string.IsNullOrEmpty(GroupNameError))
            {
                ShowErrorMessage("Nie wszystkie dane zostały poprawnie uzupełnione.");
                return;
            }
            this.WaitShow = true;
            Task.Factory.StartNew(() =>
            {
                bool result = false;
                string previousName = group?.Name;
                try
                {
                    // An unchanged name skips the save but still sets result to true, so the
                    // dialog closes.
                    if (group?.Name != GroupName)
                    {
                        group.Name = GroupName;
                        // AddUpdateGroup returns null instead of throwing when the save fails.
                        if (documentGroups.AddUpdateGroup(group) == null)
                            throw new Exception();
                    }
                    result = true;
                }
                catch
                {
                    // Restores the old name, so the in-memory group matches what was last saved.
                    group.Name = previousName;
                    ShowErrorMessage("Zapis dokumentu do e-Teczki nie powiódł się");
                    result = false;
                }

                if (result)
                {
                    // Set from the worker thread; only success closes the dialog this way.
                    DialogResult = true;
                }
            }
            ).ContinueWith(t => this.WaitShow = false);
        }


        public void CancelWindow()
        {
            this.WaitShow = false;
            this.DialogResult = false;
        }

        private void ShowErrorMessage(string error)
        {
            // Invoke is synchronous, so the calling worker thread waits until the message box is
            // closed.
            Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
            {
                MessageBoxService.ShowMessage(error, applicationInfo.ProductName, MessageButton.OK, MessageIcon.Error);
            }));
        }


        #endregion Methods
    }
}
