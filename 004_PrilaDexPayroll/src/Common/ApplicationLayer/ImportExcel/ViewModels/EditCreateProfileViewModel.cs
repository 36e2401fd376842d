/*
 * Backs the dialog that creates or edits one import profile, which is a name, date-column settings
 * and a list of column-to-element rows. The constructor receives the profile, a repository and a
 * close callback, and it loads the other profiles to use for copying and for the duplicate-name
 * check. Property-change hooks keep the name, its error text and the edited profile in step. Save
 * validates the profile, shows errors or asks whether to continue, persists through the
 * repository, and raises CloseRequest only when the repository reports success.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.Mvvm.POCO;
using PrilaDex.Common.Styles.Generic.Services;
using PrilaDex.Common.Styles.Generic.Validations;
using PrilaDex.Payroll.Common.ApplicationLayer.Properties;
using PrilaDex.Payroll.Common.Interfaces.ImportExcel;
using PrilaDex.Payroll.Common.BusinessLayer.ImportExcel;
using PrilaDex.Payroll.Common.BusinessLayer.ImportExcel.Entities;
using PrilaDex.Common.Tools;
using System.Windows;

namespace PrilaDex.Payroll.Common.ApplicationLayer.ImportExcel.ViewModels
{
    [POCOViewModel(ImplementIDataErrorInfo = true)]
    public class EditCreateProfileViewModel
    {
        protected IImportExcelRepository ImporExcelRepository;

        public virtual ObservableCollection<IProfile> Profiles {get; set;}
        /// <summary>
        /// Called by the generated POCO view model after Profiles is replaced, so the copy combo
        /// box re-reads whether it has items.
        /// </summary>
        protected void OnProfilesChanged()
        {
            this.RaisePropertyChanged(x => x.IsComboBoxCopyEnabled); 
        }

        [ValidationByProperty]
        public virtual string ProfileName { get; set; }
        public virtual string ProfileNameError { get; set; }
        /// <summary>
        /// Re-validates on every keystroke and writes the name straight into the edited profile, so
        /// the profile object always carries the typed name.
        /// </summary>
        protected void OnProfileNameChanged()
        {
            ProfileNameError = GetProfileNameError();
            if (Profile != null)
                Profile.Name = ProfileName;
        }

        public virtual IProfile Profile { get; set; }
        /// <summary>
        /// Clears the error rather than validating, so a freshly loaded profile starts without a
        /// red mark even if its name is empty.
        /// </summary>
        protected void OnProfileChanged()
        {
            ProfileName = Profile?.Name;
            ProfileNameError = null;
        }

        public virtual IProfile ProfileToCopy { get; set; }

        /// <summary>
        /// Copies the chosen profile's settings into the edited one but restores its own name, so
        /// copying never renames the profile being edited.
        /// </summary>
        protected void OnProfileToCopyChanged()
        {
            string pname = Profile.Name;
            IProfile pr = Profile;
            ImporExcelRepository.CopyProfile(ProfileToCopy, ref pr);
            Profile.Name = pname;
            ProfileName = pname;
            this.RaisePropertyChanged(x => x.Profile);
        }

        /// <summary>
        /// False when the edited profile is the only one in the repository, since the constructor
        /// drops it from the list.
        /// </summary>
        public bool IsComboBoxCopyEnabled => Profiles.Count() > 0;
        public EditCreateProfileViewModel()
        {
        }

        public EditCreateProfileViewModel(IImportExcelRepository ImporExcelRepository, IProfile Profile, EventHandler CloseWindow)
        {
            CloseRequest = CloseWindow;
            this.Profile = Profile;
            this.ImporExcelRepository = ImporExcelRepository;
            // Excludes the edited profile so Save's name check does not flag the profile against
            // its own stored name.
            var l1 = ImporExcelRepository.LoadProfiles().Where(p => p.Id != Profile.Id).ToList();
            Profiles = new ObservableCollection<IProfile>(l1);

        }

        public event EventHandler CloseRequest;

        public void AddRow(Arrangement row)
        {
            // Rows live on the concrete Profile type, so the view model assumes the injected
            // IProfile is one.
            var i = Profile as Profile;

            var index = i.Arrangements.IndexOf(row);
            // If the row is not in the list, IndexOf returns -1 and the new row goes in at
            // position 0.
            i.Arrangements.Insert(index+1,new Arrangement());
        }

        public void RemoveRow(Arrangement row)
        {
            var i = Profile as Profile;

            i.Arrangements.Remove(row);
            // Keeps at least one empty row so the grid never shows an empty table.
            if (i.Arrangements.Count()==0)
                i.Arrangements.Add(new Arrangement());
        }

        public void RestoreProfile()
        {
            // Reloads a fixed profile, not the edited one, and copies its fields and rows into the
            // edited instance as new Arrangement objects, so later edits do not change the
            // reloaded copy.
            Profile vprofile = ImporExcelRepository.ReloadProfile(1) as Profile;
            Profile p = Profile as Profile;
            if (vprofile != null)
            {
                p.Description = vprofile.Description;
                p.ImportDateFromFile = vprofile.ImportDateFromFile;
                p.ColumnDataFrom = vprofile.ColumnDataFrom;
                p.ColumnDataTo = vprofile.ColumnDataTo;
                p.Arrangements = new ObservableCollection<Arrangement>();
                foreach (Arrangement a in vprofile.Arrangements)
                {
                    Arrangement na = new Arrangement();
                    na.ColumnNameFromFile = a.ColumnNameFromFile;
                    na.HRElementParentId = a.HRElementParentId;
                    na.HRElementChildId = a.HRElementChildId;
                    na.HRElementName = a.HRElementName;
                    na.PatternId = a.PatternId;
                    na.PatternName = a.PatternName;
                    na.CanIdentyfity = a.CanIdentyfity;
                    p.Arrangements.Add(na);
                }
                Profile = p;
                this.RaisePropertyChanged(x => x.Profile);
            }
        }

        /// <summary>
        /// Depends only on the name error. Content checks run inside Save.
        /// </summary>
        public bool CanSave()
        {
            return ProfileNameError == null;
        }

        public void Save()
        {
            // Runs the name check again because OnProfileNameChanged has not run if the user never
            // typed.
            ProfileNameError = GetProfileNameError();
            if (!string.IsNullOrEmpty(ProfileNameError))
            {
                this.RaisePropertyChanged(x => x.ProfileName);
                return;
            }

            Profile p = Profile as Profile;
            string ename = string.Empty;
            bool isErrorCritical = false;

            // A duplicate name is critical and stops the save. The comparison ignores case, so
            // "Payroll" and "PAYROLL" clash.
            if (Profiles.Where(pr => pr.Name.ToUpper() == Profile.Name.ToUpper()).Any())
            {
                ename += ImportExcelResources.ProfilNameExistsError + Environment.NewLine;
                isErrorCritical = true;
            }

            // Blank column names, a missing identifier row and repeated column names are warnings.
            // The user can confirm and save anyway.
            if (p.Arrangements.Where(a => string.IsNullOrWhiteSpace(a.ColumnNameFromFile)).Any())
            {
                ename += ImportExcelResources.EmptyColumnNameError + Environment.NewLine;
            }

            // At least one row must be marked as an identifier, point to a parent element with id
            // above zero, and have a column name.
            if (!p.Arrangements.Where(a => a.CanIdentyfity && a.HRElementParentId > 0 && !string.IsNullOrWhiteSpace(a.ColumnNameFromFile)).Any())
            {
                ename += ImportExcelResources.IdentifiersError + Environment.NewLine;
            }

            // Groups names without regard to case. Two rows with a null name share the null key,
            // so two untouched rows also count as a repeat.
            if (p.Arrangements.GroupBy(a => a.ColumnNameFromFile?.ToUpper()).Where(g => g.Count() > 1).Any())
            {
                ename += ImportExcelResources.ColumnNameExistsError + Environment.NewLine;
            }

            // Critical only when date import is on and both date columns are blank. Filling either
            // one passes.
            if (Profile.ImportDateFromFile && string.IsNullOrWhiteSpace(Profile.ColumnDataFrom) && string.IsNullOrWhiteSpace(Profile.ColumnDataTo))
            {
                ename += ImportExcelResources.DateSettingsError + Environment.NewLine ;
                isErrorCritical = true;
            }

            if (!string.IsNullOrWhiteSpace(ename))
            {
                SageMessageBoxServiceBase sgmsgbox = new SageMessageBoxServiceBase();
                if (isErrorCritical)
                {
                    ename = ImportExcelResources.ProfileSavingError + Environment.NewLine + ename;
                    sgmsgbox.ShowError(ename);
                    return;
                }

                // Non-critical messages end with a yes/no question. Any answer other than Yes
                // aborts without saving.
                ename += Environment.NewLine + Environment.NewLine + "Czy kontynuować zapis?";
                if (sgmsgbox.ShowQuestion(ename, MessageBoxResult.Yes) != MessageBoxResult.Yes)
                    return;
            }

            if (ImporExcelRepository.SaveProfile(Profile))
                CloseRequest?.Invoke(this, null);
        }

        /// <summary>
        /// Returns null when the name is valid. An empty name and a reserved template name, matched
        /// without regard to case, are rejected.
        /// </summary>
        private string GetProfileNameError()
        {
            if (string.IsNullOrEmpty(ProfileName)) return ImportExcelResources.EmptyProfilNameError;
            if (ProfileName.Equals("WZÓR SZABLON SAGE", StringComparison.OrdinalIgnoreCase)) return ImportExcelResources.PatternProfilNameError;
            return null;
        }

    }
}
