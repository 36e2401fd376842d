/*
 * Backs one address section of the new employee wizard as a DevExpress POCO view model that stores
 * no address values of its own. Every address field property reads and writes through the parent
 * view model's HR data store, under a key found from the company id and an attribute id. The
 * choice lists for postal office, city, commune, county, district and country come from the
 * parent's dictionaries. When the zip code loses focus, empty location fields are filled from a
 * zip code lookup, and a missing dictionary entry can be added after the user confirms. The zip
 * code is checked against a two-digits, dash, three-digits pattern only when the selected
 * country's attribute is "PL".
 */
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.Mvvm.POCO;
using Microsoft.Practices.ServiceLocation;
using Microsoft.Practices.Unity;
using PrilaDex.Common.Styles.Generic.Services;
using PrilaDex.Common.Styles.Generic.Validations;
using PrilaDex.Payroll.Common.ApplicationLayer.Properties;
using PrilaDex.Payroll.Interfaces;
using PrilaDex.Payroll.Interfaces.Business;
using Lorvomex.Common.Defs;
using Lorvomex.Common.StructTree.Struct;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace PrilaDex.Payroll.Common.ApplicationLayer.NewEmployeeWizard
{
    /// <summary>
    /// DevExpress builds a runtime subclass of this type that implements IDataErrorInfo and
    /// overrides the virtual members, so bindable properties and the OnPropertyChangedMethodName
    /// callbacks only take effect on instances of that generated subclass.
    /// </summary>
    [POCOViewModel(ImplementIDataErrorInfo = true)]
    public class AddressViewModel
    {
        /// <summary>
        /// Owns the actual data; each address property getter and setter goes through it, so two
        /// view models sharing one parent and one compId see the same values.
        /// </summary>
        private readonly BaseVmAsDictAndDataStorage parentVm;
        private readonly ISageMessageBoxService sageMessageBoxService;
        private readonly IZipCodeMgr zipCodeMgr;
        /// <summary>
        /// Combined with an attribute id in GetDataName to pick the stored field, so two instances
        /// with different compId values write to different stored fields even though they use the
        /// same attribute ids.
        /// </summary>
        private readonly int compId;
        /// <summary>
        /// Resolved lazily from the service locator the first time a new dictionary element is
        /// saved, then reused.
        /// </summary>
        private IUnityContainer container;
        /// <summary>
        /// Cached after the first successful resolve; while it is null or unregistered, resolution
        /// is retried on every later save.
        /// </summary>
        private IDictionaryRefreshable refresableDict;
        /// <summary>
        /// Built once in the constructor and passed to VmPropertyValidator on each ZipCodeHasError
        /// call.
        /// </summary>
        private VmPropertyValidator<string>[] zipCodeValidators;

        public virtual Dock DockPosition { get; set; } = Dock.Right;

        /// <summary>
        /// InitValidators can run before the services are assigned because the validator only keeps
        /// a reference to ZipCodeFormatNotCorrect, which reads SelectedCountry when it is called.
        /// </summary>
        public AddressViewModel(string header, int compId, BaseVmAsDictAndDataStorage parentVm, ISageMessageBoxService sageMessageBoxService, IZipCodeMgr zipCodeMgr)
        {
            this.parentVm = parentVm;
            this.Header = header;
            InitValidators();
            this.sageMessageBoxService = sageMessageBoxService;
            this.zipCodeMgr = zipCodeMgr;
            this.compId = compId;
        }

        /// <summary>
        /// Leaves Header null, so IsHeaderVisible is false, and passes null for the message box
        /// service and the zip code manager.
        /// </summary>
        public AddressViewModel(int compId, BaseVmAsDictAndDataStorage parentVm) : this(null, compId, parentVm, null, null)
        {
        }

        /// <summary>
        /// Setting the value triggers OnZipCodeChanged, which clears any shown error until the zip
        /// code is validated again.
        /// </summary>
        [ValidationByProperty]
        [BindableProperty(OnPropertyChangedMethodName = "OnZipCodeChanged")]
        public virtual string ZipCode
        {
            get { return GetHrData(8304).StringValue; }
            set { SetHrData(8304, value); }
        }
        public virtual string ZipCodeError { get; set; }
        public virtual string Header { get; set; }
        public virtual bool IsHeaderVisible => !string.IsNullOrEmpty(Header);
        public virtual bool StandardColumnsGap { get; set; }
        /// <summary>
        /// Each access calls GetDict on the parent again rather than caching the collection, so a
        /// dictionary refreshed after an element is added is picked up on the next read.
        /// </summary>
        public virtual ObservableCollection<DictionaryElement> PostalOffices => parentVm.GetDict(DictionaryName.Miejscowosci);
        [BindableProperty]
        public virtual DictionaryElement SelectedPostalOffice
        {
            get { return GetHrDataDict(8305); }
            set { SetHrData(8305, value); }
        }
        public virtual ObservableCollection<DictionaryElement> Cities => parentVm.GetDict(DictionaryName.Miejscowosci);
        [BindableProperty]
        public virtual DictionaryElement SelectedCity
        {
            get { return GetHrDataDict(8303); }
            set { SetHrData(8303, value); }
        }
        public virtual ObservableCollection<DictionaryElement> Communies => parentVm.GetDict(DictionaryName.Gminy);
        [BindableProperty]
        public virtual DictionaryElement SelectedCommune
        {
            get { return GetHrDataDict(8306); }
            set { SetHrData(8306, value); }
        }
        public virtual ObservableCollection<DictionaryElement> Counties => parentVm.GetDict(DictionaryName.Powiaty);
        [BindableProperty]
        public virtual DictionaryElement SelectedCounty
        {
            get { return GetHrDataDict(8332); }
            set { SetHrData(8332, value); }
        }
        public virtual ObservableCollection<DictionaryElement> Districts => parentVm.GetDict(DictionaryName.Wojewodztwa);
        [BindableProperty]
        public virtual DictionaryElement SelecedDistrict
        {
            get { return GetHrDataDict(8307); }
            set { SetHrData(8307, value); }
        }
        public virtual ObservableCollection<DictionaryElement> Countries => parentVm.GetDict(DictionaryName.Kraje);
        [BindableProperty(OnPropertyChangedMethodName = "OnSelectedCountryChanged")]
        public virtual DictionaryElement SelectedCountry
        {
            get { return GetHrDataDict(8308); }
            set { SetHrData(8308, value); }
        }
        [BindableProperty]
        public virtual string Street
        {
            get { return GetHrData(8300).StringValue; }
            set { SetHrData(8300, value); }
        }
        [BindableProperty]
        public virtual string HomeNr
        {
            get { return GetHrData(8301).StringValue; }
            set { SetHrData(8301, value); }
        }
        [BindableProperty]
        public virtual string ApartmentNr
        {
            get { return GetHrData(8302).StringValue; }
            set { SetHrData(8302, value); }
        }

        /// <summary>
        /// Clears a stale message while the user edits; the format is checked again only when
        /// ZipCodeHasError runs.
        /// </summary>
        protected void OnZipCodeChanged()
        {
            ZipCodeError = null;
        }

        /// <summary>
        /// Runs the lookup only when at least one of the five location fields is empty; an empty
        /// country alone does not trigger it. Fields that already have a selection are never
        /// overwritten.
        /// </summary>
        public virtual void ZipCodeLostFocus()
        {
            if (SelectedPostalOffice == null || SelectedCity == null ||
                SelectedCommune == null || SelectedCounty == null ||
                SelecedDistrict == null)
            {
                // A zip code shorter than six characters never reaches the lookup; longer ones are
                // passed on unchanged. A null lookup result leaves every field as it was.
                if ((ZipCode?.Length ?? 0) >= 6)
                {
                    var codeItems = zipCodeMgr.GetPostOfficeFromCodeZip(ZipCode);
                    if (codeItems != null)
                    {
                        if (SelectedPostalOffice == null)
                        {
                            DictIds dictIds = null;
                            // A dictionary with no entry in NameToGuid is skipped without asking
                            // the user anything.
                            if (KipDictionaryDbStorage.NameToGuid.TryGetValue(DictionaryName.Miejscowosci, out dictIds))
                            {
                                // SelectElement confirms the entry exists or adds it. The
                                // collection is then searched again because adding refreshes the
                                // dictionary, and the new element appears only in the freshly read
                                // list.
                                if (SelectElement(PostalOffices, codeItems.Poczta, dictIds, DictionaryName.Miejscowosci))
                                {
                                    SelectedPostalOffice = PostalOffices?.FirstOrDefault(x => x.Value.Equals(codeItems.Poczta, StringComparison.InvariantCultureIgnoreCase));
                                }
                            }
                        }
                        if (SelectedCity == null)
                        {
                            DictIds dictIds = null;
                            if (KipDictionaryDbStorage.NameToGuid.TryGetValue(DictionaryName.Miejscowosci, out dictIds))
                            {
                                if (SelectElement(Cities, codeItems.Miejscowosc, dictIds, DictionaryName.Miejscowosci))
                                {
                                    SelectedCity = Cities?.FirstOrDefault(x => x.Value.Equals(codeItems.Miejscowosc, StringComparison.InvariantCultureIgnoreCase));
                                }
                            }
                        }
                        if (SelectedCommune == null)
                        {
                            DictIds dictIds = null;
                            if (KipDictionaryDbStorage.NameToGuid.TryGetValue(DictionaryName.Gminy, out dictIds))
                            {
                                if (SelectElement(Communies, codeItems.Gmina, dictIds, DictionaryName.Gminy))
                                {
                                    SelectedCommune = Communies?.FirstOrDefault(x => x.Value.Equals(codeItems.Gmina, StringComparison.InvariantCultureIgnoreCase));
                                }
                            }
                        }
                        if (SelectedCounty == null)
                        {
                            DictIds dictIds = null;
                            if (KipDictionaryDbStorage.NameToGuid.TryGetValue(DictionaryName.Powiaty, out dictIds))
                            {
                                if (SelectElement(Counties, codeItems.Powiat, dictIds, DictionaryName.Powiaty))
                                {
                                    SelectedCounty = Counties?.FirstOrDefault(x => x.Value.Equals(codeItems.Powiat, StringComparison.InvariantCultureIgnoreCase));
                                }
                            }
                        }
                        if (SelecedDistrict == null)
                        {
                            DictIds dictIds = null;
                            if (KipDictionaryDbStorage.NameToGuid.TryGetValue(DictionaryName.Wojewodztwa, out dictIds))
                            {
                                // The lower-cased name is passed for the existence check, which
                                // ignores case anyway, so it only affects the title of an element
                                // added here. The selection below still matches
                                // case-insensitively.
                                if (SelectElement(Districts, codeItems.Wojewodztwo.ToLower(), dictIds, DictionaryName.Wojewodztwa))
                                {
                                    SelecedDistrict = Districts?.FirstOrDefault(x => x.Value.Equals(codeItems.Wojewodztwo, StringComparison.InvariantCultureIgnoreCase));
                                }
                            }
                        }
                        // The country is not taken from the lookup result; it defaults to the
                        // literal below, and only within the same trigger conditions as the other
                        // fields.
                        if (SelectedCountry == null)
                        {
                            DictIds dictIds = null;
                            if (KipDictionaryDbStorage.NameToGuid.TryGetValue(DictionaryName.Kraje, out dictIds))
                            {
                                var defaultCountry = "Polska";
                                if (SelectElement(Countries, defaultCountry, dictIds, DictionaryName.Kraje))
                                {
                                    SelectedCountry = Countries?.FirstOrDefault(x => x.Value.Equals(defaultCountry, StringComparison.InvariantCultureIgnoreCase));
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The zip code rule depends on the country, so the error is cleared and a ZipCode change
        /// is raised so that bound validation reruns against the new country.
        /// </summary>
        protected void OnSelectedCountryChanged()
        {
            ZipCodeError = null;
            this.RaisePropertyChanged(vm => vm.ZipCode);
        }

        /// <summary>
        /// Copies every stored field from the other address through this instance's own setters, so
        /// the values land under this instance's compId. It returns this so that calls can be
        /// chained.
        /// </summary>
        public AddressViewModel Populate(AddressViewModel address)
        {
            this.ZipCode = address.ZipCode;
            this.SelectedPostalOffice = address.SelectedPostalOffice;
            this.SelectedCity = address.SelectedCity;
            this.SelectedCommune = address.SelectedCommune;
            this.SelectedCounty = address.SelectedCounty;
            this.SelecedDistrict = address.SelecedDistrict;
            this.SelectedCountry = address.SelectedCountry;
            this.Street = address.Street;
            this.HomeNr = address.HomeNr;
            this.ApartmentNr = address.ApartmentNr;
            return this;
        }

        /// <summary>
        /// Sets every stored field to null through the setters and returns this so that calls can
        /// be chained.
        /// </summary>
        public AddressViewModel ClearData()
        {
            this.ZipCode = null;
            this.SelectedPostalOffice = null;
            this.SelectedCity = null;
            this.SelectedCommune = null;
            this.SelectedCounty = null;
            this.SelecedDistrict = null;
            this.SelectedCountry = null;
            this.Street = null;
            this.HomeNr = null;
            this.ApartmentNr = null;
            return this;
        }

        /// <summary>
        /// Only null counts as empty here; an empty string in ZipCode, Street, HomeNr or
        /// ApartmentNr makes the address non-empty, while IsSameAs treats null and an empty string
        /// as equal.
        /// </summary>
        public bool IsEmpty()
        {   
            if (ZipCode != null)
                return false;
            if (SelectedPostalOffice != null)
                return false;
            if (SelectedCity != null)
                return false;
            if (SelectedCommune != null)
                return false;
            if (SelectedCounty != null)
                return false;
            if (SelecedDistrict != null)
                return false;
            if (SelectedCountry != null)
                return false;
            if (Street != null)
                return false;
            if (HomeNr != null)
                return false;
            if (ApartmentNr != null)
                return false;
            return true;
        }

        /// <summary>
        /// Strings are compared with null treated as empty, and dictionary selections by their
        /// Value rather than by reference. Evaluation stops at the first difference, and other must
        /// not be null.
        /// </summary>
        public bool IsSameAs(AddressViewModel other)
        {
            return CompareString(this.ZipCode, other.ZipCode)
                && CompareString(this.Street, other.Street)
                && CompareString(this.HomeNr, other.HomeNr)
                && CompareString(this.ApartmentNr, other.ApartmentNr)
                && CompareSelected(this.SelectedPostalOffice, other.SelectedPostalOffice)
                && CompareSelected(this.SelectedCity, other.SelectedCity)
                && CompareSelected(this.SelectedCommune, other.SelectedCommune)
                && CompareSelected(this.SelectedCounty, other.SelectedCounty)
                && CompareSelected(this.SelecedDistrict, other.SelecedDistrict)
                && CompareSelected(this.SelectedCountry, other.SelectedCountry);
        }

        private bool CompareString(string str1, string str2)
        {
            // Uses ordinal equality after substituting empty for null: null and "" give true,
            // while "a" and "A" give false.
            return (str1 ?? string.Empty) == (str2 ?? string.Empty);
        }

        private bool CompareSelected(DictionaryElement elem1, DictionaryElement elem2)
        {
            // Both null gives true, exactly one null gives false, and when both are set only their
            // Value strings are compared.
            return AreBothNotNulls(elem1, elem2) ? elem1.Value == elem2.Value : AreBothNulls(elem1, elem2);
        }

        private bool AreBothNotNulls(object obj1, object obj2)
        {
            return obj1 != null && obj2 != null;
        }

        private bool AreBothNulls(object obj1, object obj2)
        {
            return obj1 == null && obj2 == null;
        }

        /// <summary>
        /// Pairs the format check with the resource message shown when the check reports a bad
        /// format.
        /// </summary>
        private void InitValidators()
        {
            zipCodeValidators = new[] {
                new VmPropertyValidator<string>(ZipCodeFormatNotCorrect, NewEmployeeResources.IdData_RequiredZipCodeFormat)
            };
        }

        /// <summary>
        /// The validator runs on the current ZipCode and writes its message into ZipCodeError
        /// through the callback; the returned boolean comes from VmPropertyValidator.Validate.
        /// </summary>
        public bool ZipCodeHasError()
        {
            return VmPropertyValidator<string>.Validate(this, vm => vm.ZipCode, (vm, error) => vm.ZipCodeError = error, zipCodeValidators);
        }

        /// <summary>
        /// Returns true when the format is wrong. An empty zip code, or any country whose attribute
        /// is not "PL", is never an error. Examples: "12-345" gives false; "12345" fails the length
        /// test; "1a-345" fails the first digits; "12 345" fails the dash check at index 2.
        /// </summary>
        private bool ZipCodeFormatNotCorrect(string zipCode)
        {
            if (string.IsNullOrEmpty(zipCode) || (SelectedCountry?.Attribute ?? string.Empty) != "PL")
            {
                return false;
            }
            if (zipCode.Length != 6)
                return true;
            bool zipCodeBeginsWithTwoDigits = zipCode.Take(2).All(Char.IsDigit);
            // Skip(3).Take(3) checks the characters at indexes 3 to 5, which after the length test
            // are exactly the last three.
            bool zipCodeEndsWithThreeDigits = zipCode.Skip(3).Take(3).All(Char.IsDigit);
            if (!zipCodeBeginsWithTwoDigits)
                return true;
            if (zipCode[2] != '-')
                return true;
            if (!zipCodeEndsWithThreeDigits)
                return true;

            return false;
        }

        /// <summary>
        /// Returns true if an element whose Value matches the string, ignoring case, already
        /// exists; a null collection counts as not found. Only if nothing matches and the string is
        /// non-empty does it try to add an element, and that may prompt the user.
        /// </summary>
        private bool SelectElement(ObservableCollection<DictionaryElement> dictionaryElements, string stringValue, DictIds dictIds = null, DictionaryName dictionaryName = DictionaryName.BrakSłownika)
        {
            return dictionaryElements?.FirstOrDefault(x => x.Value.Equals(stringValue, StringComparison.InvariantCultureIgnoreCase) || x.Value.Equals(stringValue, StringComparison.InvariantCultureIgnoreCase)) != null || !string.IsNullOrEmpty(stringValue) && AddNewElmentForDictionary(stringValue, dictIds, dictionaryName);
        }

        /// <summary>
        /// Returns true only when the dictionary is found, the user answers Yes, and both the
        /// creation and the save succeed. Every earlier exit returns false, and null dictIds
        /// returns false without a prompt.
        /// </summary>
        private bool AddNewElmentForDictionary(string elementName, DictIds dictIds, DictionaryName dictionaryName)
        {
            CResult chkAdd = new CResult("AddElemDict");
            IIdentifier dictId = new CIdentifier();
            if (dictIds != null)
            {
                // The dictionary identifier is filled only when MainId parses as a Guid; otherwise
                // the CIdentifier keeps whatever GuidId its constructor set.
                if (Guid.TryParse(dictIds.MainId, out Guid mainIdGuid))
                {
                    dictId.GuidId = mainIdGuid;
                }
            }
            else
            {
                return false;
            }
            IDict dict = null;
            // The CResult records the outcome of the call; if the dictionary is not returned, dict
            // stays null and the method returns false without asking the user.
            chkAdd.Check(FDicts.GetDict(dictId, out dict));
            if (dict != null)
            {
                var addQuestion = string.Format("W słowniku '{0}' brakuje elementu: '{1}'.\nCzy chcesz dodać nowy element?", dict.Name, elementName);
                // The question offers Yes as the default answer; any other answer leaves the
                // dictionary unchanged.
                if (sageMessageBoxService.ShowQuestion(addQuestion, MessageBoxResult.Yes) == MessageBoxResult.Yes)
                {
                    IElement chkElement = null;
                    if ((bool)chkAdd.Check(FElements.NewElement(dictId, out chkElement)))
                    {
                        chkElement.Id = new CIdentifier(new Guid());
                        // The new element uses the looked-up name as both title and shortcut and
                        // is saved as active, so the later case-insensitive search on Value can
                        // find it.
                        chkElement.Title = chkElement.Shortcut = elementName;
                        chkElement.Active = true;
                        if ((bool)chkAdd.Check(FElements.SaveElement(chkElement)))
                        {
                            // The refresh runs only after a successful save. Without a registered
                            // IDictionaryRefreshable the element is still saved and true is
                            // returned, but the parent's collection may not include it yet.
                            container = container ?? ServiceLocator.Current.GetInstance<IUnityContainer>();
                            refresableDict = refresableDict ?? (container.IsRegistered<IDictionaryRefreshable>() ? container?.Resolve<IDictionaryRefreshable>() : null);
                            refresableDict?.RefreshDictionary(dictionaryName);
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        private HrDataValue GetHrData(int attrId)
        {
            return parentVm.GetHrData(GetDataName(attrId));
        }
        private DictionaryElement GetHrDataDict(int attrId)
        {
            return parentVm.GetHrDataDict(GetDataName(attrId));
        }
        private void SetHrData(int attrId, string value)
        {
            parentVm.SetHrData(GetDataName(attrId), value);
        }
        private void SetHrData(int attrId, DictionaryElement value)
        {
            parentVm.SetHrData(GetDataName(attrId), value);
        }
        /// <summary>
        /// Searches the mapping on every property read and write. First throws if no entry matches
        /// this compId and attribute id, so each attribute used here needs a mapping for every
        /// company id the view model is built with.
        /// </summary>
        private HrDataName GetDataName(int attrId)
        {
            return HrDataNamesMapping.DataIds.First(x => x.Value.CompId == compId && x.Value.AttrId == attrId).Key;
        }

    }
}
