/*
 * Drives the profile list screen for spreadsheet import, with commands to add, copy, edit and
 * delete profiles. The profiles are loaded from the repository when the view model is built. Each
 * command opens the editor through the service or calls the repository, then updates the
 * observable list and writes an operation log entry. The focused profile and any profiles ticked
 * by the user decide which items the edit, copy and delete commands act on.
 */
using System.Collections.ObjectModel;
using System.Linq;
using PrilaDex.Common.Template.Converter;
using PrilaDex.Common.Wpf.Commands;
using PrilaDex.Payroll.Common.Interfaces.ImportExcel;
using PrilaDex.Payroll.Common.BusinessLayer.ImportExcel.Entities;
using PrilaDex.App.Interfaces;
using PrilaDex.Common.Styles.Generic.Services;
using DevExpress.Mvvm.POCO;

namespace PrilaDex.Payroll.Common.ApplicationLayer.ImportExcel.ViewModels
{    
    public class ImportDataFromExcelSettingViewModel : ObservableModel
    {
        #region Class fields
        private IShellNavigator shellNavigator;
        protected IImportExcelRepository ImporExcelRepository;
        protected IImportExcelService ImportExcelService;
        private ObservableCollection<IProfile> _profiles;
        IProfile _profile;
        #endregion

        #region Commands
        public RelayCommand AddProfileCommand { get; }
        public RelayCommand CopyProfileCommand { get; }
        public RelayCommand EditProfileCommand { get; }
        public RelayCommand DeleteProfileCommand { get; }
        #endregion

        #region Properties
        public ObservableCollection<IProfile> Profiles { get {return _profiles; } set { _profiles = value; RaisePropertyChanged(nameof(Profiles)); } }
        /// <summary>
        /// Raises notifications only when the reference changes, so assigning a new instance with
        /// the same data still refreshes the dependent flags.
        /// </summary>
        public IProfile Profile { get { return _profile; } set { if (_profile != value) { _profile = value; RaisePropertyChanged(nameof(Profile)); RaisePropertyChanged(nameof(IsProfile));  RaisePropertyChanged(nameof(CanEditCopy)); RaisePropertyChanged(nameof(CanDeleteProfile)); RaisePropertyChanged(nameof(Profiles)); }} }

        public bool IsProfile => Profile != null;
        /// <summary>
        /// Editing and copying need a focused profile and no ticked ones, because ticking is
        /// reserved for bulk delete.
        /// </summary>
        public bool CanEditCopy => IsProfile && !Profiles.Any(p => p.Selected);
        #endregion
        public ImportDataFromExcelSettingViewModel()
        { }
        public ImportDataFromExcelSettingViewModel(IShellNavigator shellNavigator, IImportExcelService ImportExcelService, IImportExcelRepository ImporExcelRepository)
        {
            this.ImportExcelService = ImportExcelService;
            this.shellNavigator = shellNavigator;
            this.ImporExcelRepository = ImporExcelRepository;
            AddProfileCommand = new RelayCommand((p) => AddProfile(), (p) => CanAddProfile());
            CopyProfileCommand = new RelayCommand((p) => CopyProfile(), (p) => CanCopyProfile());
            EditProfileCommand = new RelayCommand((p) => EditProfile(), (p) => CanEditProfile());
            DeleteProfileCommand = new RelayCommand((p) => DeleteProfile(), (p) => CanDeleteProfile());

            Profiles = new ObservableCollection<IProfile>(ImporExcelRepository.LoadProfiles());
            // Links each item's Selected property to CanEditCopy notifications, so ticking a
            // profile can disable edit and copy.
            PropagateElementsPropertyChanged(_profiles, new string[] { nameof(Profile.Selected) }, null, nameof(CanEditCopy));

        }

        private bool CanDeleteProfile()
        {
            return true;
        }

        private void DeleteProfile()
        {
            // Ticked profiles take priority. The focused profile is used only when none are
            // ticked.
            var dppr = Profiles.Where(p => p.Selected).ToList();
            if (dppr.Count() == 0 && Profile != null) dppr.Add(Profile);

            foreach (var delprofile in dppr)
            {
                // Profiles with Id 1 or 2 are refused with an information message. Others leave
                // the list only after the repository confirms deletion.
                if (delprofile.Id > 2) {
                if (ImporExcelRepository.DeleteProfile(delprofile.Id))
                {
                    ImportExcelService.SaveLog(delprofile.Id, Interfaces.ImportExcel.Enums.OperationLogEnum.DeleteProfile, "Usunieto profil: '" + delprofile.Name + "'");
                    Profiles.Remove(delprofile); // powinna zostać wywołana refreshowanie obserwacji bo używam ObserwableCollection
                    }
                }
                else
                {
                   new SageMessageBoxServiceBase().ShowInformation("Szablon domyślny nie może być usunięty");
                }
            }
        }
  
        private bool CanEditProfile()
        {
            return true;
        }

        public void EditProfile()
        {
            if (Profile != null)
            {
                int i = Profiles.IndexOf(Profile);
                int j = Profiles[i].Id;
                // The editor receives a freshly reloaded instance, so a cancelled edit leaves the
                // listed item untouched.
                ImportExcelService.EditCreateProfile(ImporExcelRepository.ReloadProfile(j), "Edycja szablonu importu plików");
                // Reloads again and replaces the item at the same index, which gives the list
                // whatever the editor stored, then re-focuses the new instance.
                Profiles[i] = ImporExcelRepository.ReloadProfile(j);
                ImportExcelService.SaveLog(j, Interfaces.ImportExcel.Enums.OperationLogEnum.EditProfile, "Zapisano profil: '" + Profiles[i].Name + "'");
                Profile = Profiles[i];
            }
        }

        private bool CanCopyProfile()
        {
            return true;
        }

        private void CopyProfile()
        {
            IProfile NewProfile = null;
            int i = 0;
            // The repository fills NewProfile through the ref argument. The copy gets a new name
            // before it is saved.
            ImporExcelRepository.CopyProfile(Profile, ref NewProfile);
            NewProfile.Name = "Kopia " + Profile.Name;
            // Sprawdzenia czy nazwa nie istnieje, jezeli tak dopisać Kopia1..Kopia10 itd
            while (Profiles.Any(p => p.Name == NewProfile.Name))
            {
                i++;
                NewProfile.Name = string.Format("Kopia{0} {1}", i, Profile.Name);
            }

            // The copy appears in the list only if the repository saved it.
            if (ImporExcelRepository.SaveProfile(NewProfile))
            {
                Profiles.Add(NewProfile); // powinna zostać wywołana refreshowanie obserwacji bo używam ObserwableCollection
                ImportExcelService.SaveLog(NewProfile.Id, Interfaces.ImportExcel.Enums.OperationLogEnum.AddProfile, "Dodano profil: '" + NewProfile.Name + "'");
            }
        }

        private bool CanAddProfile()
        {
            return true;
        }

        private void AddProfile()
        {
            Profile cp = new Profile();
            // Starts with one empty row and an empty name, so the editor's grid and name check
            // have something to show.
            cp.Arrangements.Add(new Arrangement());
            cp.Name = string.Empty;
            ImportExcelService.EditCreateProfile(cp, "Dodawanie nowego szablonu");
            // An Id above zero after the editor closes is taken as a successful save. The stored
            // version is then reloaded, listed, focused and logged.
            if (cp.Id > 0)
            {
                cp = ImporExcelRepository.ReloadProfile(cp.Id) as Profile;

                Profiles.Add(cp);
                Profile = cp;
                ImportExcelService.SaveLog(cp.Id, Interfaces.ImportExcel.Enums.OperationLogEnum.AddProfile, "Dodano profil: '" + cp.Name + "'");
            }
        }
        /// <summary>
        /// Always allows closing.
        /// </summary>
        public bool CanCloseWindow() { return true; }
    }
}
