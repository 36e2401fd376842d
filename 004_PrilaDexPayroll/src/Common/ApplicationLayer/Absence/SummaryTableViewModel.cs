/*
 * Builds an editable summary grid from the values of an HR component storage, with one row per
 * stored value. Each row starts with a read-only date-range cell, followed by a cell for each
 * configured column that the value actually carries. Edits reach the storage through a
 * PropertyChanged handler on every data cell. That handler marks the view model dirty, raises
 * DataChanged once per unsaved stretch and refreshes the edited row while its own events are
 * suppressed. A header row copies the first row's titles and widths, and pushes header resizes to
 * every row by column title. Printing is blocked while edits are unsaved, and CommitAllChanges
 * clears that state when the storage commit succeeds.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using DevExpress.Mvvm.POCO;
using PrilaDex.Payroll.Common.ApplicationLayer.Absence.Registration.ViewModels.SummaryTable;
using PrilaDex.Payroll.Interfaces.Business;
using PrilaDex.Payroll.Interfaces.Business.Enums;
using Lorvomex.Common.Defs;
using Lorvomex.Common.StructTree.Struct;

namespace PrilaDex.Payroll.Common.ApplicationLayer.Absence
{
    public class SummaryTableViewModel
    {
        #region Properties

        /// <summary>
        /// Stored exactly as given; each row takes its range from its own storage value, not from
        /// this one.
        /// </summary>
        public DateRange Range { get; private set; }
        public int HrCompId { get; private set; }
        public virtual SummaryRow HeaderRow { get; set; }
        public virtual ObservableCollection<SummaryRow> Rows { get; set; }

        public virtual bool ShowExtended { get; set; }
        public virtual bool PrintVisible { get; set; }
        #endregion Properties








        #region Events
        /// <summary>
        /// Raised with null event args, and only when the first edit arrives after construction or
        /// after a successful commit.
        /// </summary>
        public event EventHandler DataChanged;

        protected virtual void OnDataChanged()
        {
            EventHandler tempEvent = DataChanged;
            tempEvent?.Invoke(this, null);
        }



        #endregion Events

        private readonly IHrComponentStorage dataStorage;
        private readonly IReportMgr reportMgr;
        private readonly int idEmployee;
        /// <summary>
        /// Set by the first write-back in testChange and cleared only when the storage commit
        /// succeeds; while it is true, CanPrintDocuments returns false.
        /// </summary>
        private bool changedFromLastSaveOrInit = false;
        /// <summary>
        /// Stops testChange from handling property changes that RefreshRow causes inside the same
        /// row.
        /// </summary>
        private bool lockEvents;

        #region Ctors

        private void testChange(object sender, PropertyChangedEventArgs e)
        {
            if (lockEvents)
                return;
            SummaryCell cell = sender as SummaryCell;
            if (cell == null)
                return;
            // Writes back only when a listed HR data property changed on a cell eligible for
            // update and the cell yields a non-null value.
            if (!(SummaryCell.HrDataPropNames.Contains(e.PropertyName) && cell.EligibleForUpdate) ||
                cell.GetHrValue() == null)
                return;

            // The storage slot is found by the cell's attribute id and its row index, which is the
            // same index the row was built with in the constructor.
            dataStorage.SetAttibute(cell.GetHrValue(), cell.GetID.AttrId, cell.GetIndex);
            // Raised only on the change from clean to dirty, so three edits in a row raise the
            // event once.
            if (!changedFromLastSaveOrInit)
                OnDataChanged();
            changedFromLastSaveOrInit = true;
            // refresh other cells in this row using this new date
            lockEvents = true;
            Rows.First(x => x.GetIndex == cell.GetIndex).RefreshRow();
            lockEvents = false;
        }

        /// <summary>
        /// Used only for columns whose configured InitialWidth is 0.
        /// </summary>
        private Dictionary<HrValueType, double> defaultWidths = new Dictionary<HrValueType, double>
        {
            { HrValueType.String, 100 },
            { HrValueType.Double, 70 },
            { HrValueType.Date, 90 },
            { HrValueType.DictionaryId, 120 }
        };

        public SummaryTableViewModel(Dictionary<int, SummaryColDisplayConfig> columnsData, DateRange range,
            IHrComponentStorage dataStorage, IReportMgr reportMgr, int idEmployee)
        {
            this.dataStorage = dataStorage;
            this.idEmployee = idEmployee;
            this.reportMgr = reportMgr;
            Rows = new ObservableCollection<SummaryRow>();
            Range = range;
            HrCompId = dataStorage.HrComponentId;
            PrintVisible = true;
            // Rebuilds the column map so that columns shown in the short version are enumerated
            // first and therefore appear leftmost in every row.
            columnsData = columnsData.Where(x => x.Value.IsVisibleInShortVersion)
                .Concat(columnsData.Where(x => !x.Value.IsVisibleInShortVersion)).ToDictionary(x => x.Key, x => x.Value);
            #region uzupełnienie rows danymi z HrStorage
            IEnumerable<HrDataComponentValue> datasFromHr = dataStorage.ReadValues();

            // Row position shared by the row, its cells and the storage, so that testChange and
            // FormulaCalcValidation address the same stored value.
            int indeks = 0;

            foreach (HrDataComponentValue cov in datasFromHr)
            {
                SummaryRow row = ViewModelSource.Create(() => new SummaryRow(dataStorage, indeks));
                row.Cells = new ObservableCollection<SummaryCell>();
                SummaryCell firstRangeCell = CreateFirstRangeCell(dataStorage, cov.Range, indeks);
                row.Cells.Add(firstRangeCell);
                // When this is false, every data cell in the row is disabled, whatever its column
                // config says.
                bool isCellEnabled = dataStorage.FormulaCalcValidation(indeks);
                foreach (KeyValuePair<int, SummaryColDisplayConfig> colData in columnsData)
                {
                    // iteracja po wszystkich kolumnch pierwotnie zdefiniowanych dla Summary
                    HrDataAttribute at = cov.Attributes.FirstOrDefault(x => x.DataId.AttrId == colData.Key);
                    
                    // A column the value lacks gets no cell, so rows may differ in cell count; the
                    // header copies only the first row's cells.
                    if(at == null)
                        continue;
                    SummaryColDisplayConfig columnDisplayConfig = colData.Value;
                    

                    SummaryCell cell = ViewModelSource.Create(() => new SummaryCell(at.DataId, cov.Range, indeks));
                    cell.IsVisibleInShortenVersion = columnDisplayConfig.IsVisibleInShortVersion;

                    cell.IsColEnabled = isCellEnabled && columnDisplayConfig.IsColEnabled;
                    cell.Title = columnDisplayConfig.StrColName;
                    cell.Width = columnDisplayConfig.InitialWidth == 0
                        ? defaultWidths[cell.HRType]
                        : columnDisplayConfig.InitialWidth;


                    // ustawienia wszystkich pod typy
                    switch (at.DataId.Type)
                    {

                        case HrValueType.Double:
                            cell.DoubleValue = at.Value.DoubleValue;
                            cell.IsMoney = columnDisplayConfig.IsMoneyIfDoubleValue;
                            break;


                        case HrValueType.Date:
                            cell.DateValue = at.Value.DateValue;
                            break;



                        case HrValueType.String:
                            cell.StringValue = at.Value.StringValue;
                            break;

                        case HrValueType.DictionaryId:
                            cell.AllDictValues = new ObservableCollection<DictionaryElement>();
                            cell.DictValue = new DictionaryElement(at.Value.StringValue, at.Value.DictId, at.Value.ElementId);
                            // Loads every element of the attribute's dictionary to fill the cell's
                            // list of choices, alongside the currently chosen element.
                            Lorvomex.Common.StructTree.Struct.FElements.GetElements(
                        new CIdentifier(at.Value.DictId, Guid.Empty), out DREnumerable<CElement> colElementsent);

                            foreach (CElement el in colElementsent)
                                cell.AllDictValues.Add(new DictionaryElement(el.Title, el.ElementKind.IntId, ((_CDataTargetFasade)el).Id.IntId));
                            break;

                    }


                    cell.DataInitialized();
                    // Subscribed only after all initial values are assigned, so filling the cell
                    // never triggers a write-back.
                    if (cell is INotifyPropertyChanged) ((INotifyPropertyChanged)cell).PropertyChanged += testChange;
                    row.Cells.Add(cell);

                }

                Rows.Add(row);
                ++indeks;
            }

            // With no stored values, HeaderRow stays null, and SelectLastCells filters it out.
            if (Rows.Any())
                HeaderRow = CreateHeaderRow();

            SelectLastCells();
            #endregion
        }

        /// <summary>
        /// Same setup as the main constructor, then it replaces the default of PrintVisible being
        /// true.
        /// </summary>
        public SummaryTableViewModel(Dictionary<int, SummaryColDisplayConfig> columnsData, DateRange range,
            IHrComponentStorage dataStorage, IReportMgr reportMgr, int idEmployee, bool isPrintVisible) : this(
            columnsData, range, dataStorage, reportMgr, idEmployee)
        {
            PrintVisible = isPrintVisible;
        }
        #endregion



        /// <summary>
        /// Only Rows is initialised; storage, report manager and header are left unset.
        /// </summary>
        public SummaryTableViewModel()
        {
            Rows = new ObservableCollection<SummaryRow>();
        }

        /// <summary>
        /// Last-column markers depend on the mode, so they are recomputed after every toggle.
        /// </summary>
        public void TweakShowExtended()
        {
            ShowExtended = !ShowExtended;
            SelectLastCells();
        }

        public void PrintDocuments()
        {
            if (!CanPrintDocuments())
                return;

            // The first cell of a built row is its date-range cell, so this collects each row's
            // own range.
            var ranges = Rows.Select(row => row.Cells?.FirstOrDefault()?.Range).Where(range => range != null);
            if (!ranges.Any())
                return;

            // The report spans the earliest begin to the latest end, so rows covering days 1–10
            // and 20–25 give a period of days 1 to 25, gap included.
            DateTime dateFrom = ranges.Min(x => x.Begin);
            DateTime dateTo = ranges.Max(x => x.End);
            ((IReportMgrUnsafe)reportMgr).RunReport(idEmployee, 9960, dateFrom, dateTo);
        }

        public bool CanPrintDocuments()
        {
            // When Rows is null, the lifted comparison gives false, and printing is refused.
            return !changedFromLastSaveOrInit && (Rows?.Count > 0) && idEmployee > 0;
        }

        /// <summary>
        /// Returns true when nothing is pending: a failed commit after edits returns false, and a
        /// failed commit with no edits still returns true.
        /// </summary>
        public bool CommitAllChanges()
        {
            if (dataStorage.CommitChanges())
                changedFromLastSaveOrInit = false;
            return !changedFromLastSaveOrInit;
        }

        #region Methods

        private void UpdateColumnWidth(string title, double width)
        {
            // Matches columns by title, so titles must be unique within a row. Rows that have no
            // cell with this title are skipped.
            foreach (SummaryCell cell in Rows.Select(row => row.Cells.FirstOrDefault(cell => cell.Title == title)).Where(c => c != null))
                cell.Width = width;
        }

        #region CellsInitialization
        private SummaryCell CreateFirstRangeCell(IHrComponentStorage storage, DateRange range, int indeks)
        {
            // Has no data id and is never subscribed to testChange, so it is display-only and
            // never written to storage.
            SummaryCell cell = ViewModelSource.Create(() => new SummaryCell(null, range, indeks));
            cell.HRType = HrValueType.String;
            cell.Title = "Zakres dat";
            cell.StringValue = range.ToString();
            cell.IsVisibleInShortenVersion = true;
            cell.IsColEnabled = false;
            cell.Width = 125;
            cell.IsSummaryRangeCell = true;
            return cell;
        }

        private SummaryRow CreateHeaderRow()
        {
            // Null storage and index -1 keep the header apart from data rows.
            SummaryRow row = ViewModelSource.Create(() => new SummaryRow(null, -1));
            row.Cells = new ObservableCollection<SummaryCell>();
            // skopiowanie wzorca nazw i szerokości z komórek pierwszego wiersza (znajdującego się pod nagłówkiem), na nagłówek
            // ustawienie szerokości komórek wszystkich wierszy w momencie zmiany wielkości komórek nagłówka
            foreach (SummaryCell cell in Rows[0].Cells)
            {
                SummaryCell headerCell = ViewModelSource.Create(() => new SummaryCell(null, null, -1));
                headerCell.Title = cell.Title;
                headerCell.HRType = cell.HRType;
                headerCell.IsVisibleInShortenVersion = cell.IsVisibleInShortenVersion;
                // The lambda captures this column's title, so resizing a header cell sets that
                // width on the same-titled cell in every row.
                headerCell.OnWidthUpdateAction += width => UpdateColumnWidth(cell.Title, width);
                headerCell.Width = cell.Width;
                headerCell.IsHeaderCell = true;
                row.Cells.Add(headerCell);
            }
            return row;
        }
        #endregion  CellsInitialization

        #region Styles
        /// <summary>
        /// Marks the rightmost shown cell in every row and in the header.
        /// </summary>
        private void SelectLastCells()
        {
            IEnumerable<SummaryRow> rowsToCalculate = Rows.Concat(new List<SummaryRow> { HeaderRow }).Where(x => x != null);
            foreach (SummaryCell cell in rowsToCalculate.SelectMany(x => x.Cells))
                cell.IsLastColumn = false;

            // In short mode, the last cell is the last one visible in the short version; the range
            // cell always qualifies, so a match exists.
            if (ShowExtended)
                foreach (SummaryCell cell in rowsToCalculate.Select(row => row.Cells.Last()))
                    cell.IsLastColumn = true;
            else
                foreach (SummaryCell cell in rowsToCalculate.Select(row => row.Cells.Last(x => x.IsVisibleInShortenVersion)))
                    cell.IsLastColumn = true;
        }
        #endregion
        #endregion Methods
    }
}
