/*
 * Backs a WPF grid for user administration. It loads users, joins each one to a mapped
 * personal-files account, that account's active flag and its permission string, and lets an admin
 * change activity and permission before saving the changes through IUserManager. LoadUsers fills
 * Users and keeps a snapshot of cloned rows in CopyOfUsers. Edits change Users, and
 * SetEditModeEvent and SaveButton find changes by comparing rows with the snapshot entry that has
 * the same IdKiP. Long work runs on a background task started through the dispatcher, shows a busy
 * overlay through LoadingVisible and WaitShowMessage, and sends message boxes back to the UI
 * thread. IsEditMode marks unsaved edits and IsAdminMode decides whether saving is allowed.
 */
using System.Collections.Generic;
using DevExpress.Mvvm;
using DevExpress.Mvvm.POCO;
using Microsoft.Practices.Unity;
using PersonalFilesApi.BusinessModel;
using PrilaDex.App.Interfaces;
using PrilaDex.Payroll.PersonalFiles.BusinessLayer;
using PrilaDex.Payroll.PersonalFiles.Interfaces;
using PrilaDex.Users.Interfaces.Services;
using Lorvomex.Common.Users;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using PrilaDex.Payroll.Common.ApplicationLayer.PersonalFiles;

namespace PrilaDex.Payroll.PersonalFiles.ApplicationLayer.ViewModels
{
    /// <summary>
    /// Uses virtual properties and the DevExpress GetService extension, which follow the POCO
    /// view-model pattern; change notification and MessageBoxService depend on the instance being
    /// created through ViewModelSource.
    /// </summary>
    public class UserPersonalFilesControlViewModel : IDisposable
    {
        #region #Variables

        /// <summary>
        /// Collaborators are resolved from this container once at construction and again inside
        /// each operation; it is protected so derived view models can reach the same registrations.
        /// </summary>
        protected IUnityContainer container;

        /// <summary>
        /// LoadUsers checks this before fetching anything, and its connection login marks the row
        /// that gets UserAdminLockRowToChange.
        /// </summary>
        private IConnectionManager connectionManager;

        /// <summary>
        /// Supplies the admin connection login that SetActiveUser and SetInactiveUser refuse to
        /// toggle.
        /// </summary>
        private IPersonalFilesSettings personalFilesSettings;

        /// <summary>
        /// Only ever set to true by Dispose(bool); nothing reads it apart from that guard.
        /// </summary>
        private bool disposedValue;

        #endregion #Variables

        #region #Properties

        /// <summary>
        /// Calls GetService on every access rather than caching the result.
        /// </summary>
        protected IMessageBoxService MessageBoxService => this.GetService<IMessageBoxService>();

        #region #Users

        /// <summary>
        /// Sage users
        /// </summary>
        public virtual ObservableCollection<UsersInfo> Users { get; set; }

        /// <summary>
        /// Copy Of users to Find changes
        /// </summary>
        public List<UsersInfo> CopyOfUsers { get; set; }

        /// <summary>
        /// Selected users to changess
        /// </summary>
        public ObservableCollection<UsersInfo> SelectedUsers { get; set; }

        #endregion #Users

        /// <summary>
        /// List Type Of permissions
        /// </summary>
        public virtual Dictionary<string, string> ListAccess { get; set; }

        /// <summary>
        /// Loading visible
        /// </summary>
        public virtual bool LoadingVisible { get; set; }

        /// <summary>
        /// Wait show message
        /// </summary>
        public virtual string WaitShowMessage { get; set; }

        /// <summary>
        /// Is Edit Mode View
        /// </summary>
        public virtual bool IsEditMode { get; set; }

        /// <summary>
        /// Is Admin Mode View
        /// </summary>
        public virtual bool IsAdminMode { get; set; }

        #endregion #Properties

        #region #Constructors

        /// <summary>
        /// Constructor UserPersonalFilesControl
        /// </summary>
        public UserPersonalFilesControlViewModel(IUnityContainer container)
        {
            this.container = container;
            // Both services are resolved here, so they must be registered in the container before
            // the view model is built; Unity throws on an unregistered interface, and construction
            // then fails.
            this.connectionManager = this.container.Resolve<IConnectionManager>();
            this.personalFilesSettings = this.container.Resolve<IPersonalFilesSettings>();

            // Disable Edit Mode
            this.IsEditMode = false;

            // Disable AdminMode on initialize
            this.IsAdminMode = false;

            // Initialize creates SelectedUsers and ListAccess only. Users and CopyOfUsers stay
            // null until a LoadUsers task completes, so SaveButton, CancelButton, SetEditModeEvent
            // and the activity methods depend on a finished load.
            this.Initialize();
        }

        #endregion #Constructors

        #region #Methods

        #region #Users

        /// <summary>
        /// Start Load users
        /// </summary>
        public void LoadUsers()
        {
            // The overlay text and visibility are set before the work starts. IsAdminMode is
            // cleared so saving stays blocked until the reload shows that the current user is an
            // admin again.
            this.WaitShowMessage = Resources.UsersListRefreshingMessage;
            this.LoadingVisible = true;
            this.IsAdminMode = false;
            // The dispatcher call only starts a task and returns, so LoadUsers returns while the
            // fetch is still running on a thread-pool thread and Users is replaced later from that
            // thread.
            Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
            {
                Task.Factory.StartNew(() =>
                {
                    // Any exception during the fetch or the join ends up in the catch below, which
                    // shows the failure message; LoadingVisible and IsEditMode are still reset
                    // after it.
                    try
                    {
                    // With no connection manager or no active connection nothing is fetched and
                    // Users keeps its earlier contents, but the busy and edit flags below are
                    // still reset.
                    if (this.connectionManager != null && this.connectionManager.IsConnectionActive(false))
                    {
                        // Decides the shape of the list: all visible users when the logged-in user
                        // is a personal-files admin, otherwise only that user's own row.
                        bool AdminMode = false;
                        var filter = FUsers.Filter;

                        IList<IUser> AllSageUsers;

                        filter.All(out AllSageUsers);

                        // These services are resolved on the background thread on every load.
                        IUserManager iUserManagerP = this.container.Resolve<IUserManager>();
                        var iUserSettingSynchronization = this.container.Resolve<IUserSettingSynchronization>();
                        var iUserPermissionPersonalFiles = this.container.Resolve<IUserPermissionPersonalFiles>();
                        var iLoginService = this.container.Resolve<ILoginService>();

                        List<User> AllPersonalFilesUsers = iUserManagerP.GetAllPersonalFilesUsers();
                        List<IUserMappingData> AllSageMappingUsers = iUserSettingSynchronization.GetListMappingUsers();

                        List<UserPermission> AllPersonalFilesUserPermission = iUserPermissionPersonalFiles.GetIPersonalFilesPermissionForAllUsers();

                        // An empty Guid means the logged-in user has no mapped personal-files
                        // account, so the admin check is skipped and AdminMode stays false.
                        if (iUserSettingSynchronization.GetCurrentUserIdPersonalFiles() != Guid.Empty && iUserPermissionPersonalFiles.CheckIPersonalFilesHasAdminPermission(iUserSettingSynchronization.GetCurrentUserIdPersonalFiles()))
                        {
                            AdminMode = true;
                        }

                        // If the fetch filled a null or empty list, Users is not rebuilt and the
                        // later steps work on the rows from the previous load.
                        if (AllSageUsers != null && AllSageUsers.Count > 0)
                        {
                            if (AdminMode)
                            {
                                // Admin view: each non-hidden user becomes a UsersInfo. The third
                                // constructor argument is false only for the logged-in user, so
                                // for users 1, 2 and 3 with current user 2 the values are true,
                                // false, true.
                                this.Users = new ObservableCollection<UsersInfo>(AllSageUsers.Where(x => !x.Hidden).Select(x => ViewModelSource.Create<UsersInfo>(() => new UsersInfo(x.LoginName, x.Id.IntId, iLoginService.CurrentUser.Id != x.Id.IntId ? true : false))).ToList());
                            }
                            else
                            {
                                // Non-admin view: at most the logged-in user's own non-hidden row,
                                // created with the third argument false.
                                this.Users = new ObservableCollection<UsersInfo>(AllSageUsers.Where(x => !x.Hidden && x.Id.IntId == iLoginService.CurrentUser.Id).Select(x => ViewModelSource.Create<UsersInfo>(() => new UsersInfo(x.LoginName, x.Id.IntId, false))).ToList());
                            }

                            if (this.Users != null && this.Users.Count > 0)
                            {
                                // Each row is enriched in a chain of lookups and stops at the
                                // first link that is missing: no mapping for its IdKiP, no
                                // personal-files user with the mapped Guid, or no permission
                                // record. Fields past that point keep their defaults.
                                foreach (var user in this.Users)
                                {
                                    if (AllSageMappingUsers != null && AllSageMappingUsers.Count() > 0)
                                    {
                                        var MappingUser = AllSageMappingUsers.FirstOrDefault(x => x.IdKiP == user.IdKiP);

                                        if (MappingUser != null)
                                        {
                                            // The mapping is matched by IdKiP and supplies the
                                            // Guid that keys the personal-files user lookup and
                                            // the permission lookup below.
                                            user.IdPersonalFiles = MappingUser.IdPersonalFiles;

                                            // LowerCase to search for eZ login
                                            user.UserPersonalFilesLogin = MappingUser.Login.ToLower();

                                            if (AllPersonalFilesUsers != null && AllPersonalFilesUsers.Count > 0)
                                            {
                                                var ApiUser = AllPersonalFilesUsers.FirstOrDefault(x => x.Id == user.IdPersonalFiles);

                                                if (ApiUser != null)
                                                {
                                                    // Only rows backed by an existing personal-files
                                                    // user get this flag; the current user's row can
                                                    // lose it again further down.
                                                    user.CanSeeAccessToPersonalFiles = true;

                                                    // Marks the row whose mapped login equals the active
                                                    // connection login. The comparison is ordinal and is
                                                    // made against the lowercased mapping login.
                                                    if (!string.IsNullOrEmpty(user.UserPersonalFilesLogin) && user.UserPersonalFilesLogin == this.connectionManager.GetConnectionLogin(true))
                                                    {
                                                        user.UserAdminLockRowToChange = true;
                                                    }

                                                    // A null IsActive on the personal-files user reads
                                                    // as inactive.
                                                    user.Activity = ApiUser.IsActive.GetValueOrDefault();

                                                    if (AllPersonalFilesUserPermission != null && AllPersonalFilesUserPermission.Count > 0)
                                                    {
                                                        var PermissionUser = AllPersonalFilesUserPermission.FirstOrDefault(x => x.UserId == user.IdPersonalFiles);
                                                        if (PermissionUser != null)
                                                        {
                                                            // The permission is a plain string taken from the
                                                            // record with the same Guid; the save logic treats
                                                            // "Admin" as the admin value and null or empty as no
                                                            // permission.
                                                            user.UserPersonalFilesPermission = PermissionUser.Permission;
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        // Runs whether or not Users was rebuilt above, so a failed or empty fetch
                        // leaves it working on the rows from the previous load.
                        if (this.Users != null && this.Users.Count > 0)
                        {
                            var CurrentUserInList = this.Users.FirstOrDefault(x => x.IdKiP == iLoginService.CurrentUser.Id);
                            if (CurrentUserInList != null)
                            {
                                // IsAdminMode, which gates SaveButton, depends only on the current
                                // user's row holding exactly "Admin". Any other value, including
                                // none, leaves saving disabled and clears
                                // CanSeeAccessToPersonalFiles on that row.
                                if (CurrentUserInList.UserPersonalFilesPermission == "Admin")
                                {
                                    this.IsAdminMode = true;
                                }
                                else
                                {
                                    CurrentUserInList.CanSeeAccessToPersonalFiles = false;
                                }

                                // A current user with a null or empty mapped login loses
                                // IsRowForCurrentUser, so SaveButton's check for a current user
                                // dropping their own admin permission will not find this row.
                                if (CurrentUserInList.UserPersonalFilesLogin == null || CurrentUserInList.UserPersonalFilesLogin == string.Empty)
                                {
                                    CurrentUserInList.IsRowForCurrentUser = false;
                                }
                            }

                            // The snapshot is built from the Clone of each row. SaveButton and
                            // SetEditModeEvent compare against it by IdKiP, and CancelButton
                            // restores from it.
                            this.CopyOfUsers = this.Users.Select(x => (UsersInfo)x.Clone()).ToList();
                        }
                    }
                    }
                    catch (Exception)
                    {
                        // The catch runs on the background task, so the dialog is sent to the UI
                        // thread; the product name from IApplicationInfo is used as the caption.
                        Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
                        {
                            var iApplicationInfo = this.container.Resolve<IApplicationInfo>();

                            this.MessageBoxService.ShowMessage("Błąd operacji. Spróbuj ponownie.", iApplicationInfo.ProductName, MessageButton.OK, MessageIcon.Information);
                        }));
                    }

                    // LoadingVisible = false
                    this.LoadingVisible = false;
                    /*
					 * EditMode call action on change grid rows, but then is loading list of users and new list is overwriting with old rows with false status 
					 * and then rows are triggering Initialize event again.
					 * Just disable EditMode after load users from database
					 */
                    this.IsEditMode = false;
                });
            }));
        }

        #endregion #Users

        /// <summary>
        /// Init List Access
        /// </summary>
        public void Initialize()
        {
            this.SelectedUsers = new ObservableCollection<UsersInfo>();
            // The copy constructor gives this view model its own dictionary, so edits to
            // ListAccess do not change PermissionListAccess.ListAccess.
            this.ListAccess = new Dictionary<string, string>(PermissionListAccess.ListAccess);
        }

        /// <summary>
        /// Event for when UserControl will be render
        /// </summary>
        /// <param name="sender"></param>
        public void UserControlLoaded(object sender)
        {
            // Every load of the control starts a full reload, which replaces Users and throws away
            // edits that were not saved.
            this.LoadUsers();
        }

        /// <summary>
        /// Set EditMode flag when any property changed in DataGrid rows
        /// </summary>
        public void SetEditMode()
        {
            // Only sets the flag. It is cleared after a load, after a save in which no batch
            // failed, and on cancel.
            this.IsEditMode = true;
        }

        /// <summary>
        /// Set EditMode on change tpye of permission
        /// </summary>
        /// <param name="obj"></param>
        public void SetEditModeEvent(object obj)
        {
            // Anything that is not a UsersInfo is ignored. The row's permission is compared with
            // its snapshot entry found by IdKiP: a snapshot value of "Admin" against a row value
            // of "" turns edit mode on. Changing the value back does not turn it off.
            if (obj is UsersInfo)
            {
                UsersInfo usersInfo = (UsersInfo)obj;

                UsersInfo CurrentUserInList = this.CopyOfUsers.FirstOrDefault(x => x.IdKiP == usersInfo.IdKiP);

                if (CurrentUserInList != null && CurrentUserInList.UserPersonalFilesPermission != usersInfo.UserPersonalFilesPermission)
                {
                    this.SetEditMode();
                }
            }
        }

        /// <summary>
        /// Reset password for selected users
        /// </summary>
        public void ResetPassword()
        {
            // Unlike LoadUsers, the services are resolved on the calling thread before the task
            // starts.
            var iLoginService = this.container.Resolve<ILoginService>();
            var iUserManagerP = this.container.Resolve<IUserManager>();

            this.WaitShowMessage = Resources.UsersListResetPassword;
            this.LoadingVisible = true;
            Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
            {
                Task.Factory.StartNew(() =>
                {
                    try
                    {
                    // An empty selection skips both the resets and the success message, but the
                    // busy overlay is still cleared below.
                    if (this.SelectedUsers != null && this.SelectedUsers.Count > 0)
                    {
                        foreach (UsersInfo item in SelectedUsers)
                        {
                            // Skips the logged-in user and any row that has no mapped
                            // personal-files account. The reset call itself is keyed by IdKiP, not
                            // by the Guid.
                            if (item.IdKiP != iLoginService.CurrentUser.Id && item.IdPersonalFiles != Guid.Empty)
                            {
                                iUserManagerP.ResetPassowrdForUser(item.IdKiP);
                            }
                        }

                        // Reached only if every reset succeeded. A reset that throws stops the
                        // loop at that user, resets already done stay done, and the failure
                        // message is shown instead.
                        Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
                        {
                            var iApplicationInfo = this.container.Resolve<IApplicationInfo>();

                            this.MessageBoxService.ShowMessage("Operacja wykonana poprawnie.", iApplicationInfo.ProductName, MessageButton.OK, MessageIcon.Information);
                        }));
                    }
                    }
                    catch (Exception)
                    {
                        Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
                        {
                            var iApplicationInfo = this.container.Resolve<IApplicationInfo>();

                            this.MessageBoxService.ShowMessage("Błąd operacji. Spróbuj ponownie.", iApplicationInfo.ProductName, MessageButton.OK, MessageIcon.Information);
                        }));
                    }

                    //LoadingVisible = false
                    this.LoadingVisible = false;
                });
            }));
        }

        /// <summary>
        /// Zmien Haslo
        /// </summary>
        public void ChangePassword()
        {
            // Opens the password dialog for the logged-in user only; neither the selection nor
            // IsAdminMode is consulted.
            var iUserPersonalFilesUIService = this.container.Resolve<IUserPersonalFilesUIService>();
            iUserPersonalFilesUIService.ShowChangePasswordForCurrentUser();
        }

        /// <summary>
        /// Set Inactive user
        /// </summary>
        public void SetInactiveUser()
        {
            if (this.SelectedUsers != null && this.SelectedUsers.Count > 0)
            {
                foreach (UsersInfo user in this.SelectedUsers)
                {
                    var SelectedRow = this.Users.FirstOrDefault(x => x.IdKiP == user.IdKiP);

                    // A selected row is deactivated only if it is found in Users by IdKiP, has a
                    // non-empty personal-files login, is currently active and is not the admin
                    // connection login, compared after lowercasing both. A login of "Admin"
                    // against a settings value of "ADMIN" is skipped. The change stays local until
                    // SaveButton.
                    if (SelectedRow != null && SelectedRow.UserPersonalFilesLogin != null && SelectedRow.UserPersonalFilesLogin != string.Empty && SelectedRow.Activity && SelectedRow.UserPersonalFilesLogin.ToLower() != this.personalFilesSettings.GetAdminConnectionData().LoginName.ToLower())
                    {
                        SelectedRow.Activity = false;
                        this.SetEditMode();
                    }
                }
            }
        }

        /// <summary>
        /// Set Active user
        /// </summary>
        public void SetActiveUser()
        {
            if (this.SelectedUsers != null && this.SelectedUsers.Count > 0)
            {
                foreach (UsersInfo user in this.SelectedUsers)
                {
                    var SelectedRow = this.Users.FirstOrDefault(x => x.IdKiP == user.IdKiP);

                    // Same rules as SetInactiveUser, but only inactive rows qualify and they are
                    // switched to active.
                    if (SelectedRow != null && SelectedRow.UserPersonalFilesLogin != null && SelectedRow.UserPersonalFilesLogin != string.Empty && !SelectedRow.Activity && SelectedRow.UserPersonalFilesLogin.ToLower() != this.personalFilesSettings.GetAdminConnectionData().LoginName.ToLower())
                    {
                        SelectedRow.Activity = true;
                        this.SetEditMode();
                    }
                }
            }
        }

        /// <summary>
        /// Start save data Button
        /// </summary>
        public void SaveButton()
        {
            // Users who are not admins get no save at all and no message.
            if (!this.IsAdminMode)
            {
                return;
            }

            this.WaitShowMessage = Resources.UsersListSaveData;
            this.LoadingVisible = true;
            Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
            {
                Task.Factory.StartNew(() =>
                {
                    var iUserManagerP = this.container.Resolve<IUserManager>();

                    // Set when any batch fails. It blocks the removal batch, keeps edit mode on
                    // and leads to the failure message.
                    bool ErrorChangePermission = false;
                    // Requests a reload after saving when the current user's own row gives up the
                    // "Admin" permission, so IsAdminMode gets recomputed.
                    bool ChangePasswordInCurrendGUIUser = false;

                    #region#Activityuser

                    // Rows whose Activity differs from the snapshot entry with the same IdKiP. For
                    // example, a snapshot that is active and a row that is inactive produce the
                    // pair (Guid, false). The query is lazy and is evaluated again on each use.
                    var ActivityUsersToUpdate = this.Users.Where(p => this.CopyOfUsers.Any(l => p.IdKiP == l.IdKiP && (p.Activity != l.Activity)));

                    if (ActivityUsersToUpdate != null && ActivityUsersToUpdate.Count() > 0)
                    {
                        // Activity User List
                        var UpdateActivityData = ActivityUsersToUpdate.Select(x => new Tuple<Guid, bool>(x.IdPersonalFiles, x.Activity)).ToList();

                        if (UpdateActivityData != null && UpdateActivityData.Count > 0)
                        {
                            try
                            {
                                // A single batch call. On success, both Users and the snapshot
                                // take the new values, so the next comparison no longer reports
                                // them. On failure neither list is touched and the rows still show
                                // as changed.
                                iUserManagerP.SetListActivityForListUsers(UpdateActivityData);

                                // On success update copy list changes
                                foreach (var item in UpdateActivityData)
                                {
                                    // Update main List
                                    var UserCopyChanged = this.Users.FirstOrDefault(x => x.IdPersonalFiles == item.Item1);

                                    if (UserCopyChanged != null)
                                    {
                                        UserCopyChanged.Activity = item.Item2;
                                    }

                                    // Update copy of list
                                    var CurrentUserInList = this.CopyOfUsers.FirstOrDefault(x => x.IdPersonalFiles == item.Item1);

                                    if (CurrentUserInList != null)
                                    {
                                        CurrentUserInList.Activity = item.Item2;
                                    }
                                }
                            }
                            catch (Exception)
                            {
                                ErrorChangePermission = true;
                            }
                        }
                    }

                    #endregion #Activityuser

                    #region#Permission

                    // Evaluated after the activity batch. Changed permissions split into add or
                    // edit for non-empty values and removal for null or empty values.
                    var PermissionUsersToUpdate = this.Users.Where(p => this.CopyOfUsers.Any(l => p.IdKiP == l.IdKiP && p.UserPersonalFilesPermission != l.UserPersonalFilesPermission));

                    if (PermissionUsersToUpdate != null && PermissionUsersToUpdate.Count() > 0)
                    {
                        // Can't remove admin rights from current user
                        var CurrentUserChange = PermissionUsersToUpdate.FirstOrDefault(x => x.IsRowForCurrentUser == true);

                        // The row flagged IsRowForCurrentUser is moving from "Admin" in the
                        // snapshot to some other value, so a reload is requested after the save.
                        if (CurrentUserChange != null && CurrentUserChange.UserPersonalFilesPermission != "Admin")
                        {
                            var CurrentUserInList = this.CopyOfUsers.FirstOrDefault(x => x.IsRowForCurrentUser == true);

                            if (CurrentUserInList != null && CurrentUserInList.UserPersonalFilesPermission == "Admin")
                            {
                                ChangePasswordInCurrendGUIUser = true;
                            }
                        }

                        // Add Or Edit Permission On Personal Files List
                        var ExistsPermissionUser = PermissionUsersToUpdate.Where(x => x.UserPersonalFilesPermission != null && x.UserPersonalFilesPermission != string.Empty).Select(x => new Tuple<Guid, string>(x.IdPersonalFiles, x.UserPersonalFilesPermission));

                        // Non-empty values go to AddPermissionForListUsers as (Guid, permission)
                        // pairs. On success both lists take each value so the change is no longer
                        // reported.
                        if (ExistsPermissionUser != null && ExistsPermissionUser.Count() > 0)
                        {
                            try
                            {
                                iUserManagerP.AddPermissionForListUsers(ExistsPermissionUser.ToList());

                                // On success update copy list changes
                                foreach (var item in ExistsPermissionUser)
                                {
                                    // Update main List
                                    var UserCopyChanged = this.Users.FirstOrDefault(x => x.IdPersonalFiles == item.Item1);

                                    if (UserCopyChanged != null)
                                    {
                                        UserCopyChanged.UserPersonalFilesPermission = item.Item2;
                                    }

                                    // Update copy of list
                                    var CurrentUserInList = this.CopyOfUsers.FirstOrDefault(x => x.IdPersonalFiles == item.Item1);

                                    if (CurrentUserInList != null)
                                    {
                                        CurrentUserInList.UserPersonalFilesPermission = item.Item2;
                                    }
                                }
                            }
                            catch (Exception)
                            {
                                // A failed add or edit cancels the requested reload and, through
                                // the error flag, also keeps the removal batch from running.
                                ErrorChangePermission = true;
                                // Reset Change Password Mode
                                ChangePasswordInCurrendGUIUser = false;
                            }
                        }

                        // Delete Permission From List
                        var RemovePermissionUser = PermissionUsersToUpdate.Where(x => x.UserPersonalFilesPermission == null || x.UserPersonalFilesPermission == string.Empty).Select(x => x.IdPersonalFiles);

                        if (RemovePermissionUser != null && RemovePermissionUser.Count() > 0)
                        {
                            // Removals run only if no earlier batch in this save failed, the
                            // activity batch included.
                            if (!ErrorChangePermission)
                            {
                                try
                                {
                                    iUserManagerP.RemovePermissionForListUsers(RemovePermissionUser.ToList());

                                    // On success update copy list changes
                                    foreach (var item in RemovePermissionUser)
                                    {
                                        // Update main List
                                        var UserCopyChanged = this.Users.FirstOrDefault(x => x.IdPersonalFiles == item);

                                        if (UserCopyChanged != null)
                                        {
                                            // After a successful removal, a null permission
                                            // becomes an empty string in both lists, so both sides
                                            // compare equal afterwards.
                                            UserCopyChanged.UserPersonalFilesPermission = string.Empty;
                                        }

                                        // Update copy of list
                                        var CurrentUserInList = this.CopyOfUsers.FirstOrDefault(x => x.IdPersonalFiles == item);

                                        if (CurrentUserInList != null)
                                        {
                                            CurrentUserInList.UserPersonalFilesPermission = string.Empty;
                                        }
                                    }
                                }
                                catch (Exception)
                                {
                                    ErrorChangePermission = true;
                                }
                            }
                        }
                    }

                    #endregion #Permission

                    // Edit mode is cleared only when no batch failed. After a failure it stays on
                    // and the unsaved rows still differ from the snapshot, so the next save sends
                    // them again.
                    if (!ErrorChangePermission)
                    {
                        this.IsEditMode = false;
                    }
                    else
                    {
                        Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
                        {
                            var iApplicationInfo = this.container.Resolve<IApplicationInfo>();

                            this.MessageBoxService.ShowMessage("Błąd operacji. Spróbuj ponownie.", iApplicationInfo.ProductName, MessageButton.OK, MessageIcon.Information);
                        }));
                    }

                    //LoadingVisible = false
                    this.LoadingVisible = false;

                    // Reset password for current user
                    if (ChangePasswordInCurrendGUIUser)
                    {
                        // Runs after the overlay is cleared. LoadUsers rebuilds both lists and
                        // sets IsAdminMode from fresh data, so a user who just gave up their own
                        // admin permission ends with saving disabled.
                        this.LoadUsers();
                    }
                });
            }));
        }

        /// <summary>
        /// Cancel Button Click
        /// </summary>
        public void CancelButton()
        {
            // PersonalFiles
            this.Users = new ObservableCollection<UsersInfo>(this.CopyOfUsers);

            // Create copy of list to find changes
            this.CopyOfUsers = this.Users.Select(x => (UsersInfo)x.Clone()).ToList();

            // Users now holds the snapshot's row objects, a new snapshot has been cloned from
            // them, and edit mode is cleared. The Users property is replaced rather than changed
            // in place.
            this.IsEditMode = false;
        }

        #region #Dispose

        /// <summary>
        /// Only records that disposal has happened. The disposing argument is not used and nothing
        /// is released.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                disposedValue = true;
            }
        }

        /// <summary>
        /// Calls Dispose(true) alone; GC.SuppressFinalize is not called and the class declares no
        /// finalizer.
        /// </summary>
        public void Dispose()
        {
            // Nie zmieniaj tego kodu. Umieść powyżej kod języka w metodzie Dispose(bool Disposing).
            Dispose(true);
        }

        #endregion #Dispose

        #endregion #Methods
    }
}
