/*
 * Keeps payroll employees in step with the PersonalFilesApi service. Service Employee objects are
 * built from IEmplData records and sent through the employee client obtained from the connection
 * manager. On success the employee is marked locally with the PersonalFilesExist flag, and the
 * permissions of the users linked to it are pushed to the service. Single and bulk synchronization
 * follow this same path; the bulk one runs in batches inside a cancellable task shown in a waiting
 * dialog. Lookups and deletion are thin wrappers over the same client, and anonymization deletes
 * an employee's documents, masks the service record and then clears the local flag.
 */
using Microsoft.Practices.Unity;
using PersonalFilesApi.BusinessModel;
using PersonalFilesApi.BusinessModel.Message;
using PersonalFilesApi.Client;
using PrilaDex.App.Interfaces;
using PrilaDex.Payroll.BusinessLayer;
using PrilaDex.Payroll.Common.ApplicationLayer.PersonalFiles;
using PrilaDex.Payroll.Interfaces;
using PrilaDex.Payroll.Interfaces.Attributes;
using PrilaDex.Payroll.Interfaces.Business;
using PrilaDex.Payroll.Interfaces.Cpp;
using PrilaDex.Payroll.Interfaces.Enums;
using PrilaDex.Payroll.PersonalFiles.Interfaces;
using PrilaDex.Payroll.ViewLayer.Controls;
using Lorvomex.Common.Defs;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PersonalFilesMessage = PersonalFilesApi.BusinessModel.Message;

namespace PrilaDex.Payroll.PersonalFiles.ApplicationLayer
{
    public class EmployeeManager : IEmployeeManager
    {
        private IUnityContainer container;
        private IConnectionManager connectionManager;
        /// <summary>
        /// Number of employees sent to the service per batch in SynchronizeEmployees; with 23
        /// records the batches are 10, 10 and 3.
        /// </summary>
        private const int synchroPackageSize = 10;
        public EmployeeManager(IUnityContainer container, IConnectionManager connectionManager)
        {
            this.container = container;
            this.connectionManager = connectionManager;
        }

        /// <summary>
        /// Pobiera obiekt EmployeeCli 
        /// </summary>
        private EmployeeCli GetEmployeeClient()
        {
            // Every service call in this class goes through here; callers treat a null client as
            // unavailable and return false or null without contacting the service.
            return connectionManager.GetEmployeeClient(true);
        }

        /// <summary>
        /// Dodanie (lub aktualizacja) pracownika, wywoływać dlatego, żeby nie powtarzać się kodu!
        /// </summary>
        /// <param name="employee">obiekt pracownika</param>
        private ResponseMessageWithData<Employee> AddUpdateEmploee(Employee employee)
        {
            // Shared by SynchronizeEmployee and AnonymizeEmployee; callers read Success, ErrorMsg
            // and the stored employee in Data from the returned message.
            return GetEmployeeClient().AddUpdateEmployee(employee);
        }

        /// <summary>
        /// Sprawdzam aktywność połączenia
        /// </summary>
        public bool IsConnectionActive()
        {
            // Also checked before each batch is sent in SynchronizeEmployees.
            return connectionManager.IsConnectionActive(true);
        }

        /// <summary>
        /// Synchronizacja pracownika z serwisem PersonalFilesApi
        /// </summary>
        /// <param name="emplData">obiekt pracownika</param>
        public bool SynchronizeEmployee(IEmplData emplData)
        {
            EmployeeCli emplClient = GetEmployeeClient();
            // A null client ends the call with false before anything is sent or shown to the user.
            if (emplClient == null)
                return false;

            // The employment status id is looked up by name using a one-element list, and the
            // first returned status is used for the record, so the lookup must return at least one
            // status.
            var empStatusNames = new List<EmploymentStatus>();
            var empStatus = new EmploymentStatus()
            {
                Name = "Kandydat"
            };
            empStatusNames.Add(empStatus);
            var resp = connectionManager.GetEmploymentStatusClient(true).FindEmploymentStatuses(empStatusNames);

            // A document type number with no matching EmployeeDocumentType member falls back to
            // Nieokreslony instead of being cast to an undefined value.
            var employee = new Employee()
            {
                ExternalId = emplData.id,
                Name = emplData.Name1,
                SecondName = emplData.Name2,
                SurName = emplData.Surname,
                PESEL = emplData.Pesel,
                IdentityDocumentNumber = emplData.IdentityDocumentNumber,
                IdentityDocumentType = Enum.IsDefined(typeof(EmployeeDocumentType), emplData.IdentityDocumentType) ? (EmployeeDocumentType)emplData.IdentityDocumentType : EmployeeDocumentType.Nieokreslony,
                EmploymentStatusId = resp.Data[0].Id,
                IsActive = true

            };

            ResponseMessageWithData<Employee> resultMsgEmpl = AddUpdateEmploee(employee);

            // Resolved before the branch because both failure paths below use its ProductName as
            // the message caption.
            IApplicationInfo appInfo = container.Resolve<IApplicationInfo>();
            if (resultMsgEmpl.Success)
            {
                //aktualizacja flagi istnienia w PersonalFiles
                ICppEmployeeMgr emplMgr = container.Resolve<ICppEmployeeMgr>();
                // The local flag is set for the ExternalId taken from the service response, not
                // from the input record.
                emplMgr.UpdateFlagsToEmployee(resultMsgEmpl.Data.ExternalId, (int)EmployeeFlagsEnum.PersonalFilesExist);

                IStoredProcedureManager sqlManager = container.Resolve<IStoredProcedureManager>();
                // Loads the users holding the rights value passed to the procedure for this single
                // employee id, using the UserRightsToEmployee temp table with
                // TempTableMode.IfExistsDrop; rows come back as UserRightsToEmployeeInfo.
                List<UserRightsToEmployeeInfo> allUserPermList = sqlManager.RunProcedure<UserRightsToEmployeeInfo>("[KD].[kd_erights_load_users_list]", new SqlParameter[1] { new SqlParameter("rights", "16") }, "UserRightsToEmployee", new int[] { resultMsgEmpl.Data.ExternalId }, TempTableMode.IfExistsDrop, false);
                if (allUserPermList != null && allUserPermList.Count > 0)
                {
                    //Lista unikalnych użytkowników którzy sa powiązani z danym pracownikiem
                    List<int> userIds = allUserPermList.Select(x => x.UserId).ToList();
                    // With no rows or no user ids the permission step is skipped, and the result
                    // then depends only on the add/update response.
                    if (userIds != null && userIds.Count > 0)
                    {
                        // wysłanie do PFiles listy praw
                        if (!container.Resolve<IUserPerEmployeePermission>().SetEmployeeUsersListPermissions(resultMsgEmpl.Data, userIds))
                        {
                            // Returns false even though the employee has already been stored in
                            // the service and flagged locally above.
                            UserInteraction.ShowMessage(resultMsgEmpl.ErrorMsg, appInfo.ProductName, PossibleInteractions.OK);
                            return false;
                        }
                    }
                }
            }
            else
                UserInteraction.ShowMessage(resultMsgEmpl.ErrorMsg, appInfo.ProductName, PossibleInteractions.OK);

            // On failure the message has already been shown in the else branch, so only the flag
            // is returned here.
            return resultMsgEmpl.Success;
        }

        /// <summary>
        /// Synchronizacja pracowników z serwisem PersonalFilesApi
        /// </summary>
        /// <param name="emplsData">lista pracowników</param>
        public bool SynchronizeEmployees(List<IEmplData> emplsData)
        {
            // Collaborators are resolved on the calling thread before the task is built, so the
            // task body only uses captured locals.
            IShellNavigator navigator = container.Resolve<IShellNavigator>();
            IApplicationInfo appInfo = container.Resolve<IApplicationInfo>();

            var userEmplPerm = container.Resolve<IUserPerEmployeePermission>();
            container.Resolve<ICppEmployeeMgr>();
            var sqlManager = container.Resolve<IStoredProcedureManager>();
            // The same token is given to the Task constructor and checked in the loop; throwing
            // with it makes the task end Canceled rather than Faulted, and the summary after the
            // dialog depends on that.
            var tokenSource = new CancellationTokenSource();
            var token = tokenSource.Token;

            List<int> listExIdEmployees;
            // newEmployees holds the current batch and is cleared after each send; newEmployeesAll
            // accumulates every flushed batch and feeds both the end-of-list test and the success
            // message.
            List<Employee> newEmployees = new List<Employee>();
            List<Employee> newEmployeesAll = new List<Employee>();

            // Set only when the service rejects a batch; the error message shown after a faulted
            // task is read from here.
            string errorMsg = string.Empty;

            // Created unstarted and handed, with its token source, to the waiting dialog; the
            // shared lists are read by the caller only after ShowDialog returns.
            var task = new Task(() =>
            {
                var emplClient = GetEmployeeClient();
                // Without a client the task ends normally with nothing sent, so the summary
                // reports zero employees.
                if (emplClient == null)
                    return;

                var empStatusNames = new List<EmploymentStatus>();
                var empStatus = new EmploymentStatus()
                {
                    Name = "Kandydat"
                };
                empStatusNames.Add(empStatus);
                var respEmplStatus = connectionManager.GetEmploymentStatusClient(true).FindEmploymentStatuses(empStatusNames);

                foreach (var emplData in emplsData)
                {
                    // Checked before each record, so batches already sent stay sent and only the
                    // remaining records are skipped.
                    if (token.IsCancellationRequested)
                        token.ThrowIfCancellationRequested();

                    newEmployees.Add(new Employee()
                    {
                        ExternalId = emplData.id,
                        Name = emplData.Name1,
                        SecondName = emplData.Name2,
                        SurName = emplData.Surname,
                        PESEL = emplData.Pesel,
                        IdentityDocumentNumber = emplData.IdentityDocumentNumber,
                        IdentityDocumentType = Enum.IsDefined(typeof(EmployeeDocumentType), emplData.IdentityDocumentType) ? (EmployeeDocumentType)emplData.IdentityDocumentType : EmployeeDocumentType.Nieokreslony,
                        EmploymentStatusId = respEmplStatus.Data[0].Id,
                        IsActive = true
                    });

                    // Flushes when the batch is full or when this record completes the input. With
                    // 23 records it flushes at record 10 (10+0), at record 20 (10+10) and at
                    // record 23 (3+20).
                    if (newEmployees.Count == synchroPackageSize || (newEmployees.Count + newEmployeesAll.Count == emplsData.Count))
                    {
                        // A lost connection faults the task before this batch is added to
                        // newEmployeesAll.
                        if (!IsConnectionActive())
                            throw new Exception(PersonalFilesResources.NoConnection);

                        newEmployeesAll.AddRange(newEmployees);

                        listExIdEmployees = newEmployees.Select(x => x.ExternalId).ToList();
                        if (listExIdEmployees != null && listExIdEmployees.Count > 0)
                        {
                            // A single procedure call per batch loads the user/employee pairs for
                            // all of the batch's ids, so rights are not queried once per employee.
                            List<UserRightsToEmployeeInfo> allUserPermList = sqlManager.RunProcedure<UserRightsToEmployeeInfo>("[KD].[kd_erights_load_users_list]", new SqlParameter[1] { new SqlParameter("rights", "16") }, "UserRightsToEmployee", listExIdEmployees, TempTableMode.IfExistsDrop, false);
                            var employeesUserRights = new Dictionary<Employee, List<UserEmployeePerm>>();
                            foreach (var empl in newEmployees)
                            {
                                List<int> userIdsList = new List<int>();
                                if (allUserPermList != null && allUserPermList.Count > 0)
                                {
                                    // Narrows the batch-wide rows to the user ids linked to this
                                    // employee.
                                    userIdsList = allUserPermList.Where(x => x.EmployeeId.Equals(empl.ExternalId)).Select(x => x.UserId).ToList();
                                    if (userIdsList != null && userIdsList.Count > 0)
                                    {
                                        // Only employees with at least one linked user enter the
                                        // dictionary, so only they are sent and, on success,
                                        // flagged.
                                        employeesUserRights.Add(empl, userEmplPerm.GetUserEmployeeListPermissions(empl, userIdsList));
                                    }
                                }
                            }

                            var resp = userEmplPerm.SynchronizeEmployees(employeesUserRights);
                            //Jeżeli nie wystąpił żaden błąd w przesyłaniu danych ustawiam flagę wskazującą że pracownik jest powiązany z plikami osobowymi
                            if (resp.Success)
                            {
                                // The flag for the sent employees is set in one stored-procedure call
                                // with a table parameter of their ids.
                                sqlManager.RunProcedure("[KD].[kd_set_flag_pracownicy]", new SqlParameter[2]
                                {
                                    sqlManager.CreateIntTableParameter("employeeIds", employeesUserRights.Keys.Select(x => x.ExternalId).ToList()),
                                    new SqlParameter("flags", (int)EmployeeFlagsEnum.PersonalFilesExist)
                                });
                            }
                            else
                            {
                                // Stored before throwing so the message shown after the dialog has
                                // text; the exception itself only faults the task.
                                errorMsg = resp.ErrorMsg;
                                throw new Exception(resp.ErrorMsg);
                            }
                        }

                        // Emptying the batch lets the size test above start again from zero for
                        // the next records.
                        newEmployees.Clear();
                    }
                }
            }, token);
            navigator.ShowDialog(new WaitingWindowControl(container, task, tokenSource, $"Przerwij operację"));

            // A canceled task is not faulted, so cancellation also reaches the success branch with
            // the partial count.
            if (!task.IsFaulted)
            {
                var successMsg = string.Empty;

                // A single synchronized employee is named; a canceled run reports sent out of
                // requested, for example 20 of 23; otherwise only the sent count is given.
                if (newEmployeesAll.Count == 1)
                    successMsg = string.Format("pracownika '{0} {1}'", newEmployeesAll[0].Name, newEmployeesAll[0].SurName);
                else if (task.IsCanceled)
                    successMsg = string.Format("{0} z {1} pracowników", newEmployeesAll.Count, emplsData.Count);
                else
                    successMsg = string.Format("{0} pracowników", newEmployeesAll.Count);
                successMsg = string.Format("Synchronizacja {0} zakończyła się poprawnie.", successMsg);

                UserInteraction.ShowMessage(successMsg, appInfo.ProductName, PossibleInteractions.OK, InteractionType.Information);
            }
            else
            {
                UserInteraction.ShowMessage(errorMsg, appInfo.ProductName, PossibleInteractions.OK, InteractionType.Error);
            }
            // This is the method's only return; the outcome reaches the user only through the
            // message shown above.
            return true;
        }

        /// <summary>
        /// Usuwanie pracownika
        /// </summary>
        /// <param name="emplData">obiekt pracownika</param>
        public bool DeleteEmployee(IEmplData emplData)
        {
            // The record sent carries the id, names and PESEL from emplData; the delete response
            // is not read, so true means only that a client existed.
            EmployeeCli emplClient = GetEmployeeClient();
            if (emplClient == null)
                return false;

            Employee employee = new Employee()
            {
                ExternalId = emplData.id,
                Name = emplData.Name1,
                SecondName = emplData.Surname,
                PESEL = emplData.Pesel,
                IsActive = true
            };
            emplClient.DeleteEmployee(employee);

            return true;
        }

        /// <summary>
        /// Pobierz wszystkich pracowników 
        /// </summary>
        public List<Employee> GetAllEmployees()
        {
            EmployeeCli emplClient = GetEmployeeClient();
            if (emplClient == null)
                return null;

            // The response Data is returned as is; null signals that no client was available.
            return emplClient.GetAllEmployees().Data;
        }

        /// <summary>
        /// Pobierz pracownika po ExternalId, jeżeli brak pracownika zwraca null;
        /// </summary>
        /// <param name="externalId"></param>
        public Employee GetEmployeesByExternalId(int externalId)
        {
            EmployeeCli emplClient = GetEmployeeClient();
            if (emplClient == null)
                return null;

            // The client takes the external id as a string, so the int is converted here.
            return emplClient.GetEmployeeByExternalId(externalId.ToString()).Data;
        }

        /// <summary>
        /// Pobierz listę pracowników ktorzy pasują do wskazanych obiektów
        /// </summary>
        /// <param name="emplsData">lista obiektów pracownika</param>
        public List<Employee> FindEmployees(List<IEmplData> emplsData)
        {
            EmployeeCli emplClient = GetEmployeeClient();
            if (emplClient == null)
                return null;

            List<Employee> emplList = new List<Employee>();

            // Each input becomes a search Employee carrying only names, PESEL and id; the matching
            // itself is left to the service call.
            foreach (var emplData in emplsData)
            {
                Employee employee = new Employee()
                {
                    Name = emplData.Name1,
                    SecondName = emplData.Name2,
                    SurName = emplData.Surname,
                    PESEL = emplData.Pesel,
                    ExternalId = emplData.id
                };

                emplList.Add(employee);
            }
            
            return emplClient.FindEmployees(emplList).Data;
        }

        /// <summary>
        /// Pobierz listę pracowników ktorzy pasują do wskazanych obiektów
        /// </summary>
        /// <param name="employees">lista obiektów pracownika</param>
        public List<Employee> FindEmployees(List<Employee> employees)
        {
            EmployeeCli emplClient = GetEmployeeClient();
            if (emplClient == null)
                return null;
            // Overload for callers that already hold Employee objects; they are passed to the
            // client unchanged.
            return emplClient.FindEmployees(employees).Data;
        }

        /// <summary>
        /// Anonimizacja danych pracownika
        /// </summary>
        public bool AnonymizeEmployee(int employeeId)
        {
            try
            {
                // The steps run in order: documents are deleted, then the PersonalFiles record is
                // masked, then the local flag is removed; an exception at any step leaves the
                // later steps undone.
                IDocumentManager docManager = container.Resolve<IDocumentManager>();

                // Documents are found through a filter built from a bare EmplData carrying only
                // the id.
                List<Document> docs = docManager.GetDocuments(new DocumentFilters(new EmplData() { id = employeeId }));    //pobieranie dokumentów powiązanych z pracownikiem

                if (docs != null)
                {
                    foreach (var doc in docs)
                    {
                        docManager.DeleteDocument(doc.Id.ToString());
                    }
                }

                Employee employee = GetEmployeesByExternalId(employeeId);   //pobieranie danych z PersonalFiles dotyczących pracownika

                if (employee != null)   //modyfikacja danych
                {
                    // Keeps the first letter and appends "xx", so a name starting with K becomes
                    // Kxx, and an empty or null name becomes just xx.
                    employee.Name = (!string.IsNullOrEmpty(employee.Name) ? employee.Name.Substring(0, 1) : string.Empty) + "xx";
                    employee.SecondName = null;
                    employee.SurName = (!string.IsNullOrEmpty(employee.SurName) ? employee.SurName.Substring(0, 1) : string.Empty) + "xx";
                    employee.PESEL = null;
                    employee.IsActive = false;
                    employee.EmploymentStatus = null;
                    employee.Email = null;
                    employee.MainAddress = null;
                    employee.MainAddressId = null;
                    employee.IdentityDocumentNumber = null;
                    employee.IdentityDocumentType = EmployeeDocumentType.Nieokreslony;

                    // A rejected update is turned into an exception, so the local flag below stays
                    // set.
                    ResponseMessageWithData<Employee> resultMsgEmpl = AddUpdateEmploee(employee); //wysyłanie danych do PersonalFiles

                    if (!resultMsgEmpl.Success)
                        throw new Exception(resultMsgEmpl.ErrorMsg);
                }

                var storedProcedureManager = container.Resolve<IStoredProcedureManager>();
                // Runs whether or not the employee was found in PersonalFiles.
                storedProcedureManager.RunProcedure<int?>("[KD].[RemovePersonalFilesFlagForEmployee]",        //usunięcie flagi dostępu do akt osobowych w BD HRM
                                                          new SqlParameter[]
                                                          {
                                                              new SqlParameter("EmployeeId", employeeId)
                                                          });
            }
            catch (Exception)
            {
                throw;
            }
            // Reached only when every step succeeded; failures reach the caller as exceptions
            // rather than as false.
            return true;
        }

        /// <summary>
        /// klasa wykorzystywana przy synchronizacji (parsowanie wyników zapytania. wymagane do tego żeby nie pytać 2 razy o prawa dostępu do bazy)
        /// </summary>
        public class UserRightsToEmployeeInfo
        {
            /// <summary>
            /// Id uzytkownika 
            /// </summary>
            [StoredProcedureName("user_id")]
            public int UserId { get; set; }
            /// <summary>
            /// Id zasobu
            /// </summary>
            [StoredProcedureName("employee_id")]
            public int EmployeeId { get; set; }
        }
    }
}
