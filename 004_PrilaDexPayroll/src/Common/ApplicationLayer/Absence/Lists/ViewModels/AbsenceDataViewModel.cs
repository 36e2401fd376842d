/*
 * Loads absence events for a chosen set of employees and date range into EventsToDisplay, which a
 * grid shows, and keeps that list current after single absences are edited. LoadEventForEmployees
 * clears the list and calls ReadEvents. ReadEvents asks a stored procedure which employees have
 * events, then reads them one by one on a background task through ReadEmployeeInDate and posts
 * each employee's rows back through the dispatcher. Every call into the event and HR managers runs
 * on the captured SynchronizationContext through Send. An event either becomes one row directly or
 * goes to ReadExtraData, which can split it into one row per settlement entry.
 * CheckContinuityOfEvents finds the full span of adjoining instances, and RefreshData and
 * RemoveData patch the list after edits.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using DevExpress.Mvvm;
using DevExpress.Mvvm.POCO;
using Microsoft.Practices.Unity;
using PrilaDex.Administration.Interfaces;
using PrilaDex.Common.Styles.Generic.Services;
using PrilaDex.Payroll.ApplicationLayer;
using PrilaDex.Payroll.Common.ApplicationLayer.Absence.Lists.ConfigurationAndConstants;
using PrilaDex.Payroll.Common.ApplicationLayer.Absence.Lists.Events;
using PrilaDex.Payroll.Common.BusinessLayer.Absence.Lists.Models;
using PrilaDex.Payroll.Common.ApplicationLayer.Absence.Registration.ConfigurationAndConstants;
using PrilaDex.Payroll.Common.ApplicationLayer.CustomDisplayElement;
using PrilaDex.Payroll.Common.Interfaces.CustomDisplayElement;
using PrilaDex.Payroll.DAL;
using PrilaDex.Payroll.Interfaces;
using PrilaDex.Payroll.Interfaces.Business;
using PrilaDex.Payroll.Interfaces.Cpp;
using PrilaDex.Payroll.Interfaces.Services;
using Lorvomex.Common.Defs;
using Lorvomex.Common.Users;

namespace PrilaDex.Payroll.Common.ApplicationLayer.Absence.Lists.ViewModels
{
	public class AbsenceDataViewModel : CustomViewModelBase
	{
		/// <summary>
		/// Shared by every read: each use first resets it with FreeValues and SetEmpId, so its
		/// calls must not interleave; they always run inside context.Send.
		/// </summary>
		private IHRMgrUnsafe hRMgr;
		private IEventDefMgr eventDefMgr;
		protected IMainFrame mainFrame;
		protected IUnityContainer container;
		protected ICppEmployeeMgr cppEmployeeMgr; //pracownik
		private IStoredProcedureManager storedProcedureManager;

		private readonly WindowRegistrationAbsenceEvent openRegistrationAbsenceWindow;
		private readonly WindowEditAbsenceEvent openEditAbsenceWindow;

		/// <summary>
		/// Number of employees whose rows the current background run has posted; EmployeeReadStatus
		/// shows it, and both a new run and the run's continuation reset it to 0.
		/// </summary>
		private long iCountReaded = 0;
		/// <summary>
		/// Non-null while a background load owns the list. LoadEventForEmployees cancels and nulls
		/// it, and ReadEmployeeInDate treats null as a stop request when it runs for the task.
		/// </summary>
		private CancellationTokenSource cancellationTokenSource;
		/// <summary>
		/// While true, StopWaitCursors and StartWaitCursors do nothing; LoadEventForEmployees sets
		/// it only around cancelling a running load.
		/// </summary>
		private bool AreStopRead = false;
		/// <summary>
		/// Set by StartWaitCursors, so LoadEventForEmployees knows a cursor is showing and stops it
		/// before reloading.
		/// </summary>
		private bool AreWaitCursor = false;

		protected ILayoutSerializationService LayoutSerializationService => this.GetService<ILayoutSerializationService>();

		public IGridControlSafeUpdateService GridSafeUpdateService => this.GetService<IGridControlSafeUpdateService>();

		private DateTime? absenceBeginDate;
		private DateTime? absenceEndDate;

		/// <summary>
		/// Taken from the administration state manager; Send blocks the caller until the callback
		/// has run on that context, so the background task waits for each manager call.
		/// </summary>
		private SynchronizationContext context;

		/// <summary>
		/// Only stores dependencies and creates empty collections. The base is built for the
		/// AbsenceRegister element type; CustomColumnDefinition, customElementDisplays,
		/// AddCustomColumnToHrMgr and ReadCustomElements used below are inherited from it.
		/// </summary>
		public AbsenceDataViewModel(IAdministrationStateManager administrationStateManager, WindowRegistrationAbsenceEvent openRegistrationAbsenceWindow, WindowEditAbsenceEvent openEditAbsenceWindow, IHRMgrUnsafe hRMgr,
			IEventDefMgr eventDefMgr, ICppEmployeeMgr cppEmployeeMgr, IStoredProcedureManager storedProcedureManager,
			IUnityContainer container, SelectEmployeeMultiSelectionViewmodel EmpsVM, DataRangeListViewModel absencesDateRange, IMainFrame mainFrame, Common.Interfaces.CustomDisplayElement.ICustomDisplayElementRepository customDisplayElementRepository, PrilaDex.Payroll.Interfaces.Business.IElementMgrUnsafe elementMgr) : base(customDisplayElementRepository, elementMgr, Common.Interfaces.CustomDisplayElement.Enum.CustomElementTypeEnum.AbsenceRegister)
		{
			context = administrationStateManager.SyncContext;
			this.openRegistrationAbsenceWindow = openRegistrationAbsenceWindow;
			this.openEditAbsenceWindow = openEditAbsenceWindow;
			this.hRMgr = hRMgr;
			this.eventDefMgr = eventDefMgr;
			this.cppEmployeeMgr = cppEmployeeMgr;
			this.storedProcedureManager = storedProcedureManager;
			this.container = container;
			this.mainFrame = mainFrame;

			// Both collections exist before any load, so bindings and the Count checks on the
			// selection work from the start.
			EventsToDisplay = new ExtendedObservableCollection<AbsencesDisplay>();
			this.SelectedEventsToDisplay = new ExtendedObservableCollection<AbsencesDisplay>();
			this.SelectEmpsVM = EmpsVM;
			this.AbsencesDateRangeVM = absencesDateRange;

			AreStopRead = false;
			AreWaitCursor = false;
		}

		public virtual ExtendedObservableCollection<AbsencesDisplay> EventsToDisplay { get; set; }
		public virtual ExtendedObservableCollection<AbsencesDisplay> SelectedEventsToDisplay { get; set; }

		public virtual IGridControlExportService GridExportService => null;
		/// <summary>
		/// Non-empty only while AllEmployeesCount is positive; with 12 employees to read and 5
		/// done, the text carries 12 and 5. Changes are raised explicitly, never by the counters
		/// themselves.
		/// </summary>
		public virtual string EmployeeReadStatus
		{
			get
			{
				if (this.AllEmployeesCount > 0)
				{
					return $"Wszystkich pracowników {this.AllEmployeesCount}, wczytano: {this.iCountReaded}";
				}
				return string.Empty;
			}
		}

		public virtual bool CanAddAbsence { get; set; }

		public virtual SelectEmployeeMultiSelectionViewmodel SelectEmpsVM { get; set; }
		public virtual DataRangeListViewModel AbsencesDateRangeVM { get; set; }
		/// <summary>
		/// Count of selected employees the stored procedure reported as having events in range, not
		/// the size of the whole selection.
		/// </summary>
		public long AllEmployeesCount { get; private set; }

		/// <summary>
		/// Captured on the thread that constructs the view model; the background loop posts rows
		/// and status changes through it with BeginInvoke.
		/// </summary>
		private System.Windows.Threading.Dispatcher dispatcher = System.Windows.Threading.Dispatcher.FromThread(System.Threading.Thread.CurrentThread);
		/// <summary>
		/// Cache of user id to login filled by GetUserLogin; failed lookups are not stored, so they
		/// are retried on the next row.
		/// </summary>
		private Dictionary<long, string> UserLogins = new Dictionary<long, string>();

		/// <summary>
		/// Entry point for a full reload. It cancels a running load first, so that load's loop sees
		/// the field no longer equals its own source and stops posting rows.
		/// </summary>
		public void LoadEventForEmployees(DateTime? absenceBeginDate, DateTime? absenceEndDate, List<IEmplData> selectedEmployee)
		{
			if (cancellationTokenSource != null)
			{
				AreStopRead = true;
				cancellationTokenSource.Cancel(true);
				cancellationTokenSource = null;
			}
			AreStopRead = false;
			if (AreWaitCursor)
			{
				this.StopWaitCursors();
			}

			if (this.EventsToDisplay == null)
			{
				this.EventsToDisplay = new ExtendedObservableCollection<AbsencesDisplay>();
			}

			// The clear is wrapped in BeginUpdate/EndUpdate so the grid refreshes once.
			GridSafeUpdateService.BeginUpdate();
			this.EventsToDisplay.Clear();
			GridSafeUpdateService.EndUpdate();
			// The range and selection are stored even when no load starts; RefreshData and
			// HasEmployee rely on them.
			this.absenceBeginDate = absenceBeginDate;
			this.absenceEndDate = absenceEndDate;
			this.selectedEmployee = selectedEmployee;
			// A load needs a non-empty selection and both dates; otherwise the counters reset to 0
			// and the status becomes empty.
			if (selectedEmployee?.Count > 0 && absenceBeginDate.HasValue && absenceEndDate.HasValue)
			{
				ReadEvents(absenceBeginDate, absenceEndDate, selectedEmployee);
			}
			else
			{
				this.AllEmployeesCount = iCountReaded = 0;
				this.RaisePropertyChanged(x => this.EmployeeReadStatus);
			}
		}
		private List<IEmplData> selectedEmployee = new List<IEmplData>();
		/// <summary>
		/// Filters the selection on the server, then reads the remaining employees sequentially on
		/// a background task, one employee's rows at a time.
		/// </summary>
		private void ReadEvents(DateTime? absenceBeginDate, DateTime? absenceEndDate, List<IEmplData> selectedEmployee)
		{
			if (selectedEmployee?.Count > 0 && absenceBeginDate.HasValue && absenceEndDate.HasValue)
			{
				// Sends the distinct employee ids, the same definition ids SetEvent uses, and the
				// range; the result lists the ids of employees that have such events. The filter
				// below keeps the selection's own order.
				var employeeWithEventInst = storedProcedureManager.RunProcedure<int>("[KD].[kd_AbsenceList_GetEmployeesWithEvents]",
				new SqlParameter[]
				{
				StoredProcedureManager.GetTableParameter(selectedEmployee.Select(x => x.id).Distinct().ToList(), null),
				StoredProcedureManager.GetTableParameter(GetEventIdDef(), "idsDefZdarz"),
				new SqlParameter("dateBegin", absenceBeginDate.Value), new SqlParameter("dateEnd", absenceEndDate.Value)}).ToList();

				var filteredEmployee = selectedEmployee.Where(x => employeeWithEventInst.Any(y => x.id == y)).ToList();
				Random random = new Random();
				double taskid = random.NextDouble();
				if (filteredEmployee?.Count() > 0)
				{
					// Rows appear in the grid as each employee finishes, while AllEmployeesCount
					// already holds the total for the status line.
					AllEmployeesCount = filteredEmployee.Count();
					// A new background load starts only when no token source exists. The
					// continuation clears the source, if it is still this run's, once the loop
					// ends, whether it was cancelled or completed.
					if (cancellationTokenSource == null)
					{
						cancellationTokenSource = new CancellationTokenSource();
						// Local copy of this run's source; later checks compare the field against
						// it to tell whether a newer load or a cancel has replaced this run.
						var ownSource = cancellationTokenSource;
						iCountReaded = 0;
						// The token is passed to StartNew as well, so a cancel before the task
						// starts skips the body; the continuation below still runs in every
						// outcome because it has no continuation options.
						Task.Factory.StartNew(() =>
						{
							double currentTokenid = taskid;
							foreach (var employee in filteredEmployee)
							{
								if (currentTokenid != taskid)
								{
									if (cancellationTokenSource != null)
									{
										CancellationToken? token = cancellationTokenSource.Token;
									}
									else
									{
										throw new OperationCanceledException();
									}
								}

								// A cancel requested through the source, from
								// LoadEventForEmployees or OnCloseWindow, ends the loop here with
								// an OperationCanceledException.
								if (cancellationTokenSource != null)
								{
									CancellationToken? token = cancellationTokenSource.Token;
									if (cancellationTokenSource.Token.IsCancellationRequested)
									{
										cancellationTokenSource.Token.ThrowIfCancellationRequested();
									}
								}

								List<AbsencesDisplay> listOfEvents = new List<AbsencesDisplay>();
								// Reads one employee with task set to true, so ReadEmployeeInDate
								// returns early with a partial list if cancelled while reading.
								ReadEmployeeInDate(absenceBeginDate, absenceEndDate, listOfEvents, employee, true);

								if (currentTokenid != taskid)
								{
									if (cancellationTokenSource != null)
									{
										CancellationToken? token = cancellationTokenSource.Token;
									}
									else
									{
										throw new OperationCanceledException();
									}
								}

								if (cancellationTokenSource != null)
								{
									CancellationToken? token = cancellationTokenSource.Token;
									if (cancellationTokenSource.Token.IsCancellationRequested)
									{
										cancellationTokenSource.Token.ThrowIfCancellationRequested();
									}
								}
								// Rows are posted only while this run still owns the field; a
								// replaced source ends the loop instead, so rows from an old
								// selection never reach the new list.
								if (currentTokenid == taskid && cancellationTokenSource == ownSource)
								{

									dispatcher.BeginInvoke(new Action(() =>
									{
										this.EventsToDisplay.AddRange(listOfEvents);
									}));
									// Incremented on the background thread; the status change is
									// posted after it, so the UI reads the updated count.
									iCountReaded++;
									dispatcher.BeginInvoke(new Action(() =>
									{
										this.RaisePropertyChanged(x => this.EmployeeReadStatus);
									}));
									// Each employee adds a 200 ms pause, so 50 employees take at
									// least 10 seconds beyond the reads themselves.
									System.Threading.Thread.Sleep(200);
								}
								else
								{
									throw new OperationCanceledException();
								}
							}
						}, cancellationTokenSource.Token).ContinueWith(t =>
						{
							// Only the run that still owns the field resets the counters and
							// releases it; a replaced run leaves the newer run's state alone.
							if (cancellationTokenSource == ownSource)
							{
								this.AllEmployeesCount = iCountReaded = 0;
								cancellationTokenSource = null;
							}
						});
					}
				}
				else
				{
					this.AllEmployeesCount = iCountReaded = 0;
					this.RaisePropertyChanged(x => this.EmployeeReadStatus);
				}
			}
			else
			{
				this.AllEmployeesCount = iCountReaded = 0;
				this.RaisePropertyChanged(x => this.EmployeeReadStatus);
			}

		}

		/// <summary>
		/// Only requests cancellation; the field is cleared by the running task's continuation once
		/// its loop exits.
		/// </summary>
		public void OnCloseWindow()
		{
			if (cancellationTokenSource != null)
			{
				cancellationTokenSource.Cancel();
			}
		}


		/// <summary>
		/// Does nothing while AreStopRead is set; otherwise stops the main frame's wait cursor and
		/// records that none is showing.
		/// </summary>
		private void StopWaitCursors()
		{
			if (!AreStopRead)
			{
				mainFrame.StopWaitCursors();
				AreWaitCursor = false;
			}
		}

		/// <summary>
		/// Does nothing while AreStopRead is set; otherwise records the cursor and starts it on the
		/// main frame.
		/// </summary>
		private void StartWaitCursors()
		{
			if (!AreStopRead)
			{
				AreWaitCursor = true;
				mainFrame.StartWaitCursors();
			}
		}

		/// <summary>
		/// Step counter shared by GetBeginningOfEvent and GetEndOfEvent; CheckContinuityOfEvents
		/// resets it before each walk so both directions get their own limit of 35.
		/// </summary>
		public int iCountDays = 0;
		/// <summary>
		/// Loads the employee's events in range with a fresh event manager and turns each instance
		/// with both dates into a row clipped to the range. With task true, each step checks for
		/// cancellation and returns early, leaving a partial list; RefreshData passes false so no
		/// running load is needed.
		/// </summary>
		private void ReadEmployeeInDate(DateTime? absenceBeginDate, DateTime? absenceEndDate, List<AbsencesDisplay> listOfEvents, IEmplData employee, bool task)
		{
			int iCount = 0;
			try
			{
				// When reading for the background task, a null source counts as cancelled just
				// like a cancelled token.
				if (task)
				{
					if (cancellationTokenSource != null)
					{
						CancellationToken? token = cancellationTokenSource.Token;
						if (cancellationTokenSource.Token.IsCancellationRequested)
						{
							return;
						}
					}
					else
					{
						return;
					}
				}
				StopWaitCursors();
				
				IEventMgrUnsafe eventMgr = null;
				// A new event manager per call, limited to the definitions SetEvent adds, loaded
				// and counted on the synchronization context.
				context.Send(x =>
				{
					eventMgr = container.Resolve<IEventMgrUnsafe>();
					eventMgr.SetCalendar(employee.id);
					SetEvent(eventMgr);
					eventMgr.LoadEvents(absenceBeginDate.Value, absenceEndDate.Value, 2);
					iCount = eventMgr.GetCount();
				}, null);

				if (iCount > 0)
				{
					for (int i = 0; i < iCount; i++)
					{
						IEventInstance eventInstance = null;
						// Each instance is fetched through Send as well, because the event manager
						// is used only on that context.
						context.Send(x =>
						{
							eventInstance = eventMgr?.GetAt(i);
						}, null);

						if (task)
						{
							if (cancellationTokenSource != null)
							{
								CancellationToken? token = cancellationTokenSource.Token;
								if (cancellationTokenSource.Token.IsCancellationRequested)
								{
									return;
								}
							}
							else
							{
								return;
							}
						}

						if (eventInstance != null)
						{
							if (hRMgr != null)
							{
								if (eventInstance.DataOd.HasValue)
								{
									if (eventInstance.DataDo.HasValue)
									{
										// The row is sized for the custom columns, or 0 when none
										// are defined.
										AbsencesDisplay absencesDisplay = new AbsencesDisplay(employee, this.CustomColumnDefinition != null?this.CustomColumnDefinition.Count() : 0)
										{
											IdInst = eventInstance.IdInst
										};
										// Clipping to the range: for a range covering the 1st to
										// the 31st and an instance from the 25th of the previous
										// month to the 5th, the row shows the 1st to the 5th.
										DateTime dataOd = eventInstance.DataOd.Value < absenceBeginDate.Value ? absenceBeginDate.Value : eventInstance.DataOd.Value;
										DateTime dateDo = eventInstance.DataDo.Value > absenceEndDate.Value ? absenceEndDate.Value : eventInstance.DataDo.Value;
										absencesDisplay.BeginDate = dataOd;
										absencesDisplay.EndDate = dateDo;
										absencesDisplay.EventStatus = eventInstance.IsClosed ? "zrealizowane" : "niezrealizowane";
										// Format is login, comma, creation day as yyyy-MM-dd; the
										// login part is empty when the author id is 0 or the
										// lookup fails.
										absencesDisplay.AddedBy = string.Format("{0}, {1}", this.GetUserLogin(eventInstance.IdAutorUtw), eventInstance.Data_utw.ToString("yyyy-MM-dd"));
										absencesDisplay.ModifiedBy = string.Format("{0}, {1}", this.GetUserLogin(eventInstance.IdAutorMod), eventInstance.Data_mod.ToString("yyyy-MM-dd"));

										var eventName = eventDefMgr.GetEventById(eventInstance.IdDef);
										absencesDisplay.EventName = absencesDisplay.EventNameDetailed = eventName?.Nazwa;
										// Reverse lookup of the mapping's name for this definition
										// id; Key is null when no entry has that id.
										string key = AbsenceMappings.EventsIds.FirstOrDefault(x => x.Value == eventInstance.IdDef).Key;
										CheckContinuityOfEvents(absencesDisplay, eventInstance, key);
										if (task)
										{
											if (cancellationTokenSource != null)
											{
												CancellationToken? token = cancellationTokenSource.Token;
												if (cancellationTokenSource.Token.IsCancellationRequested)
												{
													return;
												}
											}
											else
											{
												return;
											}
										}

										// Definitions with HR structure data are completed and
										// added by ReadExtraData; all others are completed and
										// added here.
										if (HrValueToDisplay.HrValue.ContainsKey(key))
										{
											ReadExtraData(listOfEvents, employee, eventInstance, absencesDisplay, key, task);
										}
										else
										{
											if (eventInstance.DataOd.HasValue)
											{
												if (eventInstance.DataDo.HasValue)
												{
													if (absenceBeginDate.HasValue && absenceEndDate.HasValue)
													{
														// With bit 8192 of Flagi2 set, the row is marked as
														// set to a closed period and the billing month is
														// the month after the start, so a December start
														// shows the Polish name of January.
														if ((eventInstance.Flagi2 & 8192) == 8192)
														{
															absencesDisplay.SetToClosedPerdiod = true;
															absencesDisplay.BillingMonth = CultureInfo.CreateSpecificCulture("pl-PL").DateTimeFormat.GetMonthName((eventInstance.DataOd.Value.AddMonths(1)).Month);
														}
														else
														{
															absencesDisplay.SetToClosedPerdiod = false;
															absencesDisplay.BillingMonth = CultureInfo.CreateSpecificCulture("pl-PL").DateTimeFormat.GetMonthName(eventInstance.DataOd.Value.Month);
														}

														// A second event manager limited to this one
														// definition computes the day and hour figures for
														// the clipped span.
														context.Send(x =>
														{
															IEventMgrUnsafe eventMgr2 = container.Resolve<IEventMgrUnsafe>();
															eventMgr2.SetCalendar(employee.id);
															eventMgr2.AddEventDef(eventInstance.IdDef);
															eventMgr2.LoadEvents(dataOd, dateDo, 2);

															if (task)
															{
																if (cancellationTokenSource != null)
																{
																	CancellationToken? token = cancellationTokenSource.Token;
																	if (cancellationTokenSource.Token.IsCancellationRequested)
																	{
																		return;
																	}
																}
																else
																{
																	return;
																}
															}

															IInfoDni infoDni = null;
															eventMgr2.NumberOfDays(ref infoDni, employee.id, dataOd, dateDo, 0, false);
															if (infoDni != null)
															{
																// Days sums WolneOrazNieob and RoboczeBezNieob from
																// the day info; WorkDays is its Robocze count.
																absencesDisplay.Days = infoDni.WolneOrazNieob + infoDni.RoboczeBezNieob;
																absencesDisplay.WorkDays = infoDni.Robocze;
															}
															// With bit 32768 of Flagi1 set, hours come from the
															// instance itself, so 7 hours and 30 minutes give
															// 7.5; otherwise the manager computes working hours
															// for the row's dates.
															if ((eventInstance.Flagi1 & 32768) != 0)
															{
																absencesDisplay.WorkHours = Math.Round(eventInstance.GodzinaCzas + (eventInstance.MinutaCzas / 60d), 3);
															}
															else
															{
																absencesDisplay.WorkHours = Math.Round(eventMgr2.Godziny_pracy_w_okresie(employee.id, absencesDisplay.BeginDate, absencesDisplay.EndDate), 3);
															}
															IHRComponentUnsafe hrComponent = null;
															IHRValue value = null;

															// The HR manager is reset for this employee, given
															// the custom columns and loaded over the clipped
															// span before custom elements are copied into the
															// row.
															this.hRMgr.FreeValues();
															this.hRMgr.SetEmpId(employee.id);
															AddCustomColumnToHrMgr(this.hRMgr);
															DateTime dataOd1 = eventInstance.DataOd.Value < absenceBeginDate.Value ? absenceBeginDate.Value : eventInstance.DataOd.Value;
															DateTime dateDo1 = eventInstance.DataDo.Value > absenceEndDate.Value ? absenceEndDate.Value : eventInstance.DataDo.Value;

															this.hRMgr.LoadValues(dataOd1, dateDo1);
															if (customElementDisplays?.Count() > 0)
															{
																ReadCustomElements(absencesDisplay, this.hRMgr, ref hrComponent, ref value);
															}
														}, null);
													}
												}
											}
											if (task)
											{
												if (cancellationTokenSource != null)
												{
													CancellationToken? token = cancellationTokenSource.Token;
													if (cancellationTokenSource.Token.IsCancellationRequested)
													{
														return;
													}
												}
												else
												{
													return;
												}
											}
											// A row reaches the list only if no cancellation
											// happened while it was built.
											listOfEvents.Add(absencesDisplay);
										}
									}
								}
							}
						}
					}
				}
			}
			finally
			{
				// Runs on every exit, including the early cancellation returns.
				StartWaitCursors();
			}
		}


		/// <summary>
		/// After an absence is saved, its old rows are removed and reloaded. The reload happens
		/// only if the employee is in the current selection and the absence overlaps the
		/// current range; otherwise the old rows are only removed. The reload uses the
		/// instance's own dates, not the list range.
		/// </summary>
		public void RefreshData(IEventInstance eventInstance)
		{
			// Edits for employees outside the current selection are ignored, and their rows, if
			// any, stay.
			if (eventInstance != null && selectedEmployee.Any(x => x.id == eventInstance.IdPracownika))
			{
				if (absenceBeginDate != null && absenceEndDate != null && eventInstance.DataOd <= absenceEndDate.Value
					  && eventInstance.DataDo >= absenceBeginDate.Value)
				{
					// An instance can own several rows after ReadExtraData splits it by settlement
					// entries, so every row with that IdInst is removed.
					var chagnedData = EventsToDisplay.Where(x => x.IdInst == eventInstance.IdInst).ToList();

					if (chagnedData != null && chagnedData.Count() > 0)
					{
						GridSafeUpdateService.BeginUpdate();
						EventsToDisplay.RemoveRange(chagnedData);
						GridSafeUpdateService.EndUpdate();
					}
					// First cannot fail here, because the check above already found this employee
					// in the selection.
					var employee = selectedEmployee.Where(x => x.id == eventInstance.IdPracownika).First();
					
					List<AbsencesDisplay> listOfEvents = new List<AbsencesDisplay>();
					// The instance's own dates become the read range, but ReadExtraData still
					// clips its HR load to the stored list range.
					ReadEmployeeInDate(eventInstance.DataOd, eventInstance.DataDo, listOfEvents, employee, false);

					if (listOfEvents.Count > 0)
					{
						GridSafeUpdateService.BeginUpdate();
						EventsToDisplay.AddRange(listOfEvents);
						GridSafeUpdateService.EndUpdate();
					}
				}
				else
				{
					RemoveData(eventInstance.IdInst);
				}
			}
		}

		/// <summary>
		/// True when the id is in the selection stored by the last LoadEventForEmployees call.
		/// </summary>
		public bool HasEmployee(int empIds)
		{
			return this.selectedEmployee.Any(x => x.id == empIds);
		}

		/// <summary>
		/// Completes a row from HR data: certificate number, custom elements, then settlement
		/// entries, with all HR calls on the context. The row reaches listOfEvents only inside the
		/// settlement block, so without a "Rozliczenie" entry, or without dates, no row is added
		/// for this event.
		/// </summary>
		private void ReadExtraData(List<AbsencesDisplay> listOfEvents, IEmplData employee, IEventInstance eventInstance, AbsencesDisplay absencesDisplay, string eventName, bool task)
		{
			var hrStructureDates = HrValueToDisplay.HrValue[eventName];
			if (hrStructureDates?.Count > 0)
			{
				if (eventInstance.DataOd.HasValue)
				{
					if (eventInstance.DataDo.HasValue)
					{
						// Loads every distinct HR row definition the mapping lists, plus custom
						// columns, over the instance clipped to the stored list range.
						context.Send(x =>
						{
							this.hRMgr.FreeValues();
							this.hRMgr.SetEmpId(employee.id);
							foreach (int defId in hrStructureDates.Select(y => y.HrRowDefId).Distinct())
							{
								this.hRMgr.AddHRComponent(defId);
							}
							AddCustomColumnToHrMgr(this.hRMgr);
							DateTime dataOd = eventInstance.DataOd.Value < absenceBeginDate.Value ? absenceBeginDate.Value : eventInstance.DataOd.Value;
							DateTime dateDo = eventInstance.DataDo.Value > absenceEndDate.Value ? absenceEndDate.Value : eventInstance.DataDo.Value;
							this.hRMgr.LoadValues(dataOd, dateDo);
						}, null);

						IHRComponentUnsafe hrComponent = null;
						IHRValue hrValue = null;
						// The certificate value row is the one whose event id matches this
						// instance; Seria and Numer are joined with a comma, so "AB" and "123"
						// give "AB, 123", and either alone is used as is.
						var hrEzla = hrStructureDates.FirstOrDefault(x => x.HrRowName == "Zaświadczenie lekarskie");
						if (hrEzla != null)
						{
							context.Send(x =>
							{
								this.hRMgr.GetComponent(out hrComponent, hrEzla.HrRowDefId);

								int count = hrComponent.GetValuesCount();
								if (count > 0)
								{
									// HR value rows are indexed from 1 to count, unlike event
									// manager instances, which start at 0.
									for (int i = 1; i <= count; i++)
									{
										if (hrComponent.GetEventID(i) == eventInstance.IdInst)
										{
											var seria = hrStructureDates.FirstOrDefault(y => y.HrRowName == "Zaświadczenie lekarskie" && y.HrRowItemName == "Seria");
											hrComponent.GetValue(out hrValue, i, hrComponent.GetAttribIndexById(seria.HrRowItemDefId));
											if (hrValue != null && !string.IsNullOrEmpty(hrValue.StrValue))
											{
												absencesDisplay.MedicalCertificateNumber = hrValue.StrValue;
											}

											var numer = hrStructureDates.FirstOrDefault(y => y.HrRowName == "Zaświadczenie lekarskie" && y.HrRowItemName == "Numer");
											hrComponent.GetValue(out hrValue, i, hrComponent.GetAttribIndexById(numer.HrRowItemDefId));
											if (hrValue != null && !string.IsNullOrEmpty(hrValue.StrValue))
											{
												if (!string.IsNullOrEmpty(absencesDisplay.MedicalCertificateNumber))
												{
													absencesDisplay.MedicalCertificateNumber += ", ";
												}
												absencesDisplay.MedicalCertificateNumber += hrValue.StrValue;
											}
											// Only the first value row that matches this instance
											// is used.
											break;
										}
									}
								}
							}, null);
						}
						if (customElementDisplays?.Count() > 0)
						{
							context.Send(x =>
							{
								ReadCustomElements(absencesDisplay, this.hRMgr, ref hrComponent, ref hrValue);
							}, null);
						}
						// Each settlement value row that belongs to this instance becomes its own
						// copy of the row with the entry's dates; two matching entries give two
						// rows. With no match, or no value rows, the original row is added once.
						var hrRozliczenie = hrStructureDates.FirstOrDefault(x => x.HrRowName == "Rozliczenie");
						if (hrRozliczenie != null)
						{
							context.Send(x =>
							{
								this.hRMgr.GetComponent(out hrComponent, hrRozliczenie.HrRowDefId);
								int count = hrComponent.GetValuesCount();
								if (count > 0)
								{
									bool settled = false;
									for (int i = 1; i <= count; i++)
									{
										// A copy is made for every index but is added only when
										// the index matches the instance.
										AbsencesDisplay newAbsencesDisplay = new AbsencesDisplay(absencesDisplay);
										if (hrComponent.GetEventID(i) == eventInstance.IdInst)
										{
											// A non-zero defId makes GetHrValueFromComponent use
											// that id for the attribute index instead of a name
											// lookup.
											hrValue = GetHrValueFromComponent(hrStructureDates, hrComponent, i, "Rozliczenie", hrRozliczenie.HrRowDefId);

											if (hrValue != null)
											{
												if (hrValue.BeginDate.HasValue)
												{
													newAbsencesDisplay.BeginDate = hrValue.BeginDate.Value;
													// For closed-period instances the month shifts only
													// for an entry starting in the instance's own start
													// month: an instance starting in March with March
													// and April entries shows April for both.
													if ((eventInstance.Flagi2 & 8192) == 8192)
													{
														if (eventInstance.DataOd.HasValue && eventInstance.DataOd.Value.Year == hrValue.BeginDate.Value.Year && eventInstance.DataOd.Value.Month == hrValue.BeginDate.Value.Month)
														{
															newAbsencesDisplay.SetToClosedPerdiod = true;
															newAbsencesDisplay.BillingMonth = CultureInfo.CreateSpecificCulture("pl-PL").DateTimeFormat.GetMonthName((hrValue.BeginDate.Value.AddMonths(1)).Month);
														}
														else
														{
															newAbsencesDisplay.SetToClosedPerdiod = false;
															newAbsencesDisplay.BillingMonth = CultureInfo.CreateSpecificCulture("pl-PL").DateTimeFormat.GetMonthName(hrValue.BeginDate.Value.Month);
														}
													}
													else
													{
														newAbsencesDisplay.SetToClosedPerdiod = false;
														newAbsencesDisplay.BillingMonth = CultureInfo.CreateSpecificCulture("pl-PL").DateTimeFormat.GetMonthName(hrValue.BeginDate.Value.Month);
													}
												}
												if (hrValue.EndDate.HasValue)
												{
													newAbsencesDisplay.EndDate = hrValue.EndDate.Value;
												}
											}

											// A return in the cancellation check leaves the whole
											// Send callback, so the remaining entries and the
											// fallback row are skipped.
											var eventMgr = container.Resolve<IEventMgrUnsafe>();
											if (task)
											{
												if (cancellationTokenSource != null)
												{
													CancellationToken? token = cancellationTokenSource.Token;
													if (cancellationTokenSource.Token.IsCancellationRequested)
													{
														return;
													}
												}
												else
												{
													return;
												}
											}

											eventMgr.SetCalendar(employee.id);
											eventMgr.AddEventDef(eventInstance.IdDef);
											// Day counts and hours are computed for the settlement
											// entry's dates, using the same Flagi1 rule as
											// ReadEmployeeInDate.
											eventMgr.LoadEvents(newAbsencesDisplay.BeginDate, newAbsencesDisplay.EndDate, 2);
											IInfoDni infoDni = null;
											eventMgr.NumberOfDays(ref infoDni, employee.id, newAbsencesDisplay.BeginDate, newAbsencesDisplay.EndDate, 0, false);
											if (infoDni != null)
											{
												newAbsencesDisplay.Days = infoDni.WolneOrazNieob + infoDni.RoboczeBezNieob;
												newAbsencesDisplay.WorkDays = infoDni.Robocze;
											}
											if ((eventInstance.Flagi1 & 32768) != 0)
											{
												newAbsencesDisplay.WorkHours = Math.Round(eventInstance.GodzinaCzas + (eventInstance.MinutaCzas / 60d), 3);
											}
											else
											{
												newAbsencesDisplay.WorkHours = Math.Round(eventMgr.Godziny_pracy_w_okresie(employee.id, newAbsencesDisplay.BeginDate, newAbsencesDisplay.EndDate), 3);
											}
											hrValue = GetHrValueFromComponent(hrStructureDates, hrComponent, i, "Nazwa zdarzenia szczegółowa");
											if (hrValue != null)
											{
												// The detail is appended to the copied name, so "A"
												// with detail "B" shows "A, B".
												newAbsencesDisplay.EventNameDetailed += ", " + hrValue.StrValue;
											}

											hrValue = GetHrValueFromComponent(hrStructureDates, hrComponent, i, "% zasiłku / procent zasiłku");
											if (hrValue != null)
											{
												newAbsencesDisplay.Percent = hrValue.StrValue;
											}

											hrValue = GetHrValueFromComponent(hrStructureDates, hrComponent, i, "Kwota wynagrodzenia");
											if (hrValue != null)
											{
												newAbsencesDisplay.Amount = hrValue.Value;
											}

											hrValue = GetHrValueFromComponent(hrStructureDates, hrComponent, i, "Kod RSA");
											if (hrValue != null)
											{
												// RSA takes the numeric value as text and
												// RSADescription the text value of the same item.
												newAbsencesDisplay.RSA = hrValue.Value.ToString();
												newAbsencesDisplay.RSADescription = hrValue.StrValue;
											}
											listOfEvents.Add(newAbsencesDisplay);
											settled = true;
										}
									}
									if (!settled)
									{
										listOfEvents.Add(absencesDisplay);
									}
								}
								else
								{
									listOfEvents.Add(absencesDisplay);
								}
							}, null);
						}
					}
				}
			}
		}

		/// <summary>
		/// Reads value row j of the component. With defId 0 the attribute is found by item name,
		/// and null is returned if the name is not listed; otherwise defId is used directly as the
		/// attribute id.
		/// </summary>
		private IHRValue GetHrValueFromComponent(List<HrStructureDate> dictRozliczenie, IHRComponentUnsafe hrComponent, int j, string valueName, int defId = 0)
		{
			IHRValue value = null;
			if (defId == 0)
			{
				var rozliczenie = dictRozliczenie.FirstOrDefault(x => x.HrRowItemName == valueName);
				if (rozliczenie != null)
				{
					hrComponent.GetValue(out value, j, hrComponent.GetAttribIndexById(rozliczenie.HrRowItemDefId));
				}
			}
			else
			{
				hrComponent.GetValue(out value, j, hrComponent.GetAttribIndexById(defId));
			}
			return value;
		}
	  
		/// <summary>
		/// For definitions listed in ContinuityOfEvents, widens the row's instance dates to the
		/// span of adjoining instances of the same definition; the flag decides whether non-working
		/// days between them may be crossed. Other definitions keep their own dates.
		/// </summary>
		private void CheckContinuityOfEvents(AbsencesDisplay absencesDisplay, IEventInstance eventInstance, string eventName)
		{
			context.Send(x =>
			{
				if (absencesDisplay != null && eventInstance != null)
				{
					if (eventInstance.DataOd.HasValue)
					{
						if (eventInstance.DataDo.HasValue)
						{
							if (HrValueToDisplay.ContinuityOfEvents.ContainsKey(eventName))
							{
								bool breakWhenWorkingDay = HrValueToDisplay.ContinuityOfEvents[eventName];
								iCountDays = 0;
								DateTime dataOd = GetBeginningOfEvent(eventInstance, breakWhenWorkingDay, eventInstance.DataOd.Value.AddDays(-1));
								absencesDisplay.BeginInstDate = dataOd;
								iCountDays = 0;
								DateTime dataDo = GetEndOfEvent(eventInstance, breakWhenWorkingDay, eventInstance.DataDo.Value.AddDays(1));
								absencesDisplay.EndInstDate = dataDo;
							}
							else
							{
								absencesDisplay.BeginInstDate = eventInstance.DataOd;
								absencesDisplay.EndInstDate = eventInstance.DataDo;
							}
						}
					}
				}
			}, null);

		}

		/// <summary>
		/// Probes the single day dataOd for an instance of the same definition; finding one
		/// recurses from the day before that instance's start. With nothing found and the flag set,
		/// a free day moves the probe one day back with the same anchor, while a working day or 35
		/// counted steps stops. The limit is checked only when the probed day has no instance.
		/// </summary>
		private DateTime GetBeginningOfEvent(IEventInstance eventInstance, bool breakWhenWorkingDay, DateTime dataOd)
		{
			var eventMgr = container.Resolve<IEventMgrUnsafe>();
			eventMgr.SetCalendar(eventInstance.IdPracownika);
			eventMgr.AddEventDef(eventInstance.IdDef);
			eventMgr.LoadEvents(dataOd, dataOd, 2);
			int count = eventMgr.GetCount();
			if (count > 0)
			{
				for (int i = 0; i < count; i++)
				{
					IEventInstance previousEvent = eventMgr.GetAt(i);
					if (previousEvent != null)
					{
						if (previousEvent.DataOd.HasValue)
						{
							iCountDays++;
							// The first instance with a start date on the probed day becomes the
							// new anchor; later ones are not examined.
							return GetBeginningOfEvent(previousEvent, breakWhenWorkingDay, previousEvent.DataOd.Value.AddDays(-1));
						}
					}
				}
				return eventInstance.DataOd.Value;
			}
			else
			{
				if (breakWhenWorkingDay)
				{
					IInfoDni infoDni = null;
					// Day info for the single probed day decides whether the walk may pass it.
					eventMgr.NumberOfDays(ref infoDni, (int)eventInstance.IdPracownika, dataOd, dataOd, 0, false);

					if (infoDni != null)
					{
						if (infoDni.Robocze > 0 || iCountDays >= 35)
						{
							return eventInstance.DataOd.Value;
						}
						else
						{
							if (infoDni.Wolne > 0 || infoDni.WolneBezNieob > 0 || infoDni.WolneOrazNieob > 0)
							{
								iCountDays++;
								return GetBeginningOfEvent(eventInstance, breakWhenWorkingDay, dataOd.AddDays(-1));
							}
						}
					}
					return eventInstance.DataOd.Value;
				}
				else
				{
					return eventInstance.DataOd.Value;
				}
			}
		}

		/// <summary>
		/// Mirror of GetBeginningOfEvent: probes the day after the end, follows the first instance
		/// found to its end date, and crosses free days only when the flag is set, up to 35 counted
		/// steps.
		/// </summary>
		private DateTime GetEndOfEvent(IEventInstance eventInstance, bool breakWhenWorkingDay, DateTime dataDo)
		{
			var eventMgr = container.Resolve<IEventMgrUnsafe>();
			eventMgr.SetCalendar(eventInstance.IdPracownika);
			eventMgr.AddEventDef(eventInstance.IdDef);
			eventMgr.LoadEvents(dataDo, dataDo, 2);
			int count = eventMgr.GetCount();

			if (count > 0)
			{
				for (int i = 0; i < count; i++)
				{
					IEventInstance nextEvent = eventMgr.GetAt(i);
					if (nextEvent != null)
					{
						if (nextEvent.DataDo.HasValue)
						{
							iCountDays++;
							return GetEndOfEvent(nextEvent, breakWhenWorkingDay, nextEvent.DataDo.Value.AddDays(1));
						}
					}
				}
				return eventInstance.DataDo.Value;
			}
			else
			{
				if (breakWhenWorkingDay)
				{
					IInfoDni infoDni = null;
					eventMgr.NumberOfDays(ref infoDni, (int)eventInstance.IdPracownika, dataDo, dataDo, 0, false);

					if (infoDni != null)
					{
						if (infoDni.Robocze > 0 || iCountDays >= 35)
						{
							return eventInstance.DataDo.Value;
						}
						else
						{
							if (infoDni.Wolne > 0 || infoDni.WolneBezNieob > 0 || infoDni.WolneOrazNieob > 0)
							{
								iCountDays++;
								return GetEndOfEvent(eventInstance, breakWhenWorkingDay, dataDo.AddDays(1));
							}
						}
					}
					return eventInstance.DataDo.Value;
				}
				else
				{
					return eventInstance.DataDo.Value;
				}
			}
		}

		/// <summary>
		/// Removes every row of the instance in one grid update; an unknown id leaves the list
		/// unchanged.
		/// </summary>
		public void RemoveData(long idInsta)
		{
			var result = this.EventsToDisplay.Where(x => x.IdInst == idInsta).ToList();
			if (result != null && result.Count() > 0)
			{
				GridSafeUpdateService.BeginUpdate();
				EventsToDisplay.RemoveRange(result);
				GridSafeUpdateService.EndUpdate();
			}
		}

		/// <summary>
		/// Returns the cached login for positive ids, fetching and caching it on first use; ids of
		/// 0 or below and failed lookups give an empty string.
		/// </summary>
		private string GetUserLogin(long userId)
		{
			if (userId > 0)
			{
				if (this.UserLogins.ContainsKey(userId))
				{
					return this.UserLogins[userId];
				}
				else
				{
					CResult result = new CResult("Pobranie danych użytkownika");
					IIdentifier id = new CIdentifier((int)userId, Guid.Empty);
					IUser user;
					result.Add(FUsers.GetUser(id, out user));

					if (result.Error)
					{
						return string.Empty;
					}

					this.UserLogins.Add(userId, user.LoginName);
					return user.LoginName;
				}

			}
			return string.Empty;
		}

		/// <summary>
		/// Adds every mapped definition except the "Urlop wypoczynkowy planowany" key, the same set
		/// GetEventIdDef sends to the stored procedure, so the server filter and the per-employee
		/// load agree.
		/// </summary>
		public void SetEvent(IEventMgrUnsafe eventMgr)
		{
			foreach (KeyValuePair<string, int> keyValuePair in AbsenceMappings.EventsIds)
			{
				if (keyValuePair.Key != "Urlop wypoczynkowy planowany")
				{
					eventMgr.AddEventDef(keyValuePair.Value);
				}
			}
		}

		private List<int> GetEventIdDef()
		{
			List<int> eventIds = new List<int>();
			foreach (KeyValuePair<string, int> keyValuePair in AbsenceMappings.EventsIds)
			{
				if (keyValuePair.Key != "Urlop wypoczynkowy planowany")
				{
					eventIds.Add(keyValuePair.Value);
				}
			}
			return eventIds;
		}

		public bool CanDisplayEmployee()
		{
			return this.SelectedEventsToDisplay?.Count == 1;
		}
		/// <summary>
		/// Opens employee data only for exactly one selected row with a positive employee id.
		/// </summary>
		public virtual void DisplayEmployee()
		{
			int? currentEmployee = 0;
			if (this.SelectedEventsToDisplay?.Count == 1)
			{
				var employeeEvent = this.SelectedEventsToDisplay.FirstOrDefault();
				currentEmployee = employeeEvent?.id;
			}
			if (currentEmployee.HasValue && currentEmployee.Value > 0)
			{
				this.cppEmployeeMgr?.ShowEmployeData(currentEmployee.Value, 2);
			}
		}

		public virtual void MouseDblClick()
		{
			this.EditAbsence();
		}
		/// <summary>
		/// Returns 0 unless exactly one row is selected, so the registration windows then open
		/// without a preselected employee.
		/// </summary>
		public long GetSelectedEmployeeID()
		{
			long currentEmployee = 0;
			if (this.SelectedEventsToDisplay?.Count == 1)
			{
				var employeeEvent = this.SelectedEventsToDisplay.FirstOrDefault();
				if (employeeEvent != null)
				{
					currentEmployee = employeeEvent.id;
				}
			}
			return currentEmployee;
		}

		public long GetSelectedEventID()
		{
			long currentEmployee = 0;
			if (this.SelectedEventsToDisplay?.Count == 1)
			{
				var employeeEvent = this.SelectedEventsToDisplay.FirstOrDefault();
				if (employeeEvent != null)
				{
					currentEmployee = employeeEvent.IdInst;
				}
			}
			return currentEmployee;
		}

		public virtual void AddHolidayLeaves()
		{
			this.openRegistrationAbsenceWindow?.Invoke(RegistrationTab.HolidaysRegisterTab, this.GetSelectedEmployeeID());
		}
		public virtual void AddLeaveRelatedToParenthood()
		{
			this.openRegistrationAbsenceWindow?.Invoke(RegistrationTab.ParenthoodRegisterTab, this.GetSelectedEmployeeID());
		}
		public virtual void AddDiseases()
		{
			this.openRegistrationAbsenceWindow?.Invoke(RegistrationTab.IllnessRegisterTab, this.GetSelectedEmployeeID());
		}
		public virtual void AddOther()
		{
			this.openRegistrationAbsenceWindow?.Invoke(RegistrationTab.OthersRegisterTab, this.GetSelectedEmployeeID());
		}

		public void AddAlltypes()
		{
			this.openRegistrationAbsenceWindow?.Invoke(RegistrationTab.AllTypeRegisterTab, this.GetSelectedEmployeeID());
		}


		/// <summary>
		/// Opens the edit window only when exactly one row is selected and its instance id is
		/// positive.
		/// </summary>
		public virtual void EditAbsence()
		{
			long idInst = this.GetSelectedEventID();
			if (idInst > 0)
			{
				this.openEditAbsenceWindow?.Invoke(idInst);
			}
		}

		/// <summary>
		/// Also copies the result into CanAddAbsence as a side effect.
		/// </summary>
		public bool CanEditAbsence()
		{
			CanAddAbsence = this.SelectedEventsToDisplay?.Count == 1;
			return this.SelectedEventsToDisplay?.Count == 1;
		}

		/// <summary>
		/// Restores the saved grid layout; any exception is ignored and the grid keeps its default
		/// layout.
		/// </summary>
		public void GridInitialized()
		{
			try
			{
				this.LayoutSerializationService.Deserialize(Absence.Default.AbsenceDataGridLayout);
			}
			catch (Exception)
			{

			}
		}

		/// <summary>
		/// Saves the grid layout into settings; failures are ignored so closing always continues.
		/// </summary>
		public virtual void Closing()
		{
			try
			{
				Absence.Default.AbsenceDataGridLayout = this.LayoutSerializationService.Serialize();
				Absence.Default.Save();
			}
			catch (Exception)
			{

			}
		}
	}
}
