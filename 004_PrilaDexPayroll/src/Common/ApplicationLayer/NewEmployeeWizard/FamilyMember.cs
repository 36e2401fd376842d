/*
 * View model for one family-member entry in the new-employee wizard, binding each field to an HR
 * data attribute of its Component by numeric id and drawing its drop-down lists from the parent's
 * dictionary storage. Initialize must run once ParentVm is an InsuranceDataViewModel and Component
 * is set: it copies the employment date, connects a PeselViewModel whose change actions write back
 * to the Component, and applies defaults. A "PESEL" identifier type is kept only in a private
 * field and not written to attribute 8330. Choosing a relationship level switches the Component's
 * CompId and rekeys its attributes. CanAddItem checks that the entry is complete, and FullName,
 * FullId and FullAddress give text summaries.
 */
using DevExpress.Mvvm;
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.Mvvm.POCO;
using PrilaDex.Payroll.Interfaces.Business;
using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace PrilaDex.Payroll.Common.ApplicationLayer.NewEmployeeWizard
{
    public class FamilyMember : VmComponentItem
    {
        private DictionaryElement selectedPesel;

        public FamilyMember()
        {
        }

        public override void Initialize()
        {
            var employmentDate = (ParentVm as InsuranceDataViewModel).EmploymentDate;
            // With no employment date on the parent, Begin falls back to DateTime.MinValue.
            Component.Begin = employmentDate ?? DateTime.MinValue;
            Component.SetHrData(14650, employmentDate);

            Pesel = ViewModelSource.Create<PeselViewModel>();
            Pesel.Pesel = Component.GetHrData(15146).StringValue;
            Pesel.Birthdate = Component.GetHrData(8318).DateValue;
            Pesel.OnPeselChangedAction = () => Component.SetHrData(15146, Pesel.Pesel);
            Pesel.OnBirthdateChangedAction = () => Component.SetHrData(8318, Pesel.Birthdate);

            if (!string.IsNullOrEmpty(Pesel.Pesel))
            {
                // A stored PESEL preselects the identifier type whose Attribute is "PESEL";
                // SetDefaults keeps this choice because it only fills an empty selection.
                SelectedIdentyficatorType = IdentyficatorTypes?.FirstOrDefault(x => x.Attribute == "PESEL");
            }

            SetDefaults();
            IsExpanded = (ParentVm as InsuranceDataViewModel).IsFamilyExpanded;
        }

        #region Data bound properties
        [BindableProperty]
        public virtual string Name
        {
            get => Component.GetHrData(8313).StringValue;
            set => Component.SetHrData(8313, value);
        }

        [BindableProperty]
        public virtual string Surname
        {
            get => Component.GetHrData(8315).StringValue;
            set => Component.SetHrData(8315, value);
        }

        [BindableProperty]
        public virtual DictionaryElement SelectedRelationshipLevel
        {
            get => GetHrDataDict(15147);
            set
            {
                SetHrDataDict(15147, value);
                OnRelationshipLevelChanged();
            }
        }

        [BindableProperty]
        public virtual DictionaryElement SelectedIdentyficatorType
        {
            // A PESEL choice lives only in selectedPesel, so the field is checked before attribute
            // 8330.
            get => selectedPesel ?? GetHrDataDict(8330);
            set
            {
                // Choosing PESEL clears attribute 8330, and any other choice (null included)
                // clears the field, so at most one of the two holds a selection.
                if (value?.Value == "PESEL")
                {
                    selectedPesel = value;
                    SetHrDataDict(8330, null);
                }
                else
                {
                    selectedPesel = null;
                    SetHrDataDict(8330, value);
                }
                // IsPeselSelected is computed from this property, so its change has to be raised
                // by hand.
                this.RaisePropertyChanged(x => x.IsPeselSelected);
            }
        }

        [BindableProperty]
        public virtual string IdNumber
        {
            get => Component.GetHrData(8310).StringValue;
            // While PESEL is selected, IdNumber writes null, so the number attribute stays empty.
            set => Component.SetHrData(8310, IsPeselSelected ? null : value);
        }

        [BindableProperty]
        public virtual DictionaryElement SelectedInabilityLevel
        {
            get => GetHrDataDict(8398);
            set => SetHrDataDict(8398, value);
        }

        [BindableProperty]
        public virtual string ZipCode
        {
            get => Component.GetHrData(8304).StringValue;
            set => Component.SetHrData(8304, value);
        }

        [BindableProperty]
        public virtual DictionaryElement SelectedCity
        {
            get => GetHrDataDict(15148);
            set => SetHrDataDict(15148, value);
        }

        [BindableProperty]
        public virtual DictionaryElement SelectedCommune
        {
            get => GetHrDataDict(8306);
            set => SetHrDataDict(8306, value);
        }

        [BindableProperty]
        public virtual string Street
        {
            get => Component.GetHrData(8300).StringValue;
            set => Component.SetHrData(8300, value);
        }

        [BindableProperty]
        public virtual string HomeNr
        {
            get => Component.GetHrData(8301).StringValue;
            set => Component.SetHrData(8301, value);
        }

        [BindableProperty]
        public virtual string ApartmentNr
        {
            get => Component.GetHrData(8302).StringValue;
            set => Component.SetHrData(8302, value);
        }

        [BindableProperty]
        public virtual string CountryCodeZipCode
        {
            get => Component.GetHrData(15149).StringValue;
            set => Component.SetHrData(15149, value);
        }

        [BindableProperty]
        public virtual bool IsSameHousehold
        {
            // True only when the stored yes/no element has Attribute "1"; no element reads as
            // false.
            get => SameHousehold?.Attribute == "1";
            set
            {
                // If YesNo has no element with the wanted attribute, SameHousehold becomes null
                // and the flag reads false.
                SameHousehold = YesNo?.FirstOrDefault(x => x.Attribute == (value ? "1" : "0"));
                OnIsSameHouseholdChanged();
            }
        }

        private DictionaryElement SameHousehold
        {
            get => GetHrDataDict(13394);
            set
            {
                SetHrDataDict(13394, value);
                // IsSameHousehold is derived from this element, so its change is raised here.
                this.RaisePropertyChanged(x => x.IsSameHousehold);
            }
        }
        #endregion

        #region Data sources
        /// <summary>
        /// Each read adds the extra element to the parent's stored dictionary unless an element
        /// with the same Value is already there.
        /// </summary>
        public virtual ObservableCollection<DictionaryElement> IdentyficatorTypes => ParentVm.GetDict(DictionaryName.RodzajeDokumentow, new DictionaryElement("PESEL", 0));
        /// <summary>
        /// Only relationship levels with Attribute "1" or "11" are offered, compared without case.
        /// </summary>
        public virtual ObservableCollection<DictionaryElement> RelationshipLevels => ParentVm.GetDict(DictionaryName.StopniePokrewienstwa, "1", "11");
        public virtual ObservableCollection<DictionaryElement> YesNo => ParentVm.GetDict(DictionaryName.TakNie);
        public virtual ObservableCollection<DictionaryElement> InabilityLevels => ParentVm.GetDict(DictionaryName.StopnieNiepelnosprawnosci);
        public virtual ObservableCollection<DictionaryElement> Cities => ParentVm.GetDict(DictionaryName.Miejscowosci);
        public virtual ObservableCollection<DictionaryElement> Communies => ParentVm.GetDict(DictionaryName.Gminy);
        #endregion

        public virtual PeselViewModel Pesel { get; set; }
        public virtual bool IsPeselSelected => SelectedIdentyficatorType?.Value == "PESEL";
        public virtual bool IsExpanded { get; set; }

        public string FullName => $"{Name} {Surname}";
        /// <summary>
        /// Gives "PESEL: " followed by the PESEL, or the type's Value, a colon and IdNumber for
        /// other types.
        /// </summary>
        public string FullId => $"{SelectedIdentyficatorType?.Value}: {(SelectedIdentyficatorType?.Value == "PESEL" ? Pesel.Pesel : IdNumber)}";
        /// <summary>
        /// Empty for the same household; otherwise a street line "ul. Street HomeNr/ApartmentNr",
        /// then zip code and city, with the commune (prefixed "gm. ") and CountryCodeZipCode each
        /// on its own line only when not empty.
        /// </summary>
        public string FullAddress => IsSameHousehold ? string.Empty :
                      $"ul. {Street} {HomeNr}/{ApartmentNr}{Environment.NewLine}" +
                      $"{AddOrEmpty(ZipCode)} {SelectedCity?.Value}{AddNewLineOrEmpty(SelectedCommune?.Value, "gm. ")}{AddNewLineOrEmpty(CountryCodeZipCode)}";

        protected void OnIsSameHouseholdChanged()
        {
            // Address fields are cleared only when switching to the same household; switching back
            // leaves them empty.
            if (IsSameHousehold)
            {
                ZipCode = null;
                SelectedCity = null;
                SelectedCommune = null;
                Street = null;
                HomeNr = null;
                ApartmentNr = null;
                CountryCodeZipCode = null;
            }
        }

        protected void OnRelationshipLevelChanged()
        {
            // Attribute "1" selects component 8409; any other level, or none, selects 8387.
            int compId = SelectedRelationshipLevel?.Attribute == "1" ? 8409 : 8387;
            Component.CompId = compId;
            // Attribute keys include the component id, so every key is rebuilt with the new id
            // while AttrId, Type and value are kept.
            Component.Attributes = Component.Attributes
                .ToDictionary(x => new HrDataId(compId, x.Key.AttrId, x.Key.Type), x => x.Value);
        }

        /// <summary>
        /// Called by the DevExpress POCO view model when IsExpanded changes, and stores the state
        /// on the parent so Initialize of later entries reads it.
        /// </summary>
        protected void OnIsExpandedChanged()
        {
            if (ParentVm is InsuranceDataViewModel parent && parent != null)
            {
                parent.IsFamilyExpanded = IsExpanded;
            }
        }

        public override bool CanAddItem()
        {
            // Requires name, surname, relationship level, the identifier that fits the chosen
            // type, birthdate and disability level, plus city, street and house number unless the
            // member shares the household.
            return !string.IsNullOrEmpty(Name) && !string.IsNullOrEmpty(Surname)
                && SelectedRelationshipLevel != null
                && (SelectedIdentyficatorType?.Value == "PESEL" ? !string.IsNullOrEmpty(Pesel.Pesel) : !string.IsNullOrEmpty(IdNumber))
                && Pesel.Birthdate != null
                && SelectedInabilityLevel != null
                && (IsSameHousehold || (SelectedCity != null && !string.IsNullOrEmpty(Street) && !string.IsNullOrEmpty(HomeNr)));
        }

        public override VmComponentItem CreateNew()
        {
            // The new entry starts with this entry's expanded state.
            return ViewModelSource.Create(() => new FamilyMember() { IsExpanded = IsExpanded });
        }

        public void ChangeCompIdToSpouse()
        {
            // Sets the same component id as relationship attribute "1" does, without changing
            // SelectedRelationshipLevel.
            Component.CompId = 8409;
            Component.Attributes = Component.Attributes
                .ToDictionary(x => new HrDataId(Component.CompId, x.Key.AttrId, x.Key.Type), x => x.Value);
        }

        private void SetDefaults()
        {
            SelectedIdentyficatorType = SelectedIdentyficatorType ?? IdentyficatorTypes?.FirstOrDefault(x => x.Value == "PESEL");
            // Setting the private SameHousehold does not call OnIsSameHouseholdChanged, so a
            // default of "1" leaves any stored address in place.
            SameHousehold = SameHousehold ?? YesNo?.FirstOrDefault(x => x.Attribute == "1");
        }

        private string AddNewLineOrEmpty(string value, string prefix = "")
        {
            if (!string.IsNullOrEmpty(value))
            {
                return Environment.NewLine + prefix + value;
            }
            else
            {
                return string.Empty;
            }
        }

        private string AddOrEmpty(string value)
        {
            // Turns null into an empty string for the address text.
            if (!string.IsNullOrEmpty(value))
            {
                return value;
            }
            else
            {
                return string.Empty;
            }
        }
    }
}
