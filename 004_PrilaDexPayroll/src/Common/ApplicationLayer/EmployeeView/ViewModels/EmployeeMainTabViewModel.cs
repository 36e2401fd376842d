/*
 * Fills a footer panel for one employee with header fields (name, identifiers, contact, dates,
 * employment flags, image or gender icon) and configurable display groups, all read from HR
 * components through the shared hRMgr. UpdateEmployee does a full rebuild: it resets hRMgr,
 * registers every needed component, loads their values for the whole date range, and then fills
 * the header, groups, flags and image. DataHrHasChanged does a partial refresh of one component
 * (plus its paired one). It uses the id lists recorded during the last full rebuild to decide
 * which groups or header fields to patch. Edits either open the HR value dialog through cppHrValue
 * or write custom text through customDisplayElementRepository. Any use of hRMgr must follow the
 * order FreeValues, SetEmpId, AddHRComponent, LoadValues before values are read.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using DevExpress.Mvvm;
using DevExpress.Mvvm.POCO;
using DevExpress.XtraEditors;
using Microsoft.Practices.ServiceLocation;
using Microsoft.Practices.Unity;
using PrilaDex.Administration.Interfaces;
using PrilaDex.Payroll.ApplicationLayer;
using PrilaDex.Payroll.Common.BusinessLayer.EmployeeView;
using PrilaDex.Payroll.Common.Interfaces.CustomDisplayElement;
using PrilaDex.Payroll.Interfaces;
using PrilaDex.Payroll.Interfaces.Business;
using PrilaDex.Payroll.Interfaces.Business.Enums;
using PrilaDex.Payroll.Interfaces.Cpp;
using Lorvomex.Common.Dictionaries;
using Lorvomex.Common.Licencing;

namespace PrilaDex.Payroll.Common.ApplicationLayer.EmployeeView.ViewModels {
    /// <summary>
    /// Środkowe okno w footerze pracownika.
    /// </summary>
    public class EmployeeMainTabViewModel {

        #region zmienne

        IUnityContainer container;
        private readonly ICustomDisplayElementRepository customDisplayElementRepository;
        private readonly IKipDictionaryStorage dictStorage;
        private readonly IElementMgr elementMgr;
        /// <summary>
        /// Null until UpdateEmployee is called; the edit and change-notification paths act only
        /// when its id is positive or matches the notified employee.
        /// </summary>
        private IEmplData emplData = null;
        private readonly IHRMgrUnsafe hRMgr;
        private readonly IEmployeeMgr EmployeeMgr;
        private readonly ICppHrValue cppHrValue;
        private readonly ITemplateMgr templateMgr;
        private readonly ISettingsSafe settings;

        /// <summary>
        /// Entries of the GrupyPanelPracownika dictionary, read once in the constructor;
        /// LoadGroupData matches each display element to an entry by ValueId.
        /// </summary>
        private List<DictionaryElement> TypesOfApplication { get; set; }
        /// <summary>
        /// Taken from the administration state manager; every hRMgr sequence runs through Send,
        /// which blocks the caller until the delegate has run on this context.
        /// </summary>
        private System.Threading.SynchronizationContext context;

        /// <summary>
        /// Ids of components registered for display groups during the last full load;
        /// DataHrHasChanged patches groups only for ids found here. An id used by several elements
        /// is added more than once, which Contains tolerates.
        /// </summary>
        private List<long> IdsComponentsForGroups { get; set; }
        /// <summary>
        /// Fixed header component ids recorded by AddCustomColumnToHrMgr; a change to one of them
        /// refreshes header fields instead of groups.
        /// </summary>
        private List<long> IdsComponentsMain { get; set; }


        /// <summary>
        /// MinValue to MaxValue, so LoadValues is never restricted to a date window.
        /// </summary>
        private DateTime dataOdHr = DateTime.MinValue;
        private DateTime dateDoHr = DateTime.MaxValue;
        /// <summary>
        /// Filled only under a demo licence, keyed by upper-cased resource name; SetDefaultIcon
        /// looks up "ID_" plus the employee id here.
        /// </summary>
        private Dictionary<string, object> demoPictures = new Dictionary<string, object>();


        protected ILayoutSerializationService LayoutSerializationService { get { return this.GetService<ILayoutSerializationService>(); } }

        #endregion

        #region moje zmienne

        /// <summary>
        /// Template ids read from settings in the constructor; SetEmploymentIcon casts them to int
        /// for the template check.
        /// </summary>
        private long idUCP;
        private long idUmowaOPrace;


        /// <summary>
        /// Zero when there is no login service or current user; zero is also the scope used for the
        /// shared default in the settings lookup.
        /// </summary>
        private int userId;
        #endregion

        #region Widoczne w UI
        /// <summary>
        /// Replaced with a fresh POCO view model on every full reload, so bindings must follow the
        /// property, not a cached instance.
        /// </summary>
        public virtual PersonalData PersonalDataDisplay { get; set; }

        /// <summary>
        /// Wyświetlane grupy
        /// </summary>
        public ExtendedObservableCollection<DisplayGroup> Groups { get; set; }

        #endregion

        /// <summary>
        /// Resolves settings and dictionary data once; later changes to those settings or
        /// dictionary entries are seen only by a new instance.
        /// </summary>
        public EmployeeMainTabViewModel(
            IAdministrationStateManager administrationStateManager,
            ICustomDisplayElementRepository customDisplayElementRepository,
            IKipDictionaryStorage dictStorage,
            IElementMgr elementMgr,
            IHRMgrUnsafe hRMgr,
            IEmployeeMgr EmployeeMgr,
            ICppHrValue cppHrValue,
            ITemplateMgr templateMgr,
            ISettingsSafe settings,
            PrilaDex.Users.Interfaces.Services.ILoginService loginService) {

            Groups = new ExtendedObservableCollection<DisplayGroup>();

            container = ServiceLocator.Current.GetInstance<IUnityContainer>();
            IdsComponentsForGroups = new List<long>();
            IdsComponentsMain = new List<long>();
            context = administrationStateManager.SyncContext;

            this.customDisplayElementRepository = customDisplayElementRepository;
            this.dictStorage = dictStorage;
            this.elementMgr = elementMgr;
            this.hRMgr = hRMgr;
            this.EmployeeMgr = EmployeeMgr;
            this.cppHrValue = cppHrValue;
            this.templateMgr = templateMgr;
            this.settings = settings;

            this.userId = loginService?.CurrentUser?.Id ?? 0;
            // Two-level lookup: the user's own value, else the value stored for user 0, else 0.
            // Example: user 7 has none and user 0 holds 12, so the result is 12.
            idUmowaOPrace = settings.GetValueL(userId, SettingsType.BazaJednostkowa_WyszukajByJMtodajUmowaOprace, settings.GetValueL(0, SettingsType.BazaJednostkowa_WyszukajByJMtodajUmowaOprace, 0));
            idUCP = settings.GetValueL(userId, SettingsType.BazaJednostkowa_WyszukajByJMtodajUmowaUCP, settings.GetValueL(0, SettingsType.BazaJednostkowa_WyszukajByJMtodajUmowaUCP, 0));

            TypesOfApplication = dictStorage.Read(DictionaryName.GrupyPanelPracownika).Elements.ToList();

            // The resource set is read for the current culture with parent fallback, and keys are
            // upper-cased so the lookup in SetDefaultIcon ignores case. Dictionary.Add throws if
            // two names differ only in case.
            if (FOnlineLicencing.IsDemoLicenceSafe()) {
                var temp = PhotoResources.ResourceManager;

                foreach (System.Collections.DictionaryEntry rs in temp.GetResourceSet(System.Globalization.CultureInfo.CurrentCulture, true, true)) {
                    demoPictures.Add(((string)rs.Key).ToUpper(), rs.Value);
                }

                // The resource values have already been added to demoPictures and stay referenced
                // there after the manager releases its sets.
                temp.ReleaseAllResources();
            }

        }

        public void UserControlLoaded(object sender) {
        }

        public void Closing(System.ComponentModel.CancelEventArgs e) {
        }

        /// <summary>
        /// Edycja obiektu HR
        /// </summary>
        /// <param name="obj"></param>
        public void EditHrValue(Common.BusinessLayer.EmployeeView.ItemSpecification obj) {
            // Requires a loaded employee. A row backed by an HR element opens the HR dialog; a
            // custom text row (Id > 0, no element) is edited through an input box instead.
            if (obj != null) {
                if (emplData?.id > 0) {
                    if (obj.IdElement > 0) {
                        this.EditEmployeeValue(obj.IdElement, obj.DateFrom);
                    }
                    else if (obj?.Id > 0) {
                        string result = XtraInputBox.Show("Wprowadź tekst", "", obj.StringValue);
                        // A cancelled or emptied input leaves the stored text unchanged.
                        if (!string.IsNullOrEmpty(result)) {
                            customDisplayElementRepository.UpdateStringElement(obj.Id, result);
                            // Patches every in-memory row with the same Id, so the panel shows the
                            // new text without a full reload.
                            UpdateStringValueInGroup(obj.Id, result);
                        }
                    }
                }
            }
        }


        /// <summary>
        /// obj must be non-null; the employee check happens inside EditEmployeeValue.
        /// </summary>
        public void EditDoubleHrValue(ItemDouble obj) {
            if (obj.IdElement > 0) {
                this.EditEmployeeValue(obj.IdElement, obj.DateFrom);
            }
        }

        /// <summary>
        /// Edycja obiektu HR
        /// </summary>
        /// <param name="idElement"></param>
        private void EditEmployeeValue(long idElement, DateTime? dateFrom) {
            // dateFrom may be null and is passed to the dialog unchanged.
            if (emplData?.id > 0 && idElement > 0) {
                cppHrValue.ShowHrValueDialogElem(emplData.id, idElement, dateFrom);
            }
        }


        /// <summary>
        /// Aktualizacja wyswietlania pracownika
        /// </summary>
        /// <param name="emplData"></param>
        /// <param name="fromCpp"></param>
        public void UpdateEmployee(IEmplData emplData, Boolean fromCpp = false) {
            // A call not from Cpp always reloads. A call from Cpp reloads only when no employee is
            // shown yet or the id differs. Example: two Cpp notifications for employee 5 in a row
            // rebuild the panel once.
            if (!fromCpp || (fromCpp && (this.emplData == null || this.emplData?.id != emplData?.id))) {
                this.emplData = emplData;
                IdsComponentsForGroups.Clear();
                // Both id lists are rebuilt by AddCustomColumnToHrMgr below, so stale ids from the
                // previous employee cannot trigger patches.
                IdsComponentsMain.Clear();

                this.PersonalDataDisplay = ViewModelSource.Create(() => new PersonalData());

                // Display element definitions are re-read on every full reload, so configuration
                // changes appear on the next refresh.
                List<ICustomElementDisplay> customElementDisplays = customDisplayElementRepository.ReadElements(Common.Interfaces.CustomDisplayElement.Enum.CustomElementTypeEnum.Content, false);
                // With null employee data the display object is reset to empty, but Groups keep
                // their previous contents because the clear is inside this branch.
                if (emplData != null) {
                    this.PersonalDataDisplay.Name = this.emplData.Name1;
                    this.PersonalDataDisplay.Surname = this.emplData.Surname;

                    this.Groups.Clear();

                    // Built off-screen and appended to Groups in one pass at the end of
                    // LoadGroupData.
                    List<Common.BusinessLayer.EmployeeView.DisplayGroup> newGroup = new List<Common.BusinessLayer.EmployeeView.DisplayGroup>();
                    context.Send(x => {

                        // The order matters: values are freed and the employee set before
                        // components are registered. Every reader below then relies on what
                        // LoadValues returned.
                        hRMgr.FreeValues();
                        hRMgr.SetEmpId(emplData.id);

                        AddCustomColumnToHrMgr(hRMgr, customElementDisplays);

                        hRMgr.LoadValues(this.dataOdHr, this.dateDoHr);

                        // The default component id 0 makes LoadBasicData fill every header field.
                        LoadBasicData(hRMgr);

                        LoadGroupData(customElementDisplays, newGroup, hRMgr);

                        SetEmploymentIcon();

                        // Runs last because it may fall back to SetDefaultIcon, which also decides
                        // Gender.
                        SetPhotography(hRMgr);
                    }, null);
                }
            }
        }

        private void SetEmploymentIcon() {
            // Both flags are reset first so a previous employee's flags never carry over; both can
            // end up true when both template checks pass for today's date.
            this.PersonalDataDisplay.IsUoP = false;
            this.PersonalDataDisplay.IsUCP = false;
            if (this.templateMgr.CheckTemplateForEmployees(emplData.id, (int)idUmowaOPrace, DateTime.Now, DateTime.Now))
                this.PersonalDataDisplay.IsUoP = true;
            if (this.templateMgr.CheckTemplateForEmployees(emplData.id, (int)idUCP, DateTime.Now, DateTime.Now))
                this.PersonalDataDisplay.IsUCP = true;
        }

        /// <summary>
        /// Powiadomienie o zmianie danych dla konkretnego składnika.
        /// </summary>
        public void DataHrHasChanged(long idComponent, int idEmployee) {
            // Notifications for any other employee are ignored.
            if (emplData?.id == idEmployee) {
                context.Send(x => {
                    // hRMgr is rebuilt with only the changed component (and its pair), so the
                    // patch steps below read nothing else.
                    hRMgr.FreeValues();
                    hRMgr.SetEmpId(emplData.id);
                    hRMgr.AddHRComponent(idComponent);
                    // 14515 and 8316 are loaded together because SetPhotography reads 14515 and
                    // its fallback SetDefaultIcon reads 8316; a change to either re-evaluates the
                    // image.
                    if (idComponent == 14515)
                        hRMgr.AddHRComponent(8316);
                    if (idComponent == 8316)
                        hRMgr.AddHRComponent(14515);

                    this.hRMgr.LoadValues(this.dataOdHr, this.dateDoHr);

                    IHRComponentUnsafe hrComponent;
                    this.hRMgr.GetComponent(out hrComponent, idComponent);

                    if (this.IdsComponentsForGroups.Contains(idComponent))
                        this.ReloadDataInGroups(idComponent, hrComponent);

                    if (this.IdsComponentsMain.Contains(idComponent)) {
                        // For 8316 the employee record is re-fetched and the name fields are
                        // copied from it; a null result keeps the old record. Other header ids
                        // refresh only their own fields.
                        if (idComponent == 8316) {
                            if (emplData != null) {
                                var pr = EmployeeMgr.GetEmployeeById(emplData.id);
                                if (pr != null) emplData = pr;

                                this.PersonalDataDisplay.Name = this.emplData.Name1;
                                this.PersonalDataDisplay.Surname = this.emplData.Surname;
                            }
                        }
                        else this.LoadBasicData(hRMgr, idComponent);
                    }

                    if (idComponent == 14515 || idComponent == 8316)
                        this.SetPhotography(hRMgr);

                }, null);
            }
        }

        /// <summary>
        /// Treats the 14515 value string as an image file path. A missing value, a missing file or
        /// a load exception all leave CustomImage null, which triggers the default icon. A
        /// successful load sets Gender to "0".
        /// </summary>
        private void SetPhotography(IHRMgrUnsafe hRMgr) {
            IHRComponentUnsafe hrComponentImage = null;
            IHRValue hrValueImage = null;

            hRMgr.GetComponent(out hrComponentImage, 14515);

            int count = hrComponentImage.GetValuesCount();
            if (count > 0) {
                hrComponentImage.GetValue(out hrValueImage, count, 0);
                if (hrValueImage != null) {
                    // File.Exists returns false for a null or empty path, so an unset value takes
                    // the no-image branch.
                    if (File.Exists(hrValueImage.StrValue)) {
                        try {
                            this.PersonalDataDisplay.CustomImage = new System.Windows.Media.Imaging.BitmapImage(new Uri(hrValueImage.StrValue));
                        }
                        catch {
                            this.PersonalDataDisplay.CustomImage = null;
                        }
                    }
                    else this.PersonalDataDisplay.CustomImage = null;
                }
                else this.PersonalDataDisplay.CustomImage = null;
            }
            else this.PersonalDataDisplay.CustomImage = null;

            if (this.PersonalDataDisplay.CustomImage == null)
                SetDefaultIcon(hRMgr);
            else this.PersonalDataDisplay.Gender = "0";

        }

        /// <summary>
        /// Scans every group. ItemString rows patch each nested spec whose IdElement matches.
        /// ItemDouble rows match on their own IdElement. Exact type comparison means subclasses of
        /// these types are skipped. Values read here follow the same rules as the initial load in
        /// GetStringValueFromComponent.
        /// </summary>
        private void ReloadDataInGroups(long idComponent, IHRComponentUnsafe hrComponent) {
            IHRValue hrValue = null;

            foreach (var group in Groups) {
                foreach (Item item in group.Items) {
                    if (item.GetType() == typeof(Common.BusinessLayer.EmployeeView.ItemString)) {
                        var items = (item as Common.BusinessLayer.EmployeeView.ItemString)?.Items?.Where(x => x.IdElement == idComponent).ToList();
                        if (items != null && items.Count() > 0) {
                            foreach (var gItem in items) {
                                int count = hrComponent.GetValuesCount();
                                if (count > 0) {
                                    // A missing attribute id falls back to the element id, as in
                                    // the initial load.
                                    hrComponent.GetValue(out hrValue, count, hrComponent.GetAttribIndexById(gItem.IdAtrybutu > 0 ? (int) gItem.IdAtrybutu : (int)gItem.IdElement));
                                    if (hrValue != null) {
                                        // An empty value is stored as null, as in the initial
                                        // load.
                                        gItem.StringValue = string.IsNullOrEmpty(hrValue.StrValue) ? null : hrValue.StrValue;
                                        gItem.DateFrom = hrValue.BeginDate;
                                    }
                                    else {
                                        gItem.StringValue = null;
                                    }
                                }
                                else {
                                    gItem.StringValue = null;
                                }
                            }
                            // Marked only when at least one nested spec matched.
                            item.HasValue = true;
                        }
                    }
                    else if (item.GetType() == typeof(Common.BusinessLayer.EmployeeView.ItemDouble)) {
                        var gItem = item as Common.BusinessLayer.EmployeeView.ItemDouble;
                        if (gItem != null && gItem.IdElement == idComponent) {
                            int count = hrComponent.GetValuesCount();
                            if (count > 0) {
                                hrComponent.GetValue(out hrValue, count, hrComponent.GetAttribIndexById(gItem.IdAtrybutu > 0 ? (int)gItem.IdAtrybutu : (int)gItem.IdElement));
                                if (hrValue != null) {
                                    gItem.StringValue = string.IsNullOrEmpty(hrValue.StrValue) ? null : hrValue.StrValue;
                                    gItem.DateFrom = hrValue.BeginDate;
                                }
                                else gItem.StringValue = null;
                            }
                            else gItem.StringValue = null;
                            item.HasValue = true;
                        }
                    }
                }
                // Set on every group visited, whether or not it held a matching row.
                group.HasValue = true;
            }
        }

        /// <summary>
        /// Matches on the display element Id, not the HR element id, and only inside ItemString
        /// rows; this is how custom text rows are found after editing.
        /// </summary>
        private void UpdateStringValueInGroup(int id, string result) {
            foreach (var group in Groups) {
                foreach (Item item in group.Items) {
                    if (item.GetType() == typeof(Common.BusinessLayer.EmployeeView.ItemString)) {
                        var items = (item as Common.BusinessLayer.EmployeeView.ItemString)?.Items?.Where(x => x.Id == id).ToList();
                        if (items != null && items.Count() > 0) {
                            foreach (var gItem in items) {
                                gItem.StringValue = result;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// idComponent 0 refreshes every field; any other id refreshes only its own field. Example:
        /// 8327 updates both employment dates, read from attributes 8325 and 8326. Ids 14515 and
        /// 8316 are handled by the image and name code instead.
        /// </summary>
        private void LoadBasicData(IHRMgrUnsafe hRMgr, long idComponent = 0) {
            if (idComponent == 0 || idComponent == 14514) this.PersonalDataDisplay.NrEwidencyjny = GetValueFromId(14514, hRMgr);
            if (idComponent == 0 || idComponent == 8319) this.PersonalDataDisplay.DataUrodzenia = GetValueFromId(8319, hRMgr, 8318);
            if (idComponent == 0 || idComponent == 8322) this.PersonalDataDisplay.PESEL = GetValueFromId(8322, hRMgr);
            if (idComponent == 0 || idComponent == 14511) this.PersonalDataDisplay.Tel1 = GetValueFromId(14511, hRMgr);
            if (idComponent == 0 || idComponent == 14512) this.PersonalDataDisplay.Tel2 = GetValueFromId(14512, hRMgr);
            if (idComponent == 0 || idComponent == 14513) this.PersonalDataDisplay.EMail = GetValueFromId(14513, hRMgr);
            if (idComponent == 0 || idComponent == 8327) this.PersonalDataDisplay.DataZatrudnieniaOd = GetValueFromId(8327, hRMgr, 8325);
            if (idComponent == 0 || idComponent == 8327) this.PersonalDataDisplay.DataZatrudnieniaDo = GetValueFromId(8327, hRMgr, 8326);
        }

        /// <summary>
        /// With idAtrybut 0 the value at attribute index 0 is read; otherwise the index is resolved
        /// from the attribute id. The result is null when there are no values, no value object, or
        /// an empty string.
        /// </summary>
        private string GetValueFromId(int idElement, IHRMgrUnsafe hRMgr, int idAtrybut = 0) {
            IHRComponentUnsafe hrComponent = null;
            IHRValue hrValue = null;

            hRMgr.GetComponent(out hrComponent, idElement);

            int count = hrComponent.GetValuesCount();
            if (count > 0) {
                hrComponent.GetValue(out hrValue, count, idAtrybut > 0 ? hrComponent.GetAttribIndexById(idAtrybut) : 0);
                if (hrValue != null) {
                    if (!string.IsNullOrEmpty(hrValue.StrValue)) {
                        return hrValue.StrValue;
                    }
                    return null;
                }
            }

            return null;
        }

        /// <summary>
        /// Builds the tooltip text. Example: component "A" with attribute "B" gives "A | B";
        /// without an attribute it is just "A".
        /// </summary>
        private string GetNameOfElement(IHRComponentUnsafe hrComponent, long idAtrybut) {
            string nameComponent = hrComponent.GetName();

            if (idAtrybut > 0)
                nameComponent += " | " + hrComponent.GetAttrName(hrComponent.GetAttribIndexById((int)idAtrybut));

            return nameComponent;
        }

        /// <summary>
        /// Załadowanie danych o wyświetlanej grupie
        /// </summary>
        /// <param name="customElementDisplays"></param>
        /// <param name="newGroup"></param>
        /// <param name="hRMgr"></param>
        private void LoadGroupData(List<ICustomElementDisplay> customElementDisplays, List<Common.BusinessLayer.EmployeeView.DisplayGroup> newGroup, IHRMgrUnsafe hRMgr) {
            // Elements whose IdElementDictionary has no dictionary entry are skipped. Groups are
            // keyed by the entry's Value, so entries with the same Value share one group, and
            // groups keep the order of their first appearance.
            foreach (var item in customElementDisplays) {
                var dictionaryElement = TypesOfApplication?.FirstOrDefault(x => x.ValueId == item.IdElementDictionary);
                if (dictionaryElement != null) {
                    if (newGroup.FirstOrDefault(x => x.GroupName == dictionaryElement.Value) == null) {
                        newGroup.Add(new Common.BusinessLayer.EmployeeView.DisplayGroup() {
                            GroupName = dictionaryElement.Value,
                            ShowGroupName = dictionaryElement.Attribute != null && dictionaryElement.Attribute.Equals(bool.TrueString, StringComparison.InvariantCultureIgnoreCase),
                            GuidId = dictionaryElement.GuidId,
                            Items = new ExtendedObservableCollection<Item>()
                        });
                    }

                    var group = newGroup.FirstOrDefault(x => x.GroupName == dictionaryElement.Value);
                    if (group != null && group.Items != null) {
                        Common.BusinessLayer.EmployeeView.Item newItem = null;
                        // GetStringValueFromComponent always returns an item, falling back to an
                        // ItemString that may hold no rows, so every element with a dictionary
                        // entry adds one row.
                        GetStringValueFromComponent(hRMgr, item.Elements, item.HeaderName, out newItem);
                        if (newItem != null) {
                            group.Items.Add(newItem);
                        }
                    }
                }
            }

            if (newGroup != null && newGroup.Count() > 0) {
                foreach (var group in newGroup) {
                    Groups.Add(group);
                }
            }
        }

        #region Set Icone of gender

        /// <summary>
        /// Frees the GDI bitmap handle created in SetDefaultIcon.
        /// </summary>
        [DllImport("gdi32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool DeleteObject(IntPtr hObject);

        /// <summary>
        /// Ustawienie domyślnej ikony na podstawie składnika płci
        /// </summary>
        private void SetDefaultIcon(IHRMgrUnsafe hRMgr) {
            // Under a demo licence a bundled bitmap keyed "ID_" plus the id is used first.
            // Example: employee 42 looks up "ID_42". Only an exact System.Drawing.Bitmap value is
            // accepted, and errors are traced and then fall back to the gender icon.
            bool isEmoloyeeInDemo = false;
            string stemp = "Id_" + this.emplData?.id;
            if (FOnlineLicencing.IsDemoLicenceSafe()) {
                if (emplData?.id > 0 && demoPictures.ContainsKey(stemp.ToUpper())) {
                    this.PersonalDataDisplay.Gender = "0";
                    object data = demoPictures[stemp.ToUpper()];
                    try {
                        if (data.GetType() == typeof(System.Drawing.Bitmap)) {
                            var bitmap = data as System.Drawing.Bitmap;
                            if (bitmap != null) {
                                // GetHbitmap creates a GDI handle that WPF copies into a
                                // BitmapSource; the handle is freed after the copy.
                                var hBitmap = bitmap.GetHbitmap();
                                try {
                                    this.PersonalDataDisplay.CustomImage =
                                      System.Windows.Interop.Imaging.CreateBitmapSourceFromHBitmap(
                                        hBitmap,
                                        IntPtr.Zero,
                                        System.Windows.Int32Rect.Empty,
                                        System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions());
                                }
                                finally {
                                    DeleteObject(hBitmap);
                                }

                                isEmoloyeeInDemo = true;
                            }
                        }
                    }
                    catch (Exception e) {
                        Lorvomex.Common.Defs.Tracing.FTrace.TraceEvent(Lorvomex.Common.Defs.Tracing.SCTTraceEventType.Error, "SetDefaultIcon", e.StackTrace);
                        Lorvomex.Common.Defs.Tracing.FTrace.TraceEvent(Lorvomex.Common.Defs.Tracing.SCTTraceEventType.Error, "SetDefaultIcon", e.Message);
                    }
                }
            }
            if (!isEmoloyeeInDemo) {
                IHRComponentUnsafe hrComponentGender = null;
                IHRValue hrValueGender = null;

                hRMgr.GetComponent(out hrComponentGender, 8316);

                // Gender codes: "3" by default, "1" or "2" when attribute 8331 of component 8316
                // holds 1 or 2; any other value keeps "3".
                this.PersonalDataDisplay.Gender = "3";
                int count = hrComponentGender.GetValuesCount();
                if (count > 0) {
                    hrComponentGender.GetValue(out hrValueGender, count, hrComponentGender.GetAttribIndexById(8331));
                    if (hrValueGender != null) {
                        if (hrValueGender.Value == 2) {
                            this.PersonalDataDisplay.Gender = "2";
                            return;
                        }
                        else if (hrValueGender.Value == 1)
                            this.PersonalDataDisplay.Gender = "1";
                    }
                }
            }
        }


        #endregion

        /// <summary>
        /// Ustawienie danych w grupie
        /// </summary>
        /// <param name="hRMgr"></param>
        /// <param name="elements"></param>
        /// <param name="header"></param>
        private void GetStringValueFromComponent(IHRMgrUnsafe hRMgr, List<Common.Interfaces.CustomDisplayElement.IElementDescription> elements, string header, out Common.BusinessLayer.EmployeeView.Item item) {
            // Builds one panel row from a display element's list. A one-element list whose value
            // type is Liczba becomes an ItemDouble. Otherwise each element becomes a row in an
            // ItemString. HR elements without zestaw access are dropped entirely, and custom text
            // entries are kept.
            item = null;
            List<Common.BusinessLayer.EmployeeView.ItemSpecification> itemSpecifications = new List<Common.BusinessLayer.EmployeeView.ItemSpecification>();

            IHRComponentUnsafe hrComponent = null;
            IHRValue hrValue = null;

            if (elements != null && elements.Count() > 0) {
                foreach (var element in elements) {
                    if (element.IsElement && element.IdElement > 0 && elementMgr.hasZestawAccess(element.IdElement)) {
                        hRMgr.GetComponent(out hrComponent, element.IdElement);
                        string stemp = GetNameOfElement(hrComponent, element.IdAtrybutu);

                        int count = hrComponent.GetValuesCount();
                        if (count > 0) {
                            hrComponent.GetValue(out hrValue, count, hrComponent.GetAttribIndexById(element.IdAtrybutu > 0 ? (int)element.IdAtrybutu : (int)element.IdElement));
                            if (hrValue != null) {
                                // The single-element ItemDouble keeps the raw StrValue, unlike
                                // nested specs, which turn empty strings into null.
                                if (elements != null && elements.Count() == 1 && hrValue.ValueType == HrValueType.Liczba) {
                                    item = new Common.BusinessLayer.EmployeeView.ItemDouble() { Id = element.Id, IdElement = element.IdElement, IdAtrybutu = element.IdAtrybutu, ItemName = header, StringValue = hrValue.StrValue, DateFrom = hrValue.BeginDate, ToolTip = stemp };
                                }
                                else {
                                    itemSpecifications.Add(new Common.BusinessLayer.EmployeeView.ItemSpecification() { Id = element.Id, IdElement = element.IdElement, IdAtrybutu = element.IdAtrybutu, StringValue = string.IsNullOrEmpty(hrValue.StrValue) ? null : hrValue.StrValue, DateFrom = hrValue.BeginDate, ToolTip = stemp });
                                }
                            }
                            else
                                itemSpecifications.Add(new Common.BusinessLayer.EmployeeView.ItemSpecification() { Id = element.Id, IdElement = element.IdElement, IdAtrybutu = element.IdAtrybutu, StringValue = null, DateFrom = null, ToolTip = stemp });
                        }
                        else
                            itemSpecifications.Add(new Common.BusinessLayer.EmployeeView.ItemSpecification() { Id = element.Id, IdElement = element.IdElement, IdAtrybutu = element.IdAtrybutu, StringValue = null, DateFrom = null, ToolTip = stemp });
                    }
                    else if (!element.IsElement) {
                        // Custom text rows carry only their Id and text; UpdateStringValueInGroup
                        // finds them by that Id.
                        itemSpecifications.Add(new Common.BusinessLayer.EmployeeView.ItemSpecification() { Id = element.Id, StringValue = element.CustomText });
                    }
                }
            }

            if (item == null) {
                item = new Common.BusinessLayer.EmployeeView.ItemString() { ItemName = header,
                Items = new ExtendedObservableCollection<Common.BusinessLayer.EmployeeView.ItemSpecification>() };
                (item as Common.BusinessLayer.EmployeeView.ItemString).Items.AddRange(itemSpecifications);
            }
        }

        /// <summary>
        /// Olejenie wszystkich elementów wyświetlanych w Footerze pracownika - składników HR z bazy danych. 
        /// </summary>
        /// <param name="customElementDisplays"></param>
        /// <param name="hRMgr"></param>
        private void AddCustomColumnToHrMgr(IHRMgrUnsafe hRMgr, List<ICustomElementDisplay> customElementDisplays) {
            if (customElementDisplays != null && customElementDisplays.Count() > 0) {
                foreach (var element in customElementDisplays) {
                    if (element.Elements != null && element.Elements.Count() > 0) {
                        foreach (var el in element.Elements) {
                            if (el.IsElement && el.IdElement > 0 && elementMgr.hasZestawAccess(el.IdElement)) {
                                IdsComponentsForGroups.Add(el.IdElement);
                                hRMgr.AddHRComponent(el.IdElement);
                            }
                        }
                    }
                }
            }

            #region spod headera

            // These are the ids read by LoadBasicData, SetPhotography and SetDefaultIcon; removing
            // one here would leave the matching GetComponent call without loaded values.
            hRMgr.AddHRComponent(14515);
            IdsComponentsMain.Add(14515);

            hRMgr.AddHRComponent(8316);
            IdsComponentsMain.Add(8316);

            hRMgr.AddHRComponent(14514);
            IdsComponentsMain.Add(14514);

            hRMgr.AddHRComponent(8319);
            IdsComponentsMain.Add(8319);

            hRMgr.AddHRComponent(8322);
            IdsComponentsMain.Add(8322);

            hRMgr.AddHRComponent(14511);
            IdsComponentsMain.Add(14511);

            hRMgr.AddHRComponent(14512);
            IdsComponentsMain.Add(14512);

            hRMgr.AddHRComponent(14513);
            IdsComponentsMain.Add(14513);

            hRMgr.AddHRComponent(8327);
            IdsComponentsMain.Add(8327);
            #endregion
        }

        /// <summary>
        /// Only a plain F5, without Ctrl or Alt, reloads, and only when an employee is shown; other
        /// keys are ignored.
        /// </summary>
        public void ManageKeyDown(System.Windows.Forms.Keys key, Boolean isCtrlDown, Boolean isAltDown) {
            switch (key) {
                case System.Windows.Forms.Keys.F5:
                    if (!isCtrlDown && !isAltDown)
                        if (emplData != null)
                            RefreshData();
                    break;
            }
        }

        public void RefreshData() {
            // Passes fromCpp as false, so the reload happens even for the employee already shown.
            this.UpdateEmployee(emplData);
        }
    }

}
