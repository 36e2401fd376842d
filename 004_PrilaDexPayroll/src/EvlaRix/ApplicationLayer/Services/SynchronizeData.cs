/*
 * Moves employee and absence data in both directions between the local payroll database and a web
 * service reached through IWebApiConnectionService. Export reads the ids and GUIDs buffered in the
 * event-definition repository. It sends new employees, then events, event removals, employee
 * removals and leave entitlements, in that order, and clears most buffered entries only at the end
 * and only if no step failed. Import fetches holidays from the service into an import buffer and
 * applies removals and additions to the calendar on the WPF dispatcher thread. It queues failed
 * items and changed balances back for export and returns display rows plus the ids of employees
 * whose balances should be sent. Initialize must run before either, because the web service is not
 * a constructor argument.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using Newtonsoft.Json;
using PrilaDex.Common.Tools;
using PrilaDex.Payroll.Absences.Definitions;
using PrilaDex.Payroll.ApplicationLayer;
using PrilaDex.Payroll.ApplicationLayer.BusinessLogicMethods;
using PrilaDex.Payroll.BusinessLayer;
using PrilaDex.PIT.ApplicationLayer;
using PrilaDex.Payroll.EvlaRix.ApplicationLayer.Interfaces;
using PrilaDex.Payroll.EvlaRix.ApplicationLayer.SQLSynchronizationSP;
using PrilaDex.Payroll.EvlaRix.BusinessLayer;
using PrilaDex.Payroll.EvlaRix.BusinessLayer.Entities;
using PrilaDex.Payroll.EvlaRix.BusinessLayer.EvlaRixObject;
using PrilaDex.Payroll.EvlaRix.Interfaces;
using PrilaDex.Payroll.EvlaRix.Interfaces.Enums;
using PrilaDex.Payroll.Interfaces;
using PrilaDex.Payroll.Interfaces.Attributes;
using PrilaDex.Payroll.Interfaces.Business;
using PrilaDex.Payroll.Interfaces.Cpp;

namespace PrilaDex.Payroll.EvlaRix.ApplicationLayer.Services
{
    /// <summary>
    /// State that lasts from run to run lives in the repositories, not in this class: each export
    /// or import call re-reads what is still pending and builds its working lists locally.
    /// </summary>
    public class SynchronizeData : ISynchronizeData, IDisposable
    {
        /// <summary>
        /// Source of active employees, e-mails, positions, events, event display data and leave
        /// balances read from the local SQL database.
        /// </summary>
        private IHRSysConnectionServiceToSql iEvlaRixConnectionServiceToSql;
        /// <summary>
        /// Holds the export buffer, with entries tagged by SynchronizationItemType (Employee ids,
        /// Events ids and GUIDs, EmployeeBalanceChanged ids), and the import buffer of holidays
        /// serialized to JSON.
        /// </summary>
        private IEventDefinitionRepository iEventDefinitionRepository;
        /// <summary>
        /// Tracks which employees are synchronized and active at the service, and which of them the
        /// service should drop.
        /// </summary>
        private IEmployeesInfoRepository iEmployeesInfoRepository;
        /// <summary>
        /// Consulted only at the end of a successful export, to finish the service-side instance
        /// initialization.
        /// </summary>
        private IRequestDataRepository requestDataRepository;
        /// <summary>
        /// Set only by Initialize. ImportAllData and several calls in ExportAllDataFromBuffer use
        /// it without a null check.
        /// </summary>
        private IWebApiConnectionService iWebApiConnectionService;
        /// <summary>
        /// Adds and removes calendar absences by event GUID; it is called only inside
        /// Dispatcher.Invoke blocks.
        /// </summary>
        private IImportAbsence importAbsence;
        private IImportHRValue importHRValue;
        /// <summary>
        /// Lists the employees the current user has permission to. An employee missing from this
        /// list changes the wording of error rows but does not block anything.
        /// </summary>
        private ICppEmployeeMgr employeeMgr;
        /// <summary>
        /// Keeps the start of the next import window between runs.
        /// </summary>
        private ISettingsSafe iSettingsSafe;

        /// <summary>
        /// Only stores the dependencies; no database or service call happens here.
        /// </summary>
        public SynchronizeData(ISettingsSafe iSettingsSafe, IHRSysConnectionServiceToSql iEvlaRixConnectionServiceToSql, IEventDefinitionRepository iEventDefinitionRepository
                               , IImportAbsence importAbsence, IImportHRValue importHRValue, ICppEmployeeMgr employeeMgr, IEmployeesInfoRepository iEmployeesInfoRepository, IRequestDataRepository iRequestDataRepository)
        {
            this.iEvlaRixConnectionServiceToSql = iEvlaRixConnectionServiceToSql;
            this.iEventDefinitionRepository = iEventDefinitionRepository;
            this.importAbsence = importAbsence;
            this.importHRValue = importHRValue;
            this.employeeMgr = employeeMgr;
            this.iSettingsSafe = iSettingsSafe;
            this.iEmployeesInfoRepository = iEmployeesInfoRepository;
            this.requestDataRepository = iRequestDataRepository;
        }

        #region Interface ISynchronizeData

        /// <summary>
        /// Has to be called before ImportAllData or ExportAllDataFromBuffer. Calling it again
        /// replaces the service used by later runs.
        /// </summary>
        public void Initialize(IWebApiConnectionService iWebApiConnectionService)
        {
            this.iWebApiConnectionService = iWebApiConnectionService;
        }


        /// <summary>
        /// Queues every active employee for a full resend by putting their ids into the export
        /// buffer as Employee; the next ExportAllDataFromBuffer uploads them. A null or empty
        /// result queues nothing, because a null Count compares as false.
        /// </summary>
        public void SetToSynchronizeAllEmployees()
        {
            List<IEmployeesSqlResultData> ids = iEvlaRixConnectionServiceToSql.GetAllActiveEmployees();

            if (ids?.Count > 0)
            {
                iEventDefinitionRepository.AddNewIDToExport(ids.Select(x => x.Idpracownika).ToList(), SynchronizationItemType.Employee);
            }
        }

        /// <summary>
        /// Queues every employee event in the export buffer as Events, so the next export run
        /// resends them all. A null or empty result queues nothing.
        /// </summary>
        public void SetToSynchronizeAllEmployeesEvents()
        {
            List<IEventSqlResultData> guids = iEvlaRixConnectionServiceToSql.GetAllEmployeesEventsIDs();

            if (guids?.Count > 0)
            {
                iEventDefinitionRepository.AddNewEventToExport(guids, SynchronizationItemType.Events);
            }
        }

        /// <summary>
        /// Puts GUIDs into the export buffer as Events. ImportAllData uses it for holidays that
        /// failed to import, so the next export run handles them together with the other buffered
        /// event GUIDs.
        /// </summary>
        private void SetToRemoveEventsGuids(List<Guid> listGuids)
        {
            if (listGuids?.Count > 0)
            {
                iEventDefinitionRepository.AddNewEventToExport(listGuids, SynchronizationItemType.Events);
            }
        }

        /// <summary>
        /// Builds a service user for each id and sends the complete ones in one batch. Returns true
        /// only when a batch was sent and the reply was not 200. Returns false when the batch went
        /// through or nothing could be sent. It changes the caller's collections: inactive ids go
        /// to listEmployeesRemove, incomplete ids are removed from listEmployeesIds, sent ids go to
        /// listIDsEmployeesBalanceToSend, and each incomplete employee gets at most one row in
        /// displayList.
        /// </summary>
        private async Task<bool> AddNewEmployee(List<int> listEmployeesIds, List<IHRsysUserIdentifier> listEmployeesRemove, HashSet<int> listIDsEmployeesBalanceToSend, List<IImportFromEvlaRixItemDisplay> displayList)
        {
            // All four lookups are loaded once, before the loop, so each id below is matched in
            // memory rather than queried one by one.
            List<SqlResultIntString> listMails = iEvlaRixConnectionServiceToSql.GetMailForEmployees();

            List<SqlResultIntString> listPosition = iEvlaRixConnectionServiceToSql.GetPositionForEmployees();

            List<IEmployeesSqlResultData> listEmployees = iEvlaRixConnectionServiceToSql.GetAllActiveEmployees();

            List<IEmplData> listEmplWithPermission = employeeMgr.GetAllEmployess();

            List<Int32> notExportedEmployees = new List<Int32>();
            // ReSharper disable once SuggestVarOrType_Elsewhere

            List<IHRsysUser> listEmployeesExport = new List<IHRsysUser>();

            // Pairs each id with its end date. The repository receives these pairs only after the
            // service accepts the batch.
            List<Tuple<Int32, DateTime?>> listEmployeeSynchronized = new List<Tuple<Int32, DateTime?>>();

            foreach (Int32 id in listEmployeesIds)
            {
                // Identifier holds the numeric id as text; the success branch parses it back with
                // Int32.Parse to queue the balance.
                EvlaRixUser user = new EvlaRixUser
                {
                    Identifier = id.ToString()
                };

                // An id with no active-employee row is not sent; the else branch at the end of the
                // loop schedules its removal at the service instead.
                IEmployeesSqlResultData emplForCurrentIdFromSQL = listEmployees.FirstOrDefault(y => y.Idpracownika == id);

                if (emplForCurrentIdFromSQL != null)
                {
                    user.FirstName = emplForCurrentIdFromSQL.Imie1;
                    user.LastName = emplForCurrentIdFromSQL.Nazwisko;
                    // Null when Initialize has not run.
                    user.Timestamp = iWebApiConnectionService?.GetTimeParameter();
                    user.Email = listMails.FirstOrDefault(y => y.Id == id)?.Value;
                    user.Position = listPosition.FirstOrDefault(y => y.Id == id)?.Value;

                    // An empty e-mail counts as valid here, so the description below reports it as
                    // missing rather than malformed.
                    bool validEmail = true;

                    if (!string.IsNullOrEmpty(user.Email))
                    {
                        validEmail = user.Email.isValidEmail();
                    }


                    // All three conditions must hold. Otherwise the employee is held back and a
                    // row explains why.
                    if (!string.IsNullOrEmpty(user.Email) && validEmail && !string.IsNullOrEmpty(user.Position))
                    {
                        listEmployeesExport.Add(user);
                        listEmployeeSynchronized.Add(new Tuple<int, DateTime?>(id, emplForCurrentIdFromSQL.EndDate));
                    }
                    else
                    {
                        // Collected so these ids can be taken out of listEmployeesIds after the
                        // loop.
                        notExportedEmployees.Add(id);

                        String employeeName = user.LastName + " " + user.FirstName;

                        // At most one missing-attribute row per employee name, because
                        // AddNewEmployee can run twice in one export with the same displayList.
                        if (displayList.FirstOrDefault(z => string.Equals(z.ItemTypeName, ImportTypeName.EmployeeAttributeMissing.GetDescription()) && string.Equals(z.EmployeeName, employeeName)) == null)
                        {
                            ImportFromEvlaRixItemDisplay display = new ImportFromEvlaRixItemDisplay();
                            display.ItemTypeName = ImportTypeName.EmployeeAttributeMissing.GetDescription();
                            display.EmployeeName = employeeName;
                            System.Text.StringBuilder description = new System.Text.StringBuilder();

                            // How the description is chosen: with no permission row the text is
                            // the no-HR-data message, whatever else is wrong. An invalid e-mail
                            // with an empty position gives the bad e-mail text followed by the
                            // missing position. An empty e-mail with an empty position lists both
                            // as missing.
                            if (listEmplWithPermission.FirstOrDefault(z => z.id == id) == null)
                            {
                                description.Append("Brak danych kadrowych");
                            }
                            else
                            {
                                if (!validEmail)
                                {
                                    description.Append("Niepoprawny ‘e-mail pracownika’.");
                                    
                                    if (string.IsNullOrEmpty(user.Position))
                                    {
                                        description.Append(" Brakujące dane kadrowe: ");

                                        description.Append("‘stanowisko’");
                                    }
                                }
                                else
                                {
                                    description.Append("Brakujące dane kadrowe: ");

                                    // Reached with an e-mail that is either empty or valid. An
                                    // empty one is listed first, then the position if it is also
                                    // empty; a valid e-mail means only the position can be
                                    // missing.
                                    if (string.IsNullOrEmpty(user.Email))
                                    {
                                        description.Append("‘e-mail pracownika’");

                                        if (string.IsNullOrEmpty(user.Position))
                                        {
                                            description.Append(",‘stanowisko’");
                                        }
                                    }
                                    else
                                    {
                                        description.Append("‘stanowisko’");
                                    }
                                }


                            }

                            display.Description = description.ToString();

                            displayList.Add(display);
                        }
                    }
                }
                else
                {
                    // The employee is no longer active locally, so the caller asks the service to
                    // remove it.
                    listEmployeesRemove.Add(new EvlaRixUserIdentifier
                    {
                        Identifier = user.Identifier
                    });
                }
            }

            // ReSharper disable once SuggestVarOrType_SimpleTypes
            if (notExportedEmployees?.Count > 0)
            {
                // Held-back ids taken out of the caller's list stay in the export buffer.
                // ExportAllDataFromBuffer clears only the ids left in this list, so these
                // employees are tried again on a later run.
                listEmployeesIds.RemoveAll(x => notExportedEmployees.Contains(x));
            }


            if (listEmployeesExport?.Count > 0)
            {
                // One request carries the whole batch.
                IAPIResponseObject<object, object> responseAddUsers = await iWebApiConnectionService?.SendEmployeesDataAsync(listEmployeesExport.ToArray());

                // Only a 200 reply marks the employees as synchronized and queues their balances.
                // Any other reply, or a null one, returns true, and the caller then skips its
                // later web calls.
                if (responseAddUsers?.StatusCode == 200)
                {
                    iEmployeesInfoRepository.AddEmployeeAsSynchronize(listEmployeeSynchronized);

                    foreach (IHRsysUser identifier in listEmployeesExport)
                    {
                        listIDsEmployeesBalanceToSend.Add(Int32.Parse(identifier.Identifier));
                    }
                }
                else
                {
                    return true;
                }
            }

            return false;
        }

        //Methods to Export
        public async Task ExportAllDataFromBuffer(HashSet<Int32> listBalanceToSendAfterImport, List<IImportFromEvlaRixItemDisplay> displayList)
        {
            // Once hasError is true, every remaining web call is skipped, and so is the buffer
            // clearing at the end, so the same entries are sent again on the next run. A null
            // displayList is replaced with a local list so the steps below can add rows without
            // null checks.
            if (displayList == null)
            {
                displayList = new List<IImportFromEvlaRixItemDisplay>();
            }

            // The copy keeps the caller's set unchanged. This set collects each employee whose
            // leave balance is resent at the end: imported ones, newly uploaded employees, owners
            // of sent or removed events, and buffered balance changes.
            HashSet<Int32> listIDsEmployeesBalanceToSend = new HashSet<Int32>(listBalanceToSendAfterImport);

            Boolean hasError = false;

            List<IHRsysUserIdentifier> listEmployeesRemove = new List<IHRsysUserIdentifier>();

            // Buffered employee ids. AddNewEmployee may shrink this list, and only the ids left in
            // it are cleared from the buffer at the end.
            List<Int32> listEmplyeesIds = iEventDefinitionRepository.GetIdsListToExport(SynchronizationItemType.Employee);

            // Adding Employees
            if (listEmplyeesIds?.Count > 0)
            {
                hasError = await AddNewEmployee(listEmplyeesIds, listEmployeesRemove, listIDsEmployeesBalanceToSend, displayList);
            }

            // Adding Events

            // ReSharper disable once SuggestVarOrType_Elsewhere
            List<IHRsysEventData> listEventsToSend = new List<IHRsysEventData>();

            // Each item pairs an event GUID to remove at the service with its owner's id.
            List<Tuple<Guid, Int32>> listEventGUIDsToRemove = new List<Tuple<Guid, Int32>>();

            // Buffered event ids. When there are none, both sending events and removing events are
            // skipped for this run.
            List<Int32> listEventsIds = iEventDefinitionRepository.GetIdsListToExport(SynchronizationItemType.Events);


            // The whole event section, removals included, is skipped after a failed employee
            // upload.
            if (!hasError && listEventsIds?.Count > 0)
            {
                List<ISQLEventDataToSend> listEvents = iEvlaRixConnectionServiceToSql.GetAllEmployeesEvents(listEventsIds);

                if (listEvents?.Count > 0)
                {
                    // Maps each SQL row to a service event. Both dates go through GetTimeParameter
                    // and are parsed as Int32, and the entitlements are converted to float.
                    listEventsToSend.AddRange(listEvents.Select(x => new EvlaRixEventData
                    {
                        userIdentifier = x.UserIdentifier.ToString(),
                        holidayIdentifier = x.HolidayIdentifier.ToString(),
                        Type = x.Type,
                        dateFrom = Int32.Parse(iWebApiConnectionService.GetTimeParameter(x.DateFrom)),
                        dateTo = Int32.Parse(iWebApiConnectionService.GetTimeParameter(x.DateTo)),
                        Entitlement1 = Convert.ToSingle(x.Entitlement1),
                        Entitlement2 = Convert.ToSingle(x.Entitlement2)
                    }));

                    // Events whose type is 0 are not sent. Their GUIDs leave the export buffer
                    // right away, even if a later step of this run fails.
                    List<IHRsysEventData> eventRemoveList = listEventsToSend.Where(x => x.type == 0).ToList();

                    if (eventRemoveList?.Count > 0)
                    {
                        iEventDefinitionRepository.RemoveExportGUIDsWithType(eventRemoveList.Select(x => new Guid(x.holidayIdentifier)).ToList(), SynchronizationItemType.Events);
                        listEventsToSend.RemoveAll(x => x.type == 0);
                    }

                    if (iWebApiConnectionService != null)
                    {
                        if (listEventsToSend?.Count > 0)
                        {
                            // Employees the repository reports as synchronized and active.
                            List<int> listIdentifierEmployee = iEmployeesInfoRepository.GetEmployeeSynchronizedAndActive();

                            // Owners of events that are not in that list are uploaded first, each
                            // id once. For example, events for ids 5, 5 and 9 with only 9 listed
                            // lead to uploading id 5 a single time.
                            List<Int32> listUserIdentifaerNotInCache = listEventsToSend.Select(x => Int32.Parse(x.userIdentifier)).ToList().Where(x => !listIdentifierEmployee.Any(y => y == x)).Distinct().ToList();

                            if (listUserIdentifaerNotInCache?.Count > 0)
                            {
                                // Uses the same displayList and balance set as the first call. A
                                // failed upload here cancels the event send below.
                                hasError = await AddNewEmployee(listUserIdentifaerNotInCache, listEmployeesRemove, listIDsEmployeesBalanceToSend, displayList);
                            }
                            // Ponownie pobieram z cache, ponieważ tutaj już zostaną dodani nowi pracownicy utworzeni przez komponent Synchronizacji, co w po poprzednim zabraniu z cache nie było
                            List<int> listIdentifierEmployee2 = iEmployeesInfoRepository.GetEmployeeSynchronizedAndActive();
                            // Events whose owner is still not synchronized, because it was held
                            // back or its upload failed, are dropped from this send. Only sent
                            // GUIDs are cleared at the end, so these events stay buffered.
                            listEventsToSend = listEventsToSend.Where(w => listIdentifierEmployee2.Contains(Int32.Parse(w.userIdentifier))).ToList();

                            if (!hasError)
                            {
                                if (listEventsToSend?.Count > 0)
                                {
                                    // One request carries all remaining events. A 200 reply queues
                                    // each owner's balance for resending.
                                    IAPIResponseObject<object, object> setHolidayResponse = await iWebApiConnectionService?.SetHoliday(listEventsToSend.ToArray());

                                    if (setHolidayResponse?.StatusCode == 200)
                                    {
                                        foreach (IHRsysEventData arr in listEventsToSend)
                                        {
                                            Int32 v = 0;

                                            // TryParse skips an identifier that is not numeric
                                            // instead of throwing.
                                            if (Int32.TryParse(arr.userIdentifier, out v))
                                            {
                                                listIDsEmployeesBalanceToSend.Add(v);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        hasError = true;
                                    }
                                }
                            }
                        }
                    }

                }
                // Removing Event from web
                listEventGUIDsToRemove = iEventDefinitionRepository.GetGuidsListToExport(SynchronizationItemType.Events);

                // These are employee ids still buffered, minus the ids this run kept for upload,
                // which leaves the held-back ones and any queued since the run began. Buffered
                // removals owned by them (Item2) are filtered out and stay buffered. Example:
                // buffer [3, 7] at the start, 7 held back, so listEmplyeesIds becomes [3].
                // Re-reading gives [3, 7], which minus [3] leaves [7], so removals for employee 7
                // wait.
                List<int> listEmplyeesIdsNotAdded = iEventDefinitionRepository.GetIdsListToExport(SynchronizationItemType.Employee);

                if (listEmplyeesIdsNotAdded?.Count > 0)
                {
                    if (listEmplyeesIds?.Count > 0)
                    {
                        listEmplyeesIdsNotAdded.RemoveAll(x => listEmplyeesIds.Contains(x));
                    }

                    if (listEmplyeesIdsNotAdded?.Count > 0)
                    {
                        listEventGUIDsToRemove = listEventGUIDsToRemove.Where(w => !listEmplyeesIdsNotAdded.Contains(w.Item2)).ToList();
                    }
                }


                // Removal runs only if nothing has failed so far.
                if (!hasError)
                {
                    if (listEventGUIDsToRemove?.Count > 0)
                    {
                        // A GUID of an event that still exists here is not removed: one sent in
                        // this run, so the service does not delete what was just uploaded, and one
                        // held back for its owner, so it stays buffered for a later run.
                        listEventGUIDsToRemove.RemoveAll(x => listEvents.Any(y => y.HolidayIdentifier == x.Item1));

                        if (listEventGUIDsToRemove.Count > 0)
                        {
                            // Each GUID becomes a holiday identifier. Its owner id, when positive,
                            // is queued for a balance resend.
                            HashSet<IHRsysHolidayIdentifier> list = new HashSet<IHRsysHolidayIdentifier>();

                            foreach (Tuple<Guid, Int32> tuple in listEventGUIDsToRemove)
                            {
                                EvlaRixHolidayIdentifier event1 = new EvlaRixHolidayIdentifier
                                {
                                    holidayIdentifier = tuple.Item1.ToString()
                                };
                                list.Add(event1);

                                if (tuple.Item2 > 0)
                                {
                                    listIDsEmployeesBalanceToSend.Add(tuple.Item2);
                                }
                            }

                            if (list?.Count > 0)
                            {
                                // A single request removes all of them. A non-200 or null reply
                                // marks the run as failed.
                                IAPIResponseObject<object, object> responseStatusRemoveEvent = await iWebApiConnectionService?.RemoveHoliday(list.ToList().ToArray());

                                if (responseStatusRemoveEvent?.StatusCode != 200)
                                {
                                    hasError = true;
                                }
                            }
                        }
                    }
                }
            }

            // Removing Employees

            List<int> listEmployeeToRemove = iEmployeesInfoRepository.GetNeededEmployeeToRemove();
            // Employees the repository flags for removal are added to those AddNewEmployee found
            // inactive during either of its calls.
            if (listEmployeeToRemove?.Count > 0)
            {
                List<EvlaRixUserIdentifier> usersToRemove = listEmployeeToRemove.Select(x => new EvlaRixUserIdentifier { Identifier = x.ToString() }).ToList();

                listEmployeesRemove.AddRange(usersToRemove);
            }

            if (!hasError)
            {
                // RemoveEmployeesData is synchronous and returns a bool. Only true marks the
                // employees inactive locally; false does not set hasError.
                if (listEmployeesRemove?.Count > 0 && iWebApiConnectionService.RemoveEmployeesData(listEmployeesRemove))
                {
                    iEmployeesInfoRepository.SetAsInactiveEmployee(listEmployeesRemove);
                }
            }

            // Send Entitlement
            List<int> listEmployeeIdWithChangedBalance = iEventDefinitionRepository.GetIdsListToExport(SynchronizationItemType.EmployeeBalanceChanged);

            // Buffered balance changes, for example those queued by ImportAllData, join the set,
            // and the HashSet keeps each employee once.
            if (listEmployeeIdWithChangedBalance?.Count > 0)
            {
                foreach (int id in listEmployeeIdWithChangedBalance)
                {
                    listIDsEmployeesBalanceToSend.Add(id);
                }
            }

            if (!hasError)
            {
                // Balances are read from SQL for all collected ids in one query, then sent in one
                // SetHolidayEntitlement request.
                if (listIDsEmployeesBalanceToSend?.Count > 0)
                {
                    // ReSharper disable once SuggestVarOrType_SimpleTypes
                    List<IHRsysEmployeeDimension> addHolidayEntitlementOnUserData = iEvlaRixConnectionServiceToSql.GetBalanceForEmployees(listIDsEmployeesBalanceToSend.ToList());

                    if (addHolidayEntitlementOnUserData?.Count > 0)
                    {
                        foreach (IHRsysEmployeeDimension employeeData in addHolidayEntitlementOnUserData)
                        {
                            // Each row is validated before the batch is sent.
                            employeeData.Validate();
                        }

                        IAPIResponseObject<object, object> responseStatusForSendAddHolidayEntitlementData = await iWebApiConnectionService?.SetHolidayEntitlement(addHolidayEntitlementOnUserData.ToArray());

                        if (responseStatusForSendAddHolidayEntitlementData?.StatusCode != 200)
                        {
                            hasError = true;
                        }
                    }
                }
            }

            // Clears only what this run handled: the employee ids left after the upload, the GUIDs
            // of events actually sent, the removal GUIDs and the balance-changed ids read above.
            if (!hasError)
            {
                iEventDefinitionRepository.RemoveExportIdsWithType(listEmplyeesIds, SynchronizationItemType.Employee);

                // listEventsToSend is the filtered list, so events held back for their owner stay
                // buffered. When the event section was skipped, the list is empty and nothing is
                // cleared here.
                iEventDefinitionRepository.RemoveExportGUIDsWithType(listEventsToSend.ToList().Select(x => new Guid(x.holidayIdentifier)).ToList(), SynchronizationItemType.Events);

                // Removal GUIDs that remain after the filters above, whether or not the removal
                // request ran.
                iEventDefinitionRepository.RemoveExportGUIDsWithType(listEventGUIDsToRemove.Select(x => x.Item1).ToList(), SynchronizationItemType.Events);

                iEventDefinitionRepository.RemoveExportIdsWithType(listEmployeeIdWithChangedBalance, SynchronizationItemType.EmployeeBalanceChanged);

                // When the repository reports that the first initialization is completed, the
                // service is told to finish its instance initialization. Only a 200 reply is
                // recorded locally.
                if (requestDataRepository.IsFirstInitializationCompleted())
                {
                    IAPIResponseObject<object, object> responseRemovingUsers = await iWebApiConnectionService.FinishAPIInstanceInitializationAsync();
                    if (responseRemovingUsers.StatusCode == 200)
                    {
                        requestDataRepository.SetInstanceInitializationFinished();
                    }
                }
            }


        }

        // Values ti Import

        /// <summary>
        /// Get values to import
        /// </summary>
        public async Task<Tuple<List<IImportFromEvlaRixItemDisplay>,HashSet<Int32>>> ImportAllData()
        {
            // Display rows gather in a set. They are returned as a list together with the ids of
            // employees whose absences were imported, the same role as the first parameter of
            // ExportAllDataFromBuffer.
            HashSet<IImportFromEvlaRixItemDisplay> importFromEvlaRixItemDisplay = new HashSet<IImportFromEvlaRixItemDisplay>();
            HashSet<Int32> listBalanceToSendAfterImport = new HashSet<Int32>();

            // The import window runs from the value stored under id 0 and Debug_Mode, which
            // defaults to 1 January of the current year, up to now. The new end is saved only
            // after the whole import finishes, so a run that throws fetches the same window again.
            DateTime dateFrom = iSettingsSafe.Get_Data(0,
                                                       SettingsType.Debug_Mode,
                                                       new DateTime(DateTime.Now.Year, 1, 1));

            DateTime dateTo = DateTime.Now;
            // ReSharper disable once SuggestVarOrType_Elsewhere

            //Getting all holiday from EvlaRix
            ICollection<IHoliday> listHoliday = await iWebApiConnectionService.GetHoliday(dateFrom, dateTo, false);

            // Holidays from the first call (flag false) are added to the import buffer. The second
            // call, with the flag true, fills the removal list.
            if (listHoliday != null && listHoliday.Count() > 0)
            {
                // ReSharper disable once SuggestVarOrType_Elsewhere

                // Zapis holiday do bufora
                foreach (IHoliday item in listHoliday)
                {
                    // Every fetched holiday is first saved to the import buffer, keyed by its
                    // GUID. An item not processed in this run is kept and tried again next time.
                    iEventDefinitionRepository.SaveItemToImport(JsonConvert.SerializeObject(item), SynchronizationItemType.Events, new Guid(item.holidayIdentifier));
                }
            }

            //Getting holiday to remove from EvlaRix

            List<Guid> eventsToRemove = new List<Guid>();
            // ReSharper disable once SuggestVarOrType_Elsewhere

            List<Guid> listEventNotRemoved = new List<Guid>();

            ICollection<IHoliday> listHolidayToRemove = await iWebApiConnectionService.GetHoliday(dateFrom, dateTo, true);

            if (listHolidayToRemove != null && listHolidayToRemove.Count() > 0)
            {
                // GUIDs equal to Guid.Empty are dropped. Each identifier string is parsed twice,
                // once for the test and once to keep it.
                eventsToRemove.AddRange(listHolidayToRemove.Where(x => new Guid(x.holidayIdentifier) != Guid.Empty).Select(x => new Guid(x.holidayIdentifier)));
            }

            // Display data for these GUIDs is read from SQL before the removal loop runs. The rows
            // are later split by outcome.
            if (eventsToRemove?.Count > 0)
            {
                // ReSharper disable once SuggestVarOrType_SimpleTypes
                List<IEventImportDataFromSQL> eventsRemoved = iEvlaRixConnectionServiceToSql.GetEventsToDisplay(eventsToRemove);

                // ReSharper disable once SuggestVarOrType_Elsewhere
                List<Guid> listGuidsCorrectRemoved = new List<Guid>();

                // Owners of every removal attempt, successful or not, get their balance queued for
                // export.
                HashSet<Int32> listEmployeesWithChangedBalance = new HashSet<Int32>();

                // Calendar changes run on the WPF dispatcher thread. An absence whose removal
                // throws counts as not removed, and the loop goes on with the next GUID.
                System.Windows.Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, (Action)delegate
                {
                    foreach (Guid guid in eventsToRemove)
                    {
                        try
                        {
                            if (guid != Guid.Empty)
                            {
                                // A return value above 0 counts as not removed; 0 or less counts
                                // as removed.
                                if (importAbsence.RemoveAbsence(guid) > 0)
                                {
                                    listEventNotRemoved.Add(guid);
                                }
                                else
                                {
                                    listGuidsCorrectRemoved.Add(guid);
                                }
                            }
                        }
                        catch (Exception)
                        {
                            listEventNotRemoved.Add(guid);
                        }
                    }
                });

                // Rows exist only for GUIDs that GetEventsToDisplay returned. The removed GUIDs
                // are taken out of the export buffer as Events.
                if (listGuidsCorrectRemoved?.Count > 0)
                {
                    List<IEventImportDataFromSQL> eventsCorrectImported = eventsRemoved.Where(x => listGuidsCorrectRemoved.Any(y => x.EventGuid == y)).ToList();

                    if (eventsCorrectImported?.Count > 0)
                    {
                        foreach (IEventImportDataFromSQL item in eventsCorrectImported)
                        {
                            // ReSharper disable once SuggestVarOrType_Elsewhere
                            ImportFromEvlaRixItemDisplay display = new ImportFromEvlaRixItemDisplay();
                            display.ItemTypeName = ImportTypeName.EventRemoved.GetDescription();

                            display.EmployeeName = item.EmployeeName;

                            display.Description = item.GetDescriptionRemoved;

                            importFromEvlaRixItemDisplay.Add(display);

                            listEmployeesWithChangedBalance.Add(item.IdEmployee);
                        }
                    }

                    iEventDefinitionRepository.RemoveExportGUIDsWithType(listGuidsCorrectRemoved, SynchronizationItemType.Events);
                }

                // Failed removals are reported here and passed to BlockHoliday further down.
                if (listEventNotRemoved?.Count > 0)
                {
                    List<IEventImportDataFromSQL> eventsNotCorrectImported = eventsRemoved.Where(x => listEventNotRemoved.Any(y => x.EventGuid == y)).ToList();

                    if (eventsNotCorrectImported?.Count > 0)
                    {
                        foreach (IEventImportDataFromSQL item in eventsNotCorrectImported)
                        {
                            // ReSharper disable once SuggestVarOrType_Elsewhere
                            ImportFromEvlaRixItemDisplay display = new ImportFromEvlaRixItemDisplay();
                            display.ItemTypeName = ImportTypeName.EventNotRemoved.GetDescription();

                            display.EmployeeName = item.EmployeeName;

                            display.Description = item.GetDescriptionNotRemoved;

                            importFromEvlaRixItemDisplay.Add(display);

                            listEmployeesWithChangedBalance.Add(item.IdEmployee);
                        }
                    }
                }

                if (listEmployeesWithChangedBalance?.Count > 0)
                {
                    // Stored as EmployeeBalanceChanged, so the next ExportAllDataFromBuffer
                    // resends these balances.
                    iEventDefinitionRepository.AddNewIDToExport(listEmployeesWithChangedBalance.ToList(), SynchronizationItemType.EmployeeBalanceChanged);
                }
            }

            // ReSharper disable once SuggestVarOrType_Elsewhere
            List<IEmployeesSqlResultData> allEmployees = iEvlaRixConnectionServiceToSql.GetAllActiveEmployees();
            // ReSharper disable once SuggestVarOrType_Elsewhere
            List<IEmplData> listEmplWithPermission = employeeMgr.GetAllEmployess();

            // GUIDs imported successfully. Their display rows are built from SQL after the
            // dispatcher loop.
            List<Guid> listCorrectImportedGuidsEvents = new List<Guid>();
            // ReSharper disable once SuggestVarOrType_Elsewhere
            List<Tuple<Int32, EAbsenceImportResultStatus, DateTime?, DateTime?, Guid>> listWrongImportedGuidsEvents = new List<Tuple<int, EAbsenceImportResultStatus, DateTime?, DateTime?, Guid>>();

            // Import all events

            // ReSharper disable once SuggestVarOrType_Elsewhere
            List<SynchronizationItemImportFromEvlaRix> eventListFromSQL = iEventDefinitionRepository.GetAllItemToImportWithType(SynchronizationItemType.Events);
            // Processes the whole import buffer, including items left from earlier runs, not only
            // those fetched above.
            if (eventListFromSQL?.Count > 0)
            {
                List<string> jsonListEvents = eventListFromSQL.Select(x => x.Data).ToList();

                if (jsonListEvents?.Count > 0)
                {
                    // Each item is handled on the dispatcher thread. Every path that reaches
                    // AddNewAbsence, the else branch or the catch takes the GUID out of the import
                    // buffer.
                    System.Windows.Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, (Action)delegate
                    {
                        foreach (String json in jsonListEvents)
                        {
                            // ReSharper disable once SuggestVarOrType_Elsewhere
                            EAbsenceImportResultStatus importResult = EAbsenceImportResultStatus.BadDate;

                            // ReSharper disable once SuggestVarOrType_SimpleTypes
                            Holiday holiday = JsonConvert.DeserializeObject<Holiday>(json);

                            try
                            {
                                // A null item, or one with no user id or no GUID, matches no
                                // branch that removes it, so it stays in the import buffer.
                                if (holiday != null && holiday.userIdentifier != null && !String.IsNullOrEmpty(holiday.holidayIdentifier))
                                {
                                    Guid guid = new Guid(holiday.holidayIdentifier);

                                    // ReSharper disable once RedundantCheckBeforeAssignment
                                    Int32 userId = holiday.userIdentifier.Value;

                                    // ReSharper disable once SuggestVarOrType_Elsewhere
                                    Int32 absenceType = 0;

                                    // ReSharper disable once SuggestVarOrType_Elsewhere
                                    DateTime? dateFromHoliday = null;

                                    // ReSharper disable once SuggestVarOrType_Elsewhere
                                    DateTime? dateToHoliday = null;

                                    Boolean isDefinedHour = false;
                                    // Looks for the HolidayType whose numeric value equals
                                    // holiday.type. OvertimeHoliday and Reserve map to fixed
                                    // ExtraAbsence codes, and any other type uses the single
                                    // subtype of its FilterableElement attribute. No match, no
                                    // attribute, or more than one subtype leaves absenceType at 0.
                                    foreach (HolidayType enumType in ((HolidayType[])Enum.GetValues(typeof(HolidayType))).Cast<HolidayType>())
                                    {
                                        // ReSharper disable once SuggestVarOrType_SimpleTypes

                                        if ((Int32)enumType == holiday.type)
                                        {
                                            if (enumType == HolidayType.OvertimeHoliday)
                                            {
                                                absenceType = (int)ExtraAbsence.Overtime_to_be_paid_out_using_time;
                                            }
                                            else if (enumType == HolidayType.Reserve)
                                            {
                                                absenceType = (int)ExtraAbsence.Reserve_domestic;
                                            }
                                            else
                                            {
                                                FilterableElementAttribute attributeFilterableElement = enumType.GetCustomFilterableElementAttribute();

                                                if (attributeFilterableElement != null && attributeFilterableElement.Filter?.SubTypes?.Count == 1)
                                                {
                                                    absenceType = attributeFilterableElement.Filter.SubTypes[0];
                                                }
                                            }

                                            break;
                                        }
                                    }

                                    // ReSharper disable once SuggestVarOrType_SimpleTypes
                                    DateTime dateParsedFrom;
                                    // When absenceType is 0 or the start does not parse, the else
                                    // branch drops the item from the import buffer without a
                                    // report. An unparsable stop leaves the item in the buffer, so
                                    // it is read again on the next run.
                                    if (absenceType != 0 && DateTime.TryParse(holiday.start, out dateParsedFrom))
                                    {
                                        // SpecifyKind changes only the Kind to Unspecified; the
                                        // date and time value is not shifted.
                                        dateFromHoliday = DateTime.SpecifyKind(dateParsedFrom, DateTimeKind.Unspecified);

                                        if (DateTime.TryParse(holiday.stop, out dateParsedFrom))
                                        {

                                            dateToHoliday = DateTime.SpecifyKind(dateParsedFrom, DateTimeKind.Unspecified);

                                            // Only SickLeave_AdditionalWork uses hours. Example:
                                            // startHour 08:00 and stopHour 12:30 give a
                                            // defined-hour absence from 08:00 on the start day to
                                            // 12:30 on the stop day, with type
                                            // Not_included_in_overtime_and_nightwork. If both
                                            // hours are 00:00, the absence stays whole-day with
                                            // the mapped type. An hour not in HH:mm form throws,
                                            // and the catch handles it.
                                            if (holiday.type == (Int32)HolidayType.SickLeave_AdditionalWork)
                                            {
                                                if (!String.IsNullOrEmpty(holiday.startHour) && !String.IsNullOrEmpty(holiday.stopHour))
                                                {
                                                    // ReSharper disable once SuggestVarOrType_SimpleTypes
                                                    TimeSpan start = DateTime.ParseExact(holiday.startHour, "HH:mm", CultureInfo.InvariantCulture).TimeOfDay;
                                                    // ReSharper disable once SuggestVarOrType_SimpleTypes
                                                    TimeSpan stop = DateTime.ParseExact(holiday.stopHour, "HH:mm", CultureInfo.InvariantCulture).TimeOfDay;

                                                    if (start != TimeSpan.Zero || stop != TimeSpan.Zero)
                                                    {
                                                        isDefinedHour = true;
                                                        dateFromHoliday = dateFromHoliday.Value.Add(start);
                                                        dateToHoliday = dateToHoliday.Value.Add(stop);
                                                        absenceType = (int)ExtraAbsence.Not_included_in_overtime_and_nightwork;
                                                    }
                                                }
                                            }

                                            importResult = importAbsence.AddNewAbsence(guid, userId, absenceType, dateFromHoliday, dateToHoliday, false, isDefinedHour);

                                            // Good and GoodInClosedPeriod count as imported.
                                            // OtherAbsence is neither reported nor requeued. Any
                                            // other status is reported as not inserted, and its
                                            // GUID is queued for export.
                                            if (importResult == EAbsenceImportResultStatus.Good || importResult == EAbsenceImportResultStatus.GoodInClosedPeriod)
                                            {
                                                listBalanceToSendAfterImport.Add(userId);

                                                listCorrectImportedGuidsEvents.Add(guid);
                                            }
                                            else if (importResult != EAbsenceImportResultStatus.OtherAbsence)
                                            {
                                                listWrongImportedGuidsEvents.Add(new Tuple<int, EAbsenceImportResultStatus, DateTime?, DateTime?, Guid>(userId, importResult, dateFromHoliday, dateToHoliday, guid));
                                            }

                                            // Removed from the import buffer whatever the result,
                                            // so it is not tried again.
                                            iEventDefinitionRepository.RemoveImportGuidWithType(guid, SynchronizationItemType.Events);
                                        }
                                    }
                                    else
                                    {
                                        if(!String.IsNullOrEmpty(holiday.holidayIdentifier))
                                        {
                                            iEventDefinitionRepository.RemoveImportGuidWithType(new Guid(holiday.holidayIdentifier), SynchronizationItemType.Events);
                                        }
                                    }
                                }
                            }
                            catch (Exception)
                            {
                                // An item that throws is a failed import too: reported, queued for
                                // export and removed from the buffer, and the next item goes on.
                                listWrongImportedGuidsEvents.Add(new Tuple<int, EAbsenceImportResultStatus, DateTime?, DateTime?, Guid>(holiday.userIdentifier.Value, EAbsenceImportResultStatus.Unknown, null, null, new Guid(holiday.holidayIdentifier)));

                                iEventDefinitionRepository.RemoveImportGuidWithType(new Guid(holiday.holidayIdentifier), SynchronizationItemType.Events);
                            }
                        }
                    });
                }
            }

            // Only GUIDs that GetEventsToDisplay returns produce an added-event row.
            if (listCorrectImportedGuidsEvents?.Count > 0)
            {
                // ReSharper disable once SuggestVarOrType_Elsewhere
                List<IEventImportDataFromSQL> eventsCorrectImported = iEvlaRixConnectionServiceToSql.GetEventsToDisplay(listCorrectImportedGuidsEvents);

                if (eventsCorrectImported?.Count > 0)
                {
                    foreach (IEventImportDataFromSQL item in eventsCorrectImported)
                    {
                        // ReSharper disable once SuggestVarOrType_Elsewhere
                        ImportFromEvlaRixItemDisplay display = new ImportFromEvlaRixItemDisplay();
                        display.ItemTypeName = ImportTypeName.EventAdded.GetDescription();

                        display.EmployeeName = item.EmployeeName;

                        display.Description = item.GetDescription;

                        importFromEvlaRixItemDisplay.Add(display);
                    }
                }
            }

            // Holidays that could not be removed locally go to BlockHoliday in one call, and its
            // reply is not checked.
            if (listEventNotRemoved?.Count > 0)
            {
                // ReSharper disable once SuggestVarOrType_Elsewhere
                HashSet<IHRsysHolidayIdentifier> list = new HashSet<IHRsysHolidayIdentifier>();

                foreach (Guid guid in listEventNotRemoved)
                {
                    EvlaRixHolidayIdentifier identifier = new EvlaRixHolidayIdentifier
                    {
                        holidayIdentifier = guid.ToString()
                    };
                    list.Add(identifier);
                }

                if (list?.Count > 0)
                {
                    await iWebApiConnectionService?.BlockHoliday(list.ToArray());
                }
            }

            // Failed imports are queued as Events for export, each GUID once, then one row is
            // built per item. An owner missing from the active employees gets an id message. An
            // owner without permission gets a generic error. Otherwise the row shows the date
            // range and the status text from GetDescriptionForErrorEvent.
            if (listWrongImportedGuidsEvents?.Count > 0)
            {
                SetToRemoveEventsGuids(listWrongImportedGuidsEvents.Select(x => x.Item5).Distinct().ToList());

                foreach (Tuple<Int32, EAbsenceImportResultStatus, DateTime?, DateTime?, Guid> item in listWrongImportedGuidsEvents)
                {
                    // ReSharper disable once SuggestVarOrType_Elsewhere
                    ImportFromEvlaRixItemDisplay display = new ImportFromEvlaRixItemDisplay();
                    display.ItemTypeName = ImportTypeName.EventNotInsert.GetDescription();

                    // ReSharper disable once SuggestVarOrType_SimpleTypes
                    System.Text.StringBuilder description = new System.Text.StringBuilder();

                    // ReSharper disable once SuggestVarOrType_Elsewhere
                    IEmployeesSqlResultData employeeData = allEmployees.FirstOrDefault(x => x.Idpracownika == item.Item1);
                    if (employeeData == null)
                    {
                        description.Append("Pracownik o numerze ID: '");
                        description.Append(item.Item1.ToString());
                        description.Append("'");

                        display.EmployeeName = description.ToString();
                        display.Description = "Nie został odnaleziony";
                    }
                    else
                    {
                        // Last name first, the same order as the rows built in AddNewEmployee.
                        display.EmployeeName = employeeData.Nazwisko + " " + employeeData.Imie1;

                        if (listEmplWithPermission.FirstOrDefault(x => x.id == item.Item1) == null)
                        {
                            description.Append("Wystąpił błąd podczas wstawiania zdarzenia");
                        }
                        else
                        {
                            description.Append("W dniach: ");
                            // A null date appends nothing. An item from the catch path has no
                            // dates, so its row shows an empty range followed by the Unknown text.
                            description.Append(item.Item3?.ToString("yyyy-MM-dd"));
                            description.Append(" - ");
                            description.Append(item.Item4?.ToString("yyyy-MM-dd"));

                            description.Append(" wystąpił błąd: ");
                            description.Append("'" + GetDescriptionForErrorEvent(item.Item2) + "'");
                        }

                        display.Description = description.ToString();
                    }

                    importFromEvlaRixItemDisplay.Add(display);
                }
            }

            // The display set becomes a list, and the balance set is returned as it is.
            Tuple<List<IImportFromEvlaRixItemDisplay>,HashSet<Int32>> result = new Tuple<List<IImportFromEvlaRixItemDisplay>, HashSet<int>>(importFromEvlaRixItemDisplay.ToList(), listBalanceToSendAfterImport);


            // The next import window starts where this one ended.
            iSettingsSafe.Put_Data(0, SettingsType.Debug_Mode, dateTo);

            return result;
        }


        /// <summary>
        /// Maps an import status to its user-facing text. Any status not listed here returns an
        /// empty string.
        /// </summary>
        private string GetDescriptionForErrorEvent(EAbsenceImportResultStatus eAbsenceImportResultStatus)
        {
            String result = String.Empty;
            if (eAbsenceImportResultStatus == EAbsenceImportResultStatus.BadDate)
            {
                result = "Niepoprawne daty wystąpienia zdarzenia";
            }
            else if (eAbsenceImportResultStatus == EAbsenceImportResultStatus.Good)
            {
                result = "Zdarzenie zaimportowane do kalendarza";
            }
            else if (eAbsenceImportResultStatus == EAbsenceImportResultStatus.NoEmployee)
            {
                result = "Brak pracownika";
            }
            else if (eAbsenceImportResultStatus == EAbsenceImportResultStatus.NoPermission)
            {
                result = "Brak uprawnień do danych pracownika";
            }
            else if (eAbsenceImportResultStatus == EAbsenceImportResultStatus.OtherAbsence)
            {
                result = "Zgłoszona inna nieobecność";
            }
            else if (eAbsenceImportResultStatus == EAbsenceImportResultStatus.ReportedAbroad)
            {
                result = "Zdarzenie wykracza poza okres kadrowy";
            }
            else if (eAbsenceImportResultStatus == EAbsenceImportResultStatus.Failure)
            {
                result = "Wielu pracowników o tych samych danych";
            }
            else if (eAbsenceImportResultStatus == EAbsenceImportResultStatus.Unknown)
            {
                result = "Inny błąd";
            }
            else if (eAbsenceImportResultStatus == EAbsenceImportResultStatus.GoodInClosedPeriod)
            {
                result = "Zdarzenie zaimportowane do kalendarza w zamkniętym okresie";
            }
            return result;
        }

        #endregion

        #region IDisposable Support

        private Boolean disposedValue = false;

        /// <summary>
        /// Only records that Dispose was called; the class releases nothing itself, and later calls
        /// have no further effect.
        /// </summary>
        protected virtual void Dispose(Boolean disposing)
        {
            if (!disposedValue)
            {
                disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }
        #endregion
    }
}
