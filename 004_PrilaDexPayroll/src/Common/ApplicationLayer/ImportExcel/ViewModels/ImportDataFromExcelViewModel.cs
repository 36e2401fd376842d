/*
 * Runs a window that imports numeric HR values for employees from a spreadsheet file, using a
 * selected profile that maps file columns to HR elements, identifier fields and optional
 * templates. Each change to the file, profile, dates or options goes through a change handler that
 * reruns CheckFile. CheckFile sets Error, Message and the date column indexes, and PossibleImport
 * is derived from those. Import reads the rows and checks rights once per mapped column. Then, for
 * each row, it resolves the dates, builds search criteria from the identifier columns, requires
 * exactly one matching employee, and writes values through HRMgr while collecting error text per
 * row in Errors. When a value already exists the user is asked what to do, and cancelling that
 * prompt aborts the remaining rows; at the end a summary is shown whose callback saves the failed
 * rows as a report file.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.Mvvm.POCO;
using System.Windows.Controls;
using PrilaDex.Common.Styles.Generic.Services;
using PrilaDex.Payroll.Common.Interfaces.ImportExcel;
using PrilaDex.Payroll.Common.Interfaces.ImportExcel.Enums;
using PrilaDex.Payroll.Common.ApplicationLayer.Properties;
using Lorvomex.Common.Users;
using Lorvomex.Common.Defs;
using System.Windows;
using DevExpress.Xpf.Core.Native;
using System.Globalization;
using PrilaDex.Common.Styles.Generic.Validations;
using PrilaDex.Payroll.Common.BusinessLayer.ImportExcel.Entities;
using PrilaDex.Payroll.Interfaces.Business;
using PrilaDex.Payroll.ApplicationLayer;
using PrilaDex.Payroll.Interfaces.Business.Enums;

namespace PrilaDex.Payroll.Common.ApplicationLayer.ImportExcel.ViewModels
{
    /// <summary>
    /// DevExpress generates a subclass of this POCO view model whose virtual properties raise
    /// change notifications and call the matching On...Changed methods; those handlers run only on
    /// instances created through that generated type.
    /// </summary>
    [POCOViewModel(ImplementIDataErrorInfo=true)]
    public class ImportDataFromExcelViewModel
    {
        /// <summary>
        /// Set once in the constructor from PermissionMgr.hasLaw, using the permission code passed
        /// there as it stands.
        /// </summary>
        public bool HasLawClose
        {
            get;
            set;
        }

        /// <summary>
        /// When true, CanAddValue skips the accounted-period check from PeriodMgr; the constructor
        /// starts it as false.
        /// </summary>
        public bool ImportInClose
        {
            get;
            set;
        }

        #region .cnst && .dst

        /// <summary>
        /// Leaves the services, Profiles and ColumnsNamesFromFile unset; only the other constructor
        /// prepares the state that the remaining members read.
        /// </summary>
        public ImportDataFromExcelViewModel()
        {
        }

        /// <summary>
        /// Inicjalizuje wszystkie propertiesty i moduły
        /// </summary>
        public ImportDataFromExcelViewModel(IImportExcelService ImportExcelService, IImportExcelRepository ImporExcelRepository,
            IImportExcelExcel ImportExcel, IEmployeeMgr EmployeeMgr, IElementMgr ElementMgr, ITemplateMgr TemplateMgr, IHRMgr HRMgr, IPermissionMgr PermissionMgr,
            IPeriodMgr PeriodMgr, EventHandler CloseWindow, EventHandler HideWindow)
        {
            // Import raises HideRequest before showing the summary and CloseRequest after it, so
            // both handlers are stored here.
            CloseRequest = CloseWindow;
            HideRequest = HideWindow;
            this.ImportExcelService = ImportExcelService;
            this.ImporExcelRepository = ImporExcelRepository;
            this.ImportExcel = ImportExcel;
            this.EmployeeMgr = EmployeeMgr;
            this.ElementMgr = ElementMgr;
            this.TemplateMgr = TemplateMgr;
            this.HRMgr = HRMgr;
            this.PermissionMgr = PermissionMgr;
            this.PeriodMgr = PeriodMgr;
            // The permission code is passed to hasLaw exactly as written.
            this.HasLawClose = PermissionMgr.hasLaw(16777216L);
            this.ImportInClose = false;

            // Starts as an empty list so that CheckFile's column-count test reports a message
            // rather than failing on a null list.
            ColumnsNamesFromFile = new List<string>();
            // The services are assigned above before these setters run, because in the generated
            // view model the date handlers call CheckFile, which reads PermissionMgr and
            // ColumnsNamesFromFile.
            DateTime now = DateTime.Now;
            // The default range is the current calendar month; for example, in a 30-day month
            // DateFrom is day 1 and DateTo is day 30.
            DateFrom = new DateTime(now.Year, now.Month, 1);
            DateTo = new DateTime(now.Year, now.Month, DateTime.DaysInMonth(now.Year, now.Month));
            List<IProfile> profiles = ImporExcelRepository.LoadProfiles();
            Profiles = new ObservableCollection<IProfile>(profiles);
            // A single stored profile is selected automatically, and the Profile setter then
            // copies that profile's ImportDateFromFile and runs CheckFile.
            if (Profiles.Count() == 1) { Profile = Profiles[0]; }
        }

        #endregion .cnst && .dst

        #region Pola

        protected IImportExcelService ImportExcelService;

        protected IImportExcelRepository ImporExcelRepository;

        protected IImportExcelExcel ImportExcel;

        protected IEmployeeMgr EmployeeMgr;

        protected IElementMgr ElementMgr;

        protected ITemplateMgr TemplateMgr;

        protected IHRMgr HRMgr;

        protected IPermissionMgr PermissionMgr;

        protected IPeriodMgr PeriodMgr;

        /// <summary>
        /// Position of the date-to column in ColumnsNamesFromFile, or -1 when no date-to column is
        /// used; CheckFile sets it and GetDates reads it.
        /// </summary>
        private int idxDataTo;

        /// <summary>
        /// Position of the date-from column in ColumnsNamesFromFile, or -1 when unused; it follows
        /// the same rules as idxDataTo.
        /// </summary>
        private int idxDataFrom;

        /// <summary>
        /// Full path chosen in ChangeFile and passed to every read of the file; FileName holds only
        /// its file-name part.
        /// </summary>
        private string FileNamePath;

        /// <summary>
        /// Cells read by Import, one list per data row, indexed by the same positions as
        /// ColumnsNamesFromFile; a row can be shorter than the header list, which is why every cell
        /// access checks the bound first.
        /// </summary>
        private List<List<IMyCell>> Rows;

        /// <summary>
        /// Error text collected per row, running parallel to Rows; a non-blank entry marks the row
        /// as failed, counts it in the summary and puts it into the report.
        /// </summary>
        private string[] Errors;

        /// <summary>
        /// Per column position, the reason why that column's element or template cannot be written;
        /// CheckElementsAndTemplates fills it and ImportData appends it to the row's errors instead
        /// of writing the value.
        /// </summary>
        private string[] RightsToElementsAndTemplates;

        /// <summary>
        /// The remembered answer for conflicts where values exist but none has exactly the same
        /// range; it is reused without a prompt while UseForAll is true.
        /// </summary>
        private ResolveConflictEnum ResolveConflict;

        private bool UseForAll;

        /// <summary>
        /// The remembered answer for conflicts with a manual value covering exactly the same range;
        /// it is kept apart from ResolveConflict so that the two kinds of prompt each have their
        /// own "for all" choice.
        /// </summary>
        private ResolveConflictEnum ResolveConflictDirect;

        private bool UseForAllDirect;

        /// <summary>
        /// Display name (first name and surname) of the employee being processed, used only in the
        /// text of conflict prompts.
        /// </summary>
        private string Emploee;

        /// <summary>
        /// Filled by GetDataFromFile through ref and passed unchanged to SaveReport when the report
        /// is written.
        /// </summary>
        private object Stylesheet;

        /// <summary>
        /// Set when the user cancels a conflict prompt; ImportData stops at once and Import marks
        /// the current and every later row as aborted.
        /// </summary>
        private bool Abort;

        /// <summary>
        /// Zdarzenie służące do zamknięcia okna
        /// </summary>
        public event EventHandler CloseRequest;

        /// <summary>
        /// Zdarzenie służące do ukrycia okna
        /// </summary>
        public event EventHandler HideRequest;

        #endregion

        #region .pst

        /// <summary>
        /// zwraca w pełni wypcozątkowaną kolekcję profili (wraz z podprofilami - strukturami służącymi do indentyfikacji)
        /// </summary>
        public virtual ObservableCollection<IProfile> Profiles { get; set; }

        /// <summary>
        /// It has no change handler, so it takes effect only when Import reads the rows.
        /// </summary>
        public virtual bool CanImportHiddenRows { get; set; }

        /// <summary>
        /// Header names read from the file; a name's position here is the cell position used in
        /// Rows and in RightsToElementsAndTemplates.
        /// </summary>
        public virtual List<string> ColumnsNamesFromFile { get; set; }

        /// <summary>
        /// True while Import is processing the rows.
        /// </summary>
        public virtual bool WaitShow { get; set; }

        /// <summary>
        /// zwraca w profil
        /// </summary>
        public virtual IProfile Profile { get; set; }

        /// <summary>
        /// The null old profile counts as Id -1, so the first selection always copies the profile's
        /// ImportDateFromFile. Reselecting a profile with the same Id, as RefreshProfile does after
        /// reloading it, keeps the user's current setting.
        /// </summary>
        protected void OnProfileChanged(IProfile oldProfile)
        {
            if ((oldProfile == null ? -1 : oldProfile.Id) != Profile.Id)
            {
                ImportDateFromFile = Profile.ImportDateFromFile;
            }
            this.RaisePropertyChanged(x => x.IsProfile);
            CheckFile();
            this.RaisePropertyChanged(x => x.PossibleImport);
        }

        /// <summary>
        /// zwraca w nazwę pliku
        /// </summary>
        public virtual string FileName { get; set; }

        /// <summary>
        /// ButtonContent is computed from FileName, so its binding has to be told explicitly.
        /// </summary>
        protected void OnFileNameChanged()
        {
            this.RaisePropertyChanged(x => x.ButtonContent);
        }

        /// <summary>
        /// Właściwość decydująca o imporcie/eksporcie kolumn 'ukrytych' lub 'poza odwołaniami'
        /// </summary>
        public virtual bool CanImportHiddenColumns { get; set; }

        /// <summary>
        /// Hidden columns change both the header list and the column positions, so the names are
        /// read again and the profile is reloaded, which reruns OnProfileChanged and CheckFile
        /// against the new list.
        /// </summary>
        protected void OnCanImportHiddenColumnsChanged(bool oldCanImportHiddenColumns)
        {
            if (CanImportHiddenColumns != oldCanImportHiddenColumns && !String.IsNullOrWhiteSpace(FileNamePath))
            {
                ColumnsNamesFromFile.Clear();
                GetColumnsNamesFromFile();
                // tu weryfikuje plik
                RefreshProfile();
            }
        }

        /// <summary>
        /// Właściwość decydująca o datach (czy są z pliku czy z pól w okienku)
        /// </summary>
        public virtual bool ImportDateFromFile { get; set; }

        /// <summary>
        /// The date source decides whether CheckFile looks for date columns in the file or
        /// validates the window dates, so the check is repeated.
        /// </summary>
        protected void OnImportDateFromFileChanged(bool oldImportDateFromFile)
        {
            if (ImportDateFromFile != oldImportDateFromFile)
            {
                CheckFile();
                this.RaisePropertyChanged(x => x.PossibleImport);
            }
        }

        /// <summary>
        /// Właściwość przechowuje datę na podstawie której będzie dokonywany import danych
        /// </summary>
        public virtual DateTime? DateFrom { get; set; }

        /// <summary>
        /// DateToError compares both dates, so a new DateFrom can create or clear the error that is
        /// shown on DateTo.
        /// </summary>
        protected void OnDateFromChanged(DateTime? oldDateFrom)
        {
            if (DateFrom != oldDateFrom)
            {
                CheckFile();
                this.RaisePropertyChanged(x => x.PossibleImport);
                this.DateToError = GetDateToError();
            }
        }

        /// <summary>
        /// Właściwość przechowuje datę na podstawie której będzie dokonywany import danych
        /// </summary>
        [ValidationByProperty]
        public virtual DateTime? DateTo { get; set; }

        /// <summary>
        /// Holds a message while DateFrom is later than DateTo and null otherwise; the DateTo
        /// property carries the ValidationByProperty attribute.
        /// </summary>
        public virtual string DateToError
        {
            get;
            set;
        }

        /// <summary>
        /// Raising a change for DateTo makes views bound to it read its validation state again
        /// after the error text changes.
        /// </summary>
        protected void OnDateToErrorChanged()
        {
            this.RaisePropertyChanged(x => x.DateTo);
        }

        /// <summary>
        /// The error is recomputed before the equality test, so it is refreshed even when the date
        /// itself did not change.
        /// </summary>
        protected void OnDateToChanged(DateTime? oldDateTo)
        {
            this.DateToError = GetDateToError();
            if(DateTo!=oldDateTo)
            {
                CheckFile();
                this.RaisePropertyChanged(x => x.PossibleImport);
            }
        }

        /// <summary>
        /// Returns a message only when both dates are set and the start is later; for example, a
        /// start on the 10th and an end on the 5th give the message, while an empty date on either
        /// side gives null.
        /// </summary>
        private string GetDateToError()
        {
            if (DateFrom.HasValue && DateTo.HasValue && DateFrom.Value > DateTo.Value)
            {
                if (DateTo.HasValue)
                {
                  return "Data od nie może być większa od daty do";
                } 
            }
            return null;
        }

        /// <summary>
        /// Number of leading rows skipped before the header; the header read passes it unchanged,
        /// while Import passes SkipRows + 1, one row more.
        /// </summary>
        public virtual int SkipRows { get; set; }

        /// <summary>
        /// A different skip count moves the header row, so the column names are read again and the
        /// profile is reloaded and checked.
        /// </summary>
        protected void OnSkipRowsChanged(int oldSkipRows)
        {
            if (SkipRows != oldSkipRows)
            {
                ColumnsNamesFromFile.Clear();
                GetColumnsNamesFromFile();
                //tu weryfikuje plik
                RefreshProfile();
            }
        }

        public virtual string Message { get; set; }

        /// <summary>
        /// ShowMessage is derived from Message, so its binding is notified here.
        /// </summary>
        protected void OnMessageChanged(string oldMessage)
        {
            if (Message != oldMessage)
            {
                this.RaisePropertyChanged(x => x.ShowMessage);
            }
        }

        public virtual bool Error { get; set; }

        /// <summary>
        /// PossibleImport depends on Error, so the import button state follows every change
        /// CheckFile makes.
        /// </summary>
        protected void OnErrorChanged(bool oldError)
        {
            if (Error != oldError)
            {
                this.RaisePropertyChanged(x => x.PossibleImport);
            }
        }

        /// <summary>
        /// CheckFile sets it to true on failures that point at permissions, the profile's columns,
        /// the identifiers or the date columns.
        /// </summary>
        public virtual bool Detail
        {
            get; 
            set;
        }

        /// <summary>
        /// zwraca true jeżeli wybrano profil, false w przeciwnym przypadku
        /// </summary>
        public bool IsProfile
        {
            get { return Profile != null; }
        }

        /// <summary>
        /// zwraca true jeżeli import jest możliwy
        /// </summary>
        public bool PossibleImport
        {
            // Import is allowed only when a profile is selected and the last CheckFile found no
            // error.
            get { return IsProfile && !Error; }
        }

        /// <summary>
        /// Zwraca true jeżeli należy pokazać komunikat
        /// </summary>
        public bool ShowMessage
        {
            get { return !String.IsNullOrWhiteSpace(Message); }
        }

        /// <summary>
        /// zwraca zawartość przycisku odpowiedzialnego za wybór pliku
        /// </summary>
        public string ButtonContent
        {
            get { return String.IsNullOrWhiteSpace(FileName) ? "Wybierz plik" : "Zmień plik"; }
        }

        #endregion .pst

        #region obsługa dodawania i edycji profili

        /// <summary>
        /// Scans Profiles for the entry whose Id matches the currently selected Profile's Id and
        /// returns its position; it returns -1 when there is no match.
        /// </summary>
        private int GetProfileIdx(int ProfileId)
        {
            int idx = -1;

            for (int i = 0; i < Profiles.Count; i++)
            {
                if (Profiles[i].Id == Profile.Id)
                {
                    idx = i;
                    break;
                }
            }

            return idx;
        }

        /// <summary>
        /// Odświeża odpowiedni wiersz kolekcji Profiles
        /// </summary>
        private void RefreshProfile()
        {
            if (Profile != null)
            {
                int idx = GetProfileIdx(Profile.Id);
                if (idx > -1)
                {
                    // Replacing the item in place keeps its position in the list, and assigning
                    // the reloaded object to Profile runs OnProfileChanged; because the Id is the
                    // same, the user's date-source setting is kept.
                    Profiles[idx] = ImporExcelRepository.ReloadProfile(Profile.Id);  
                    Profile = Profiles[idx];
                }
            }
        }

        /// <summary>
        /// Edytuje wskazany profil i odświeża odpowiedni wiersz kolekcji Profiles
        /// </summary>
        public void EditProfile()
        {
            // Arrangements that CheckFile added for unmatched file columns have a ColumnName but
            // an empty ColumnNameFromFile, so the editor receives them already pre-matched to that
            // file column.
            foreach (Arrangement arr in ((Profile)Profile).Arrangements)
            {
                if (!String.IsNullOrEmpty(arr.ColumnName) && String.IsNullOrEmpty(arr.ColumnNameFromFile))
                {
                    arr.ColumnNameFromFile = arr.ColumnName;
                }
            }

            int idx = GetProfileIdx(Profile.Id);
            if (idx > -1)
            {  
                // The profile is reloaded from the repository after every call to the editor, so
                // the list shows the stored state rather than the edited object.
                ImportExcelService.EditCreateProfile(Profile, "Edycja szablonu importu plików");
                Profiles[idx] = ImporExcelRepository.ReloadProfile(Profile.Id);
                Profile = Profiles[idx];
            }
        }

        /// <summary>
        /// Tworzy i dodaje do bazy danych nowy profil oraz odpowiednio odświeża kolekcje Profiles
        /// </summary>
        public void CreateNewProfile()
        {
            // This local variable hides the Profile property, and only the assignment through
            // this.Profile selects it; one empty Arrangement is added so the editor opens with one
            // row.
            IProfile Profile = new Profile();
            ((Profile)Profile).Arrangements.Add(new Arrangement());
            ImportExcelService.EditCreateProfile(Profile, "Dodawanie nowego szablonu");
            // The profile is reloaded, added to the list and selected only when the editor call
            // left it with a positive Id.
            if (Profile.Id > 0)
            {
                Profile = ImporExcelRepository.ReloadProfile(Profile.Id);
                Profiles.Add(Profile);
                this.Profile = Profile;
                ImportExcelService.SaveLog(Profile.Id, OperationLogEnum.Addition, "Dodano profil: '" + Profile.Name + "'");
            }
        }
        #endregion

        #region Zaimportowanie danych z pliku
        /// <summary>
        /// Returns true when the row must be skipped. The caller passes MinValue and MaxValue, and
        /// these stay in place when no date column is configured or the cell is blank, which leaves
        /// the range open on that side. File dates must be cells of numeric type, parsed with the
        /// invariant culture. Math.Floor drops the time of day, so 45000.75 becomes the midnight of
        /// serial day 45000.
        /// </summary>
        private bool GetDates(int idxRow, ref DateTime DateFrom, ref DateTime DateTo)
        {
            if (ImportDateFromFile)
            {
                if (idxDataFrom > -1)
                {
                    if (idxDataFrom < Rows[idxRow].Count())
                    {
                        if (Rows[idxRow][idxDataFrom].DataType == Common.Interfaces.ImportExcel.Enums.DataTypeEnum.Number)
                        {
                            if (!String.IsNullOrWhiteSpace(Rows[idxRow][idxDataFrom].Value))
                            {
                                double d;
                                if (Double.TryParse(Rows[idxRow][idxDataFrom].Value, NumberStyles.Any, CultureInfo.InvariantCulture, out d))
                                {
                                    DateFrom = DateTime.FromOADate(Math.Floor(d));
                                }
                                else
                                {
                                    Errors[idxRow] += "data od - wartość w komórce nie jest liczbą; ";
                                }
                            }
                        }
                        else
                        {
                            Errors[idxRow] += "data od - komórka nie jest typu liczba; ";
                        }
                    }
                    else
                    {
                        Errors[idxRow] += "data od - brak wartości komórki; ";
                    }
                }

                if (idxDataTo > -1)
                {
                    if (idxDataTo < Rows[idxRow].Count())
                    {
                        if (Rows[idxRow][idxDataTo].DataType == Common.Interfaces.ImportExcel.Enums.DataTypeEnum.Number)
                        {
                            if (!String.IsNullOrWhiteSpace(Rows[idxRow][idxDataTo].Value))
                            {
                                double d;
                                if (Double.TryParse(Rows[idxRow][idxDataTo].Value, NumberStyles.Any, CultureInfo.InvariantCulture, out d))
                                {
                                    DateTo = DateTime.FromOADate(Math.Floor(d));
                                }
                                else
                                {
                                    Errors[idxRow] += "data do - wartość w komórce nie jest liczbą; ";
                                }
                            }
                        }
                        else
                        {
                            Errors[idxRow] += "data do - komórka nie jest typu liczba; ";
                        }
                    }
                    else
                    {
                        Errors[idxRow] += "data do - brak wartości komórki; ";
                    }
                }

            }
            else
            {
                // Window dates replace the open defaults only when set; an empty window date keeps
                // MinValue or MaxValue.
                if (this.DateFrom.HasValue)
                {
                    DateFrom = this.DateFrom.Value;
                }
                if (this.DateTo.HasValue)
                {
                    DateTo = this.DateTo.Value;
                }
            }

            // The range is compared only when no cell errors were recorded. For example, a file
            // start with no date-to column keeps DateTo at MaxValue and passes, while a start
            // later than the end adds an error and skips the row.
            if (String.IsNullOrWhiteSpace(Errors[idxRow]))
            {
                if (DateFrom > DateTo)
                {
                    Errors[idxRow] += "Data od nie może być większa od daty do";
                    return true;
                }
                else
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Builds the employee search criteria from every identifier arrangement and returns true
        /// if any identifier cell is missing or blank. Fixed element ids decide which criteria
        /// field receives the value: one parent id fills id, one parent id with three child ids
        /// fills Name1, Name2 and Surname, one parent id fills Pesel, and one parent/child pair
        /// fills DateofBirth. Any other arrangement becomes a CustomId entry.
        /// </summary>
        private bool GetIdentifiers(int idxRow, IEmplDataImport criteria)
        {
            bool Error = false;
            criteria.CustomId = new List<ICustomId>();
            foreach (Arrangement arr in ((Profile)Profile).Arrangements.Where(a => a.CanIdentyfity))
            {
                // Cells are found by header name, so a duplicated header name always resolves to
                // its first position.
                int idx = ColumnsNamesFromFile.IndexOf(arr.ColumnNameFromFile);
                if (idx == -1 || idx >= Rows[idxRow].Count() || String.IsNullOrWhiteSpace(Rows[idxRow][idx].Value))
                {
                    Error = true;
                    Errors[idxRow] += arr.ColumnNameFromFile + " - brak wartości identyfikatora; ";
                }
                else
                {
                    int Id;
                    // A value under the id element that does not parse as an integer falls through
                    // the later tests and ends up as a CustomId with that parent id.
                    if (arr.HRElementParentId == 16119 && Int32.TryParse(Rows[idxRow][idx].Value, NumberStyles.Any, CultureInfo.InvariantCulture, out Id))
                    {
                        criteria.id = Id;
                    }
                    else if (arr.HRElementParentId == 8316 && arr.HRElementChildId == 8313)
                    {
                        criteria.Name1 = Rows[idxRow][idx].Value;
                    }
                    else if (arr.HRElementParentId == 8316 && arr.HRElementChildId == 8314)
                    {
                        criteria.Name2 = Rows[idxRow][idx].Value;
                    }
                    else if (arr.HRElementParentId == 8316 && arr.HRElementChildId == 8315)
                    {
                        criteria.Surname = Rows[idxRow][idx].Value;
                    }
                    else if (arr.HRElementParentId == 8322)
                    {
                        criteria.Pesel = Rows[idxRow][idx].Value;
                    }
                    else
                    {
                        double d;
                        // A birth-date value that does not parse as a number is likewise stored as
                        // a CustomId rather than rejected.
                        if (arr.HRElementParentId == 8319 && arr.HRElementChildId == 8318 && Double.TryParse(Rows[idxRow][idx].Value, NumberStyles.Any, CultureInfo.InvariantCulture, out d))
                        {
                            criteria.DateofBirth = DateTime.FromOADate(Math.Floor(d));
                        }
                        else
                        {
                            ICustomId customId = new CustomID();
                            IElementProperty ep = null;
                            // The value type is looked up on the child property when there is one
                            // and on the parent element otherwise, and it decides whether the cell
                            // is stored as a date or as text.
                            if(arr.HRElementChildId > 0)
                            {
                                ep = ElementMgr.GetElementPropertyById(arr.HRElementChildId);
                            }
                            else
                            {
                                ep = ElementMgr.GetElementPropertyById(arr.HRElementParentId);
                            }
                            // Only a numeric cell on a Date-typed property becomes DateValue, with
                            // the time dropped; every other cell is passed on as its raw text in
                            // Value.
                            if (ep != null && ep.ElementValueType == ElementValueTypeEnum.Date && Rows[idxRow][idx].DataType == Common.Interfaces.ImportExcel.Enums.DataTypeEnum.Number
                                && !String.IsNullOrWhiteSpace(Rows[idxRow][idx].Value) && Double.TryParse(Rows[idxRow][idx].Value, NumberStyles.Any, CultureInfo.InvariantCulture, out d))
                            {
                                customId.DateValue = DateTime.FromOADate(Math.Floor(d));
                            }
                            else
                            {
                                customId.Value = Rows[idxRow][idx].Value;
                            }
                            customId.IdElement = arr.HRElementParentId;
                            // IdAttribute is set only for arrangements with a positive child id;
                            // IdElement is always the parent id.
                            if (arr.HRElementChildId > 0)
                            {
                                customId.IdAttribute = arr.HRElementChildId;
                            }
                            criteria.CustomId.Add(customId);
                        }
                    }
                }
            }
            return Error;
        }

        /// <summary>
        /// Both checks run and each one can add its own error text, so a single column can report
        /// both problems. AddValue passes the element id as idComp and the employee id as idEmpl.
        /// The template check applies only when a pattern is set and the employee is not already
        /// assigned to it for the range.
        /// </summary>
        private bool CanAddValue(DateTime DateFrom, DateTime DateTo, long idComp, long idEmpl, bool NewRow, int PatternId, int idxRow, string ColumnName)
        {
            bool result = true;
            // ImportInClose set to true bypasses the PeriodMgr test for accounted periods.
            if (!this.ImportInClose && PeriodMgr.IsAccountedForHrData(idEmpl, idComp, DateFrom, DateTo))
            {
                Errors[idxRow] += ColumnName + " - w podanym okresie brak możliwości dodania danej; ";
                result = false;
            }

            if (PatternId > 0 && !TemplateMgr.CheckTemplateForEmployees((int)idEmpl, PatternId, DateFrom, DateTo))
            {
                TemplEmpl template = new TemplEmpl() { BeginDate = DateFrom, EndDate = DateTo, IdEmpl = (int)idEmpl, IdTempl = PatternId };
                if (!TemplateMgr.CanAssignedTemplateToEmployess(template))
                {
                    Errors[idxRow] += ColumnName + " - w podanym okresie brak możliwości dodania wzorca; ";
                    result = false;
                }
            }

            return result;
        }

        /// <summary>
        /// Writes one cell value into the element's component for the row's range and returns true
        /// on a successful write. With no stored values it adds a new value. A manual value with
        /// exactly the same range triggers a prompt to edit it or skip. Other manual values block
        /// the write. When only non-manual values exist, a full calendar month is added directly
        /// and any other range triggers a prompt. DateFrom is passed by ref because the edit branch
        /// can move it, and ImportData uses the adjusted start when assigning the template.
        /// </summary>
        private bool AddValue(int EmployeeId, int idxRow, double Value, int ElementId, ref DateTime DateFrom, DateTime DateTo, string ColumnName, int PatternId)
        {
            int ValuesCount;
            IHRComponent Component;
            // The component works on the values that ImportData loaded for this employee and range
            // through HRMgr.LoadValues.
            HRMgr.GetComponent(out Component, ElementId);
            ValuesCount = Component.GetValuesCount();
            string ElementName = Component.GetAttrName(Component.GetAttribIndexById(ElementId));
            if (ValuesCount == 0)
            {
                if (!CanAddValue(DateFrom, DateTo, ElementId, EmployeeId, true, PatternId, idxRow, ColumnName))
                {
                    return false;
                }

                // AddValue2 returns the index of the new value, and SetValue uses that index to
                // fill it.
                ValuesCount = Component.AddValue2(0, false, false, DateFrom, DateTo);

                Component.SetValue(Value.ToString(), ValuesCount, Component.GetAttribIndexById(ElementId));

                HRMgr.SaveValues();

                // The log text uses ';' between fields: element name, column, start, end, the
                // missing-date resource in place of an old value, and the new value.
                ImportExcelService.SaveLog(EmployeeId, OperationLogEnum.Addition, ElementName + ";" + Properties.ImportExcelResources.ColumnName + " " + ColumnName + ";" + DateFrom.ToShortDateString() + ";" + DateTo.ToShortDateString() + ";" + Properties.ImportExcelResources.BrakDaty + ";" + Value);
                return true;
            }
            else
            {
                bool AttributeFromTemplate = false;
                // Value positions start at 1 and run up to ValuesCount inclusive.
                for (int i = 1; i <= ValuesCount; i++)
                {
                    if (Component.IsValue(i))
                    {
                        IHRValue hRValue;
                        Component.GetValue(out hRValue, i, Component.GetAttribIndexById(ElementId));
                        if (hRValue.ValueFromType == HrValueFromType.Manual)
                        {
                            if (DateFrom == hRValue.BeginDate && DateTo == hRValue.EndDate)
                            {
                                string msg = Properties.ImportExcelResources.ForEmployee + ": " + Emploee + " " + Properties.ImportExcelResources.WereValueExists + " '" + ElementName + "' (" + Properties.ImportExcelResources.ColumnName.ToLower() + " '" + ColumnName + "'). " + Properties.ImportExcelResources.ChooseOne;

                                // While UseForAllDirect is true, the remembered answer is reused
                                // without a prompt; otherwise the dialog's answer and its "for
                                // all" flag replace it, and Cancel sets Show to false.
                                bool Show = true;
                                ResolveConflictEnum Resolve = ResolveConflictDirect;
                                bool ForAll = UseForAllDirect;

                                if (!UseForAllDirect)
                                {
                                    Show = (Resolve = ImportExcelService.ShowResolveConflict(msg, out ForAll)) != ResolveConflictEnum.Cancel;
                                }

                                if (Show)
                                {

                                    // The answer is stored even without "for all", but it is
                                    // reused only when the flag was set.
                                    this.ResolveConflictDirect = Resolve;
                                    this.UseForAllDirect = ForAll;

                                    switch (this.ResolveConflictDirect)
                                    {
                                        case ResolveConflictEnum.Edit:
                                            if (!CanAddValue(DateFrom, DateTo, ElementId, EmployeeId, false, PatternId, idxRow, ColumnName))
                                            {
                                                return false;
                                            }

                                            // The previous value is captured before being
                                            // overwritten so that the log can record both values.
                                            string OldValue = hRValue.Value.ToString();

                                            hRValue.Value = Value;

                                            Component.SetValue(hRValue, i, Component.GetAttribIndexById(ElementId));

                                            HRMgr.SaveValues();

                                            ImportExcelService.SaveLog(EmployeeId, OperationLogEnum.Edition, ElementName + ";" + Properties.ImportExcelResources.ColumnName + " " + ColumnName + ";" + DateFrom.ToShortDateString() + ";" + DateTo.ToShortDateString() + ";" + OldValue + ";" + Value);
                                            return true;

                                        // Any answer other than Edit is handled as Skip.
                                        default:
                                        case ResolveConflictEnum.Skip:
                                            Errors[idxRow] += ColumnName + " - " + Properties.ImportExcelResources.Pominiety + "; ";
                                            return false;
                                    }
                                }
                                else
                                {
                                    // Cancelling sets Abort, but the loop still continues; the
                                    // flag set below then makes the method return false, and
                                    // ImportData stops at its Abort check.
                                    Abort = true;
                                }
                            }
                            // This is reached for every manual value, not only for conflicting
                            // ones, so any manual value whose range differs still prevents adding
                            // a new one.
                            AttributeFromTemplate = true;
                        }
                    }
                }
                if (AttributeFromTemplate)
                {
                    // A manual value for another range exists, so the column is reported and
                    // nothing is written.
                    Errors[idxRow] += ColumnName + " - " + Properties.ImportExcelResources.WereExists + "; ";
                }
                else
                {
                    // This accepts only a whole calendar month, for example day 1 to day 30 of a
                    // 30-day month. MinValue starts on day 1 and MaxValue ends on the last day of
                    // its month, so both open bounds are excluded explicitly.
                    if (DateFrom.Day == 1 && DateTo.Day == DateTime.DaysInMonth(DateTo.Year, DateTo.Month) && DateFrom != DateTime.MinValue && DateTo != DateTime.MaxValue)
                    {
                        if (!CanAddValue(DateFrom, DateTo, ElementId, EmployeeId, true, PatternId, idxRow, ColumnName))
                        {
                            return false;
                        }

                        ValuesCount = Component.AddValue2(0, false, false, DateFrom, DateTo);

                        Component.SetValue(Value.ToString(), ValuesCount, Component.GetAttribIndexById(ElementId));

                        HRMgr.SaveValues();

                        ImportExcelService.SaveLog(EmployeeId, OperationLogEnum.Addition, ElementName + ";" + Properties.ImportExcelResources.ColumnName + " " + ColumnName + ";" + DateFrom.ToShortDateString() + ";" + DateTo.ToShortDateString() + ";" + Properties.ImportExcelResources.BrakDaty + ";" + Value);
                        return true;
                    }

                    // Reached when there are only non-manual values and the range is not a bounded
                    // full month, so the user decides; this prompt keeps its own remembered answer
                    // separate from the exact-range prompt.
                    string msg = Properties.ImportExcelResources.ForEmployee + ": " + Emploee +
                        " " + Properties.ImportExcelResources.WereGlobalOrAttributeValueExists + " '" + ElementName + "' (" + Properties.ImportExcelResources.ColumnName.ToLower() + " '" + ColumnName + "'). " + Properties.ImportExcelResources.ChooseOne + "";

                    bool Show = true;
                    ResolveConflictEnum Resolve = ResolveConflict;
                    bool ForAll = UseForAll;

                    if (!UseForAll)
                    {
                        Show = (Resolve = ImportExcelService.ShowResolveConflict(msg, out ForAll)) != ResolveConflictEnum.Cancel;
                    }

                    if (Show)
                    {

                        this.ResolveConflict = Resolve;
                        this.UseForAll = ForAll;

                        switch (this.ResolveConflict)
                        {
                            case Common.Interfaces.ImportExcel.Enums.ResolveConflictEnum.Edit:

                                // Reads the last stored value, at position ValuesCount, to use as
                                // the reference for the edit.
                                IHRValue tempValue;
                                Component.GetValue(out tempValue, ValuesCount, Component.GetAttribIndexById(ElementId));

                                // An open start (MinValue) takes the begin date of that last
                                // value, and through ref this also becomes ImportData's start for
                                // the template assignment.
                                if (DateFrom == DateTime.MinValue)
                                {
                                    if (tempValue.BeginDate != null)
                                    {
                                        DateFrom = (DateTime)tempValue.BeginDate;
                                    }   
                                }

                                if (!CanAddValue(DateFrom, DateTo, ElementId, EmployeeId, true, PatternId, idxRow, ColumnName))
                                {
                                    return false;
                                }

                                // Even on Edit, a new value is added over the range rather than
                                // the existing one being changed; the old value appears only in
                                // the log.
                                ValuesCount = Component.AddValue2(0, false, false, DateFrom, DateTo);

                                Component.SetValue(Value.ToString(), ValuesCount, Component.GetAttribIndexById(ElementId));

                                HRMgr.SaveValues();

                                ImportExcelService.SaveLog(EmployeeId, OperationLogEnum.Edition, ElementName + ";" + Properties.ImportExcelResources.ColumnName + " " + ColumnName + ";" + DateFrom.ToShortDateString() + ";" + DateTo.ToShortDateString() + ";" + tempValue.Value + ";" + Value);

                                return true;

                            default:
                            case Common.Interfaces.ImportExcel.Enums.ResolveConflictEnum.Skip:
                                Errors[idxRow] += ColumnName + " - " + Properties.ImportExcelResources.Pominiety + "; ";
                                return false;
                        }
                    }
                    else
                    {
                        // Cancel sets Abort, and the method falls through to return false.
                        Abort = true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Returns true when the employee is already assigned to the pattern for the range;
        /// otherwise it returns the result of the assignment.
        /// </summary>
        private bool AddTemplate(int idxRow, int EmployeeId, int PatternId, DateTime DateFrom, DateTime DateTo)
        {
            if (!TemplateMgr.CheckTemplateForEmployees(EmployeeId, PatternId, DateFrom, DateTo))
            {
                TemplEmpl template = new TemplEmpl() { BeginDate = DateFrom, EndDate = DateTo, IdEmpl = EmployeeId, IdTempl = PatternId };
                return TemplateMgr.AssignedTemplateToEmployess(template);
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Writes every mapped value column of one row for one employee. HRMgr is cleared, pointed
        /// at the employee and loaded for the row's range, in that order, before AddValue reads the
        /// components. Cells that are written are marked Processed so that the report blanks them.
        /// Missing or blank cells are skipped without an error.
        /// </summary>
        private void ImportData(int idxRow, int EmployeeId, DateTime DateFrom, DateTime DateTo)
        {
            Profile profile = (Profile)Profile;
            IEmplData Emploee = EmployeeMgr.GetEmployeeById(EmployeeId);
            // The name is kept in the field so that AddValue can include it in conflict prompts.
            this.Emploee = Emploee.Name1 + " " + Emploee.Surname;

            HRMgr.FreeValues();
            HRMgr.SetEmpId(EmployeeId);
            HRMgr.LoadValues(DateFrom, DateTo);

            foreach (Arrangement arr in profile.Arrangements.Where(a => !a.CanIdentyfity && a.HRElementParentId > 0))
            {
                // Each arrangement starts from the row's own start date, so an adjustment AddValue
                // makes for one column does not carry over to the next.
                DateTime GrantDateFrom = DateFrom;
                // When dates come from the file, the two date columns are inputs to the range, not
                // values to import.
                if (ImportDateFromFile && (arr.ColumnNameFromFile == profile.ColumnDataFrom || arr.ColumnNameFromFile == profile.ColumnDataTo))
                {
                    continue;
                }

                int idx = ColumnsNamesFromFile.IndexOf(arr.ColumnNameFromFile);
                if (idx > -1 && idx < Rows[idxRow].Count() && !String.IsNullOrWhiteSpace(Rows[idxRow][idx].Value))
                {
                    // A column that CheckElementsAndTemplates rejected adds its stored reason to
                    // the row instead of being written.
                    if (String.IsNullOrWhiteSpace(RightsToElementsAndTemplates[idx]))
                    {
                        if (Rows[idxRow][idx].DataType == Common.Interfaces.ImportExcel.Enums.DataTypeEnum.Number)
                        {
                            double d;
                            if (Double.TryParse(Rows[idxRow][idx].Value, NumberStyles.Any, CultureInfo.InvariantCulture, out d))
                            {
                                // A pattern is assigned only after its value was written, and a
                                // failed assignment leaves the cell unmarked so that the cell
                                // appears in the report.
                                if (AddValue(EmployeeId, idxRow, d, arr.HRElementParentId, ref GrantDateFrom, DateTo, arr.ColumnNameFromFile, arr.PatternId))
                                {
                                    if (arr.PatternId > 0)
                                    {
                                        if (!AddTemplate(idxRow, EmployeeId, arr.PatternId, GrantDateFrom, DateTo))
                                        {
                                            Errors[idxRow] += arr.PatternName + " - nie udało się przypisać pracownika do wzorca; ";
                                            continue;
                                        }
                                    }
                                    Rows[idxRow][idx].Status = DataCellProcessingStatusEnum.Processed;
                                    continue;
                                }
                                else
                                {
                                    // After a cancelled prompt the remaining columns of this row
                                    // are not processed.
                                    if (Abort)
                                    {
                                        return;
                                    }
                                    continue;
                                }
                            }
                            else
                            {
                                Errors[idxRow] += arr.ColumnNameFromFile + " - wartość w komórce nie jest liczbą; ";
                            }
                        }
                        else
                        {
                            Errors[idxRow] += arr.ColumnNameFromFile + " - komórka nie jest typu liczba; ";
                        }
                    }
                    else
                    {
                        Errors[idxRow] += RightsToElementsAndTemplates[idx];
                    }
                }
            }

        }

        /// <summary>
        /// Runs once per import, before any row, and records for each mapped value column whether
        /// its element can be written. Missing access, a value type other than Number, a special
        /// element and missing pattern access each append their own text. Elements with no problem
        /// are added to HRMgr's component set, which Import cleared just before this call.
        /// </summary>
        private void CheckElementsAndTemplates()
        {
            Profile profile = (Profile)Profile;

            foreach (Arrangement arr in profile.Arrangements.Where(a => !a.CanIdentyfity && a.HRElementParentId > 0))
            {
                int idx = ColumnsNamesFromFile.IndexOf(arr.ColumnNameFromFile);
                // Arrangements whose column is not in the file are skipped and leave no entry.
                if (idx != -1)
                {
                    string msg = String.Empty;
                    IElementProperty ep = ElementMgr.GetElementPropertyById(arr.HRElementParentId);
                    if (ep != null)
                    {
                        if (!ElementMgr.hasZestawAccess(arr.HRElementParentId))
                        {
                            msg += "Brak uprawnień do elementu " + ep.name;
                        }
                        if (ep.ElementValueType != ElementValueTypeEnum.Number)
                        {
                            msg += "Element " + ep.name + " nie jest liczbą";
                        }
                        if (ElementMgr.IsSpecialElement(arr.HRElementParentId))
                        {
                            msg += "Element " + ep.name + " jest elementem specjalnym";
                        }
                        if (arr.PatternId > 0 && !TemplateMgr.HasAccess(arr.PatternId))
                        {
                            ITemplate t = TemplateMgr.GetTemplate(arr.PatternId);
                            msg += "Brak uprawnień do wzorca " + ((t==null) ? arr.PatternId.ToString() : t.Name);
                        }

                        if (!String.IsNullOrWhiteSpace(msg))
                        {
                            RightsToElementsAndTemplates[idx] = msg;
                        }
                        else
                        {
                            HRMgr.AddHRComponent(arr.HRElementParentId);
                        }
                    }
                    else
                    {
                        // An element whose properties cannot be read blocks its column with a
                        // message that includes the element id.
                        RightsToElementsAndTemplates[idx] = "Nie udało się pobrać danych elementu o id: " + arr.HRElementParentId.ToString();
                    }
                }
            }
        }
        #endregion
            /// <summary>
        ///  Importuje dane z pliku
        /// </summary>
        public void Import()
      {
            // Reads all data rows using the current skip, hidden-column and hidden-row settings,
            // and fills Stylesheet for the later report.
            Rows = ImportExcel.GetDataFromFile(FileNamePath, SkipRows+1, ref Stylesheet,CanImportHiddenColumns, CanImportHiddenRows);
            
            // One error slot per row; every slot starts as null and counts as no error.
            Errors = new string[Rows.Count()];

            // The remembered "for all" answers are reset so that choices from an earlier import
            // are not reused without asking.
            UseForAllDirect = false;
            UseForAll = false;
            Abort = false;

            int idxRow = 0;

            // An empty file shows a message and returns before the wait indicator is turned on.
            if (Rows.Count() < 1)
            {
                new SageMessageBoxServiceBase().ShowError(PrilaDex.Payroll.Common.ApplicationLayer.Properties.ImportExcelResources.NoDataToImport);
                return;
            }

            // The current user's id is needed to check access to each matched employee.
            CResult res = new CResult("Pobranie danych użytkownika");
            IIdentifier identifier;
            res.Add(FLoginService.GetCurrentUserId(out identifier));

            if(res.Error)
            {
                new SageMessageBoxServiceBase().ShowError(PrilaDex.Payroll.Common.ApplicationLayer.Properties.ImportExcelResources.ErrorGetCurrentUserData);
                return;
            }

            WaitShow = true;
            // One slot per header position, matching the positions used in ColumnsNamesFromFile
            // and Rows.
            RightsToElementsAndTemplates = new string[ColumnsNamesFromFile.Count()];

            // The component set is cleared before CheckElementsAndTemplates adds the allowed
            // elements again.
            HRMgr.FreeHRComponentsSet();

            CheckElementsAndTemplates();
            
            for (idxRow = 0; idxRow < Rows.Count(); idxRow++)
            {
                // An exception in one row replaces that row's collected error text with the
                // exception message, and the loop moves on to the next row.
                try
                {
                    DateTime DateFrom = DateTime.MinValue;
                    DateTime DateTo = DateTime.MaxValue;

                    if (GetDates(idxRow, ref DateFrom, ref DateTo))
                    {
                        continue;
                    }

                    IEmplDataImport criteria = new EmplDataImport();

                    if (GetIdentifiers(idxRow, criteria))
                    {
                        continue;
                    }

                    List<int> EmployeesIdList = EmployeeMgr.FindEmployee(criteria);
                    // The row is written only when the criteria match exactly one employee and the
                    // current user has rights to that employee.
                    switch (EmployeesIdList.Count())
                    {
                        case 0:
                            //nie przetwarzaj powiadomienie
                            Errors[idxRow] += Properties.ImportExcelResources.NoEmploee;
                            continue;
                        case 1:
                            if (!EmployeeMgr.HasRightsToEmployee(EmployeesIdList[0], identifier.IntId))
                            {
                                Errors[idxRow] += Properties.ImportExcelResources.NoRightToEmploee;
                                continue;
                            }
                            break;
                        default:
                            //nie przetwarzaj powiadomienie 
                            Errors[idxRow] += Properties.ImportExcelResources.EmploeesTooMany;
                            continue;
                    }

                    ImportData(idxRow, EmployeesIdList[0], DateFrom, DateTo);
                    // Every row from the current one onward is marked as aborted, replacing any
                    // text they had, and the loop stops.
                    if (Abort)
                    {
                        for (int i = idxRow; i < Rows.Count(); i++)
                        {
                            Errors[i] = Properties.ImportExcelResources.ImportAborted;
                        }
                        break;
                    }
                }
                catch(Exception ex)
                {
                    Errors[idxRow] = ex.Message;
                }
            }

            // Counts the rows with non-blank error text for the summary; this includes the rows
            // marked as aborted.
            int ErrorsCount = 0;
            for (int idxRows = 0; idxRows < Rows.Count(); idxRows++)
            {
                if (!String.IsNullOrWhiteSpace(Errors[idxRows]))
                {
                    ErrorsCount++;
                }
            }

            WaitShow = false;

            // The window is hidden while the summary is shown and closed afterwards; GetReport is
            // handed over as the callback that saves the report.
            HideRequest?.Invoke(this, null);

            ImportExcelService.ShowReport(Rows.Count, ErrorsCount, GetReport);

            CloseRequest?.Invoke(this, null);
      }

        /// <summary>
        /// Pobiera i zapisuje raport na dysk
        /// </summary>
        private void GetReport(object sender, EventArgs e)
        {
            // The suggested file name includes today's short date; an empty result means no file
            // was chosen and nothing is saved.
            string fileName = ImportExcelService.SaveFileDialog("Raport import z excela " + DateTime.Now.ToShortDateString());
            if (!String.IsNullOrEmpty(fileName))
            {
                List<List<IMyCell>> report = CreateReport();
                ImportExcel.SaveReport(fileName, report, Stylesheet);
            }
        }

        /// <summary>
        /// Tworzy raport błędów
        /// </summary>
        /// <returns>Zwraca raport błędów</returns>
        private List<List<IMyCell>> CreateReport()
        {

            // The report repeats the file's headers plus one error column, and contains only the
            // rows with error text.
            List<List<IMyCell>> report = new List<List<IMyCell>>();

            List<IMyCell> headers = new List<IMyCell>();
            foreach (string name in ColumnsNamesFromFile)
            {
                headers.Add(new MyCell(name));
            }
            // GetColumnsNamesFromFile already drops an existing error column, so this check only
            // guards against a header that still has that name.
            if (!headers.Where(h => h.Value == "Błędy").Any())
            {
                headers.Add(new MyCell("Błędy"));
            }

            report.Add(headers);

            for (int idxRow = 0; idxRow < Rows.Count(); idxRow++)
            {
                if (!String.IsNullOrWhiteSpace(Errors[idxRow]))
                {
                    List<IMyCell> row = new List<IMyCell>();
                    // Cells past the headers, e.g. the old error column of a re-imported report,
                    // are left out so the error text falls under the error header.
                    foreach (IMyCell cell in Rows[idxRow].Take(headers.Count() - 1))
                    {
                        // Processed cells are blanked, so the report keeps only values that were
                        // not written.
                        if (cell.Status == DataCellProcessingStatusEnum.Processed)
                        {
                            row.Add(new MyCell(""));
                        }
                        else
                        {
                            row.Add(new MyCell(cell.Value, cell.DataType, cell.StyleIndex));
                        }
                    }
                    // Short rows are padded so the error text always lands in the last column; for
                    // example, with 5 file headers plus the error column, a row of 3 cells gets 2
                    // empty cells and then the error.
                    for (int i = row.Count(); i < headers.Count()-1; i++)
                    {
                        row.Add(new MyCell(""));
                    }
                    row.Add(new MyCell(Errors[idxRow]));
                    report.Add(row);
                }
            }
            return report;
        }
        /// <summary>
        /// Zmienia plik do importu i odpowiednio się zachowuj - dodawaj odpowiednie dane na formularz
        /// </summary>
        public void ChangeFile()
        {
            // An empty path, e.g. from a cancelled dialog, leaves the current file and columns
            // unchanged.
            string fileNamePath = ImportExcelService.ChangeFile();
            if (!String.IsNullOrEmpty(fileNamePath))
            {
                // The old list is cleared before it is replaced, so if the new file's headers
                // cannot be read an empty list remains and CheckFile reports that no columns were
                // found.
                FileNamePath = fileNamePath;
                ColumnsNamesFromFile.Clear();
                FileName = Path.GetFileName(FileNamePath);
                GetColumnsNamesFromFile();
                //tu weryfikuje plik
                RefreshProfile();
            }
        }

        /// <summary>
        /// Pobiera nazwy kolumn z wczytanego pliku
        /// </summary>
        private void GetColumnsNamesFromFile()
        {
            // Replaces the list with the names read from the file at the current skip and
            // hidden-column settings. A read failure is shown through Message and Error, which the
            // next CheckFile resets.
            try
            {
                this.ColumnsNamesFromFile = this.ImportExcel.GetColumnsNamesFromFile(FileNamePath, CanImportHiddenColumns, SkipRows);
                // An error column left in a re-imported report is removed so that it is not
                // treated as a data column; List.Remove drops only its first occurrence.
                if (ColumnsNamesFromFile.Contains("Błędy"))
                {
                    ColumnsNamesFromFile.Remove("Błędy");
                }
            }
            catch (Exception ex)
            {
                this.Message = ex.Message;
                this.Error = true;
            }
        }

        /// <summary>
        /// Sprawdza czy plik nadaje się do importu z aktualnie wybranego kombo
        /// </summary>
        public void CheckFile()
        {
            // State is reset first, so nothing from a previous check survives and the date
            // positions are -1 unless set again below.
            Message = "";
            idxDataFrom = -1;
            idxDataTo = -1;
            Error = false;

            // The permission code is passed to hasLaw exactly as written.
            if (!PermissionMgr.hasLaw(131072))
            {
                Detail = true;
                Message = "Użytkownik nie posiada prawa do edycji danych kadrowych.";
                Error = true;
                return;
            }

            if (String.IsNullOrWhiteSpace(FileName) || !IsProfile)
            {
                Error = true;
                return;
            }

            if (ColumnsNamesFromFile.Count() == 0)
            {
                Message = "Nie udało się odczytać kolumn z pliku";
                Error = true;
                return;
            }

            Profile Profile = (Profile)this.Profile;

            // Every non-blank file header must match the ColumnNameFromFile of some arrangement.
            // Matched arrangements take that header as ColumnName, and unmatched headers mark an
            // error after the whole list has been scanned.
            foreach (string ColumnName in ColumnsNamesFromFile)
            {
                if(String.IsNullOrWhiteSpace(ColumnName)) { continue; }
                Arrangement arr;
                // The first arrangement with that file column name is used.
                arr = Profile.Arrangements.Where(a => a.ColumnNameFromFile == ColumnName).FirstOrDefault();
                if(arr != null)
                {
                    arr.ColumnName = ColumnName;
                }
                else
                {
                    Error = true;
                    // A placeholder arrangement is added only once per header name, so repeated
                    // checks do not add duplicates; EditProfile later copies its ColumnName into
                    // ColumnNameFromFile.
                    if (!Profile.Arrangements.Where(a => a.ColumnName == ColumnName).Any())
                    {
                        Arrangement arr1 = new Arrangement();
                        arr1.ColumnName = ColumnName;
                        arr1.ColumnNameFromFile = "";
                        Profile.Arrangements.Add(arr1);
                    }
                }
            }

            if (Error)
            {
                Detail = true;
                Message = "W szablonie brakuje zdefiniowanych kolumn. Przejdź do edycji szablonu.";
                return;
            }

            // At least one identifier with an element and a file column name is required before
            // the per-identifier checks run.
            if (!Profile.Arrangements.Where(a => a.CanIdentyfity && a.HRElementParentId > 0 && !String.IsNullOrWhiteSpace(a.ColumnNameFromFile)).Any())
            {
                Message = Properties.ImportExcelResources.IdentifiersError;
                this.Detail = true;
                Error = true;
                return;
            }

            List<string> errors = new List<string>();

            // All problems of each identifier are collected into one message per arrangement
            // rather than stopping at the first problem.
            foreach (Arrangement arr in Profile.Arrangements.Where(a => a.CanIdentyfity))
            {
                string msg = String.Empty;
                if (arr.HRElementParentId == 0)
                {
                    msg += " brak elementu kadrowego,";
                }
                if (String.IsNullOrWhiteSpace(arr.ColumnNameFromFile))
                {
                    msg += " brak nazwy kolumny,";
                }
                if (ColumnsNamesFromFile.IndexOf(arr.ColumnNameFromFile) == -1)
                {
                    msg += " brak kolumny w pliku,";
                }

                if (!String.IsNullOrWhiteSpace(msg))
                {
                    errors.Add(" '" + arr.ColumnNameFromFile + "'" + msg);
                }
            }

            if (errors.Count() > 0)
            {
                Message = "Błędy identyfikatorów:" + String.Join(";", errors);
                this.Detail = true;
                Error = true;
                return;
            }

            if (ImportDateFromFile)
            {
                // At least one date column must be configured; a missing one leaves that side of
                // the range open in GetDates.
                if (String.IsNullOrWhiteSpace(Profile.ColumnDataFrom) && String.IsNullOrWhiteSpace(Profile.ColumnDataTo))
                {
                    Message = Properties.ImportExcelResources.DateSettingsError;
                    Error = true;
                    return;
                }

                if (!String.IsNullOrWhiteSpace(Profile.ColumnDataFrom))
                { 
                    idxDataFrom = ColumnsNamesFromFile.IndexOf(Profile.ColumnDataFrom);
                    if (idxDataFrom == -1)
                    {
                        Message = "Brak w pliku kolumny z datą od: '" + Profile.ColumnDataFrom + "'";
                        Error = true;
                        this.Detail = true;
                        return;
                    }
                }

                if (!String.IsNullOrWhiteSpace(Profile.ColumnDataTo))
                {
                    idxDataTo = ColumnsNamesFromFile.IndexOf(Profile.ColumnDataTo);
                    if (idxDataTo == -1)
                    {
                        Message = "Brak w pliku kolumny z datą do: '" + Profile.ColumnDataTo + "'";
                        Error = true;
                        this.Detail = true;
                        return;
                    }
                }
            }
            else
            {
                // With window dates, the only check is that the start is not later than the end.
                this.DateToError = this.GetDateToError();
                if(!string.IsNullOrEmpty(this.DateToError))
                {
                    this.RaisePropertyChanged(x => x.DateToError);
                    Error = true;
                    return;
                }
            }

            // Reached only after every check has passed.
            Message = "Plik do importu jest zgodny z wybranym szablonem";

            Error = false;
        }
    }
}
