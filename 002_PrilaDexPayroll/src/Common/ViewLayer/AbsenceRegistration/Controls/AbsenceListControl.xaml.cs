/*
 * Code-behind for a WPF control that shows absence lists and balances in DevExpress grids, backed
 * by an AbsenceListViewModel. A host builds it with a Unity container and, optionally, employee
 * ids, a date range and a tab index. The host subscribes to its events and then calls
 * InitializeControl, which creates the view model and hands it callbacks. Those callbacks raise
 * the window-opening events on the UI thread. The balance grid's layout is loaded from
 * BalanceSheetTab2 when the control loads and saved back in OnCloseWindow. Key presses from the
 * parent container are passed on to the view model.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Input;
using System.Windows.Forms;
using DevExpress.Mvvm.POCO;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;
using PrilaDex.Common.Controls;
using PrilaDex.Common.Controls.Views;
using PrilaDex.Payroll.Common.ApplicationLayer;
using PrilaDex.Payroll.Common.ApplicationLayer.Absence.Lists.Events;
using PrilaDex.Payroll.Common.ApplicationLayer.Absence.Lists.ViewModels;
using PrilaDex.Payroll.Interfaces.Business;
using Unity;

namespace PrilaDex.Payroll.Common.ViewLayer.AbsenceRegistration.Controls
{
    public partial class AbsenceListControl
    {
        private const string _name = "pulpit nieobecności";

        private readonly AppExceptionHandling exceptionHandling;
        private AbsenceListViewModel absenceListViewModel;
        private readonly List<int> empIds;
        private readonly DateTime? dateBeginFromCal;
        private readonly DateTime? dateEndFromCal;
        private readonly int tabIndex;
        protected Unity.IUnityContainer container;

        public event WindowRegistrationAbsenceDateRangeEvent OpenRegistrationAbsenceDateRangeWindow;
        public event WindowRegistrationAbsenceEvent OpenRegistrationAbsenceWindow;
        public event WindowEditAbsenceEvent OpenEditAbsenceWindow;
        public event WindowRegistrationCollectiveAbsencesEvent OpenCollectiveAbsencesRegistrationWindow;
        public event SetIDHelp setIDHelp;

        public AbsenceListControl()
        {
            // These are static settings, so they apply to every grid of these DevExpress types,
            // not just to this control.
            DevExpress.Xpf.Core.DXGridDataController.DisableThreadingProblemsDetection = true;
            DevExpress.Xpf.Grid.TreeList.TreeListDataController.DisableThreadingProblemsDetection = true;
            InitializeComponent();
        }

        /// <summary>
        /// With this constructor the employee list and dates stay null and the tab index is 0, so
        /// InitializeControl falls back to the current month.
        /// </summary>
        public AbsenceListControl(Unity.IUnityContainer container, EventHandler closed)
            : this()
        {
            // Only the container constructors create exceptionHandling, and OnCloseWindow uses it
            // without a null check.
            exceptionHandling = new AppExceptionHandling(closed);
            exceptionHandling.AssignHandling(_name);
            this.container = container;
        }

        public AbsenceListControl(Unity.IUnityContainer container, List<int> empIds, DateTime? dateBegin, DateTime? dateEnd, int tab, EventHandler closed)
            : this()
        {
            exceptionHandling = new AppExceptionHandling(closed);
            exceptionHandling.AssignHandling(_name);
            this.container = container;
            this.empIds = empIds;
            this.dateBeginFromCal = dateBegin;
            this.dateEndFromCal = dateEnd;
            this.tabIndex = tab;
        }

        /// <summary>
        /// Must run before any of the Refresh, HasEmployee or RemoveData methods, because they call
        /// absenceListViewModel without a null check. setIDHelp is passed as the delegate it holds
        /// at this moment, so its handlers must be attached before this call. The four window
        /// callbacks read their events only when they are invoked, so those events can be
        /// subscribed later.
        /// </summary>
        public void InitializeControl()
        {
            var dateFrom = DateTime.Now.GetFirstDayOfMonth();
            var dateTo = DateTime.Now.GetLastDayOfMonth();
            // The calendar range is used only when both ends are set. For example, a begin date
            // with a null end still gives the whole current month.
            if ((dateBeginFromCal != null) && (dateEndFromCal != null))
            {
                dateFrom = (DateTime)dateBeginFromCal;
                dateTo = (DateTime)dateEndFromCal;

            }
            Loaded += AbsenceListControl_Loaded;

            absenceListViewModel = ViewModelSource.Create(() =>
                        new AbsenceListViewModel(container,
                        empIds,
                        dateFrom,
                        dateTo,
                        tabIndex,
                        setIDHelp,
                        RegistrationAbsenceWindow,
                        EditAbsenceWindow,
                        RegistrationAbsenceDateRangeWindow,
                        RegistrationCollectiveAbsenceWindow
                        ));

            this.DataContext = absenceListViewModel;
        }
        private void AbsenceListControl_Loaded(object sender, RoutedEventArgs e)
        {
            this.SetColumnWidth(this.BalanceListTableView);

            // The saved layout is a string that is written into a stream, because the grid
            // restores its layout only from a stream. It is skipped when no layout string exists.
            var strLayout = this.absenceListViewModel?.BalanceSheetTab2?.GetLayout();
            if (!string.IsNullOrEmpty(strLayout) && this.BalanceListGrid != null)
            {
                using (var memStream = new MemoryStream())
                {
                    var streamDef = new StreamWriter(memStream);
                    streamDef.Write(strLayout);
                    streamDef.Flush();
                    // Moves the stream back to the start after writing, so that the grid reads the
                    // layout from the beginning.
                    memStream.Position = 0;
                    this.BalanceListGrid.RestoreLayoutFromStream(memStream);
                }
            }
        }

        /// <summary>
        /// BestFitColumns runs first, and then every visible column is set to a fixed width of 120.
        /// The fixed width replaces whatever the best fit produced.
        /// </summary>
        public void SetColumnWidth(TableView argView, double? argMasterTableWidth = null)
        {
            if (argView == null)
                return;

            argView.BestFitMode = BestFitMode.Smart;
            argView.BestFitColumns();

            foreach (var column in argView.VisibleColumns)
            {
                column.Width = 120;
            }
        }

        public bool HasEmployee(int empIds)
        {
            return absenceListViewModel.HasEmployee(empIds);
        }

        public void Refresh(DateTime? begin, DateTime? end, List<int> empIds, int tab)
        {
            absenceListViewModel.RefreshData(begin, end, empIds, tab);
        }

        public void RefreshVisible()
        {
            absenceListViewModel.RefreshVisible();
        }

        public void RefreshData(IEventInstance eventInstance)
        {
            absenceListViewModel.RefreshDataInInstance(eventInstance);
        }

        public void RemoveData(long idInsta, long idEmp)
        {
            absenceListViewModel.RemoveData(idInsta, idEmp);
        }

        #region Implementation of View events

        /// <summary>
        /// The view model may call these callbacks from a background thread. Dispatcher.Invoke runs
        /// the event on the UI thread and waits until the handler has finished.
        /// </summary>
        protected void RegistrationAbsenceDateRangeWindow(int typeId, long empId, List<DateRange> ranges, string absenceType)
        {
            if (OpenRegistrationAbsenceDateRangeWindow != null)
            {
                Dispatcher.Invoke(() =>
                {
                    OpenRegistrationAbsenceDateRangeWindow(typeId, empId, ranges, absenceType);
                }
                );
            }
        }

        protected void RegistrationAbsenceWindow(int typeId, long empId)
        {
            if (OpenRegistrationAbsenceWindow != null)
            {
                Dispatcher.Invoke(() =>
                {
                    OpenRegistrationAbsenceWindow(typeId, empId);
                }
                );
            }
        }

        protected void RegistrationCollectiveAbsenceWindow(string guid, List<EmpDateRanges> ranges)
        {
            if (OpenCollectiveAbsencesRegistrationWindow != null)
            {
                Dispatcher.Invoke(() =>
                {
                    OpenCollectiveAbsencesRegistrationWindow(guid, ranges);
                }
                );
            }
        }

        protected void EditAbsenceWindow(long idInsta)
        {
            if (OpenEditAbsenceWindow != null)
            {
                Dispatcher.Invoke(() =>
                {
                    OpenEditAbsenceWindow(idInsta);
                }
                );
            }
        }

        #endregion

        /// <summary>
        /// Unassigns error handling before anything else. When closing was triggered by an error,
        /// the layout is not saved and the view model's close step is skipped.
        /// </summary>
        public void OnCloseWindow()
        {
            exceptionHandling.UnassignHandling();
            if (exceptionHandling.ClosedCalledOnError)
                return;

            try
            {
                this.absenceListViewModel.OnCloseWindow();

                if (this.BalanceListGrid != null)
                {
                    using (var memStream = new MemoryStream())
                    {
                        // Saves the grid layout into memory and rewinds to read it back as text,
                        // which round-trips through BalanceSheetTab2 just like the restore in the
                        // Loaded handler.
                        this.BalanceListGrid.SaveLayoutToStream(memStream);

                        string strLayout = string.Empty;
                        memStream.Position = 0;
                        using (var memReader = new StreamReader(memStream))
                        {
                            strLayout = memReader.ReadToEnd();
                        }
                        this.absenceListViewModel.BalanceSheetTab2?.SaveLayout(strLayout);
                    }
                }
            }
            catch (Exception ex)
            {
                exceptionHandling.HandleException(ex, "OnCloseWindow");
            }
        }

        /// <summary>
        /// Moves keyboard focus to the next element, as the Tab key does. Nothing happens when no
        /// UIElement has focus.
        /// </summary>
        public void ManageTab()
        {
            TraversalRequest request = new TraversalRequest(FocusNavigationDirection.Next);
            UIElement keyboardFocus = Keyboard.FocusedElement as UIElement;
            if (keyboardFocus != null)
            {
                keyboardFocus.MoveFocus(request);
            }
        }

        private void Window_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == Key.F1 && Keyboard.IsKeyDown(Key.LeftCtrl))
            {
                System.Windows.MessageBox.Show("ctrlF1");
            }
            if (e.Key == Key.F1 && !Keyboard.IsKeyDown(Key.LeftCtrl))
            {
                System.Windows.MessageBox.Show("F1");
            }
        }

		/// <summary>
		/// Tells the view model the control has loaded, then listens for key presses on the parent.
		/// Key handling is wired only when the parent is a CppStylesContainer or a BaseWindow;
		/// under any other parent, keys are not forwarded.
		/// </summary>
		private void UserControl_Loaded(object sender, RoutedEventArgs e)
		{
			if (this.DataContext != null && this.DataContext is PrilaDex.Payroll.Common.ApplicationLayer.Absence.Lists.ViewModels.AbsenceListViewModel)
				(this.DataContext as PrilaDex.Payroll.Common.ApplicationLayer.Absence.Lists.ViewModels.AbsenceListViewModel).UserControlLoaded(sender);

			if (this.Parent is CppStylesContainer)
				(this.Parent as CppStylesContainer).KeyDown += new System.Windows.Input.KeyEventHandler(this.UserControl_KeyDown);
			else if (this.Parent is PrilaDex.Common.Controls.BaseWindow)
				(this.Parent as BaseWindow).KeyDown += new System.Windows.Input.KeyEventHandler(this.UserControl_KeyDown);
		}

		private void UserControl_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
		{
			// Either the left or the right Ctrl or Alt key counts. The WPF key is turned into a
			// WinForms Keys value through its virtual-key code, because ManageKeyDown takes that
			// type.
			var cntr = e.KeyboardDevice.IsKeyDown(Key.LeftCtrl) || e.KeyboardDevice.IsKeyDown(Key.RightCtrl);
			var alt = e.KeyboardDevice.IsKeyDown(Key.LeftAlt) || e.KeyboardDevice.IsKeyDown(Key.RightAlt);
			ManageKeyDown((Keys)KeyInterop.VirtualKeyFromKey(e.Key), cntr, alt);
		}

		/// <summary>
		/// Does nothing unless the DataContext is an AbsenceListViewModel, so it can be called
		/// before InitializeControl without failing.
		/// </summary>
		public void ManageKeyDown(Keys key, bool isCtrlDown, bool isAltDown)
		{
			if (this.DataContext != null && this.DataContext is PrilaDex.Payroll.Common.ApplicationLayer.Absence.Lists.ViewModels.AbsenceListViewModel)
				(this.DataContext as PrilaDex.Payroll.Common.ApplicationLayer.Absence.Lists.ViewModels.AbsenceListViewModel).ManageKeyDown(key, isCtrlDown, isAltDown);
		}
	}
}
