/*
 * Defines the abstract contract that each PPK API client implements: its identity, sending
 * contributions, corrections, declarations and employee data, finding employees, and reading
 * refund and payment transactions over a date range. Derived clients receive the request and
 * config repositories through the protected constructor. Defaults are supplied for the test-server
 * flag, authorization, transfer payments and the optional-data list, and a client may override any
 * of them.
 */
using PrilaDex.Payroll.Common.BusinessLayer.PPK.API;
using PrilaDex.Payroll.Common.BusinessLayer.PPK.Entities;
using PrilaDex.Payroll.Common.Interfaces.PPK;
using PrilaDex.Payroll.Common.Interfaces.PPK.Enums;
using PrilaDex.Payroll.Interfaces.Attributes;
using System;
using System.Collections.Generic;

namespace PrilaDex.Payroll.Common.ApplicationLayer.PPK.Services
{
    public abstract class APIService
    {

        /// <summary>
        /// Both repositories are set once by the constructor and left for derived clients to use;
        /// the base class itself never reads them.
        /// </summary>
        protected IConfigRepository configRepository;
        protected IRequestRepository requestRepository;


        public abstract Guid APIClientId { get; }
        public abstract string APIClientName { get; }
        public abstract string SendContributions(ContributionsList contributions);
        public abstract EmployeeIDs RegisterEmployee(EmployeeRegistrationData registrationData);
        public abstract EmployeeIDs FindEmployee(EmployeeFindData employeeFind);
        public abstract string RegisterContributionCorection(IEnumerable<Correction> correcions);
        public abstract void SendDeclarations(Declaration declaration);
        public abstract string GetPPKIds(EmployeeFindData employeeFind);
        public abstract IEnumerable<Transaction> GetRefundFromCorrection(DateTime dateFrom, DateTime dateTo);
        public abstract IEnumerable<Transaction> GetRefund(DateTime dateFrom, DateTime dateTo);
        public abstract IEnumerable<Transaction> GetPaymentAfter60(DateTime dateFrom, DateTime dateTo);
        public abstract void ChangeEmployeeData(ChangedEmployeeData newEmployeeData);
        public abstract bool GetStatus(EmployeeFindData employee);
        /// <summary>
        /// Defaults to false, so a client reports a test server only when it overrides this.
        /// </summary>
        public virtual bool IsTestSerwer => false;

        protected APIService(IRequestRepository requestRepository, IConfigRepository configRepository)
        {
            this.requestRepository = requestRepository;
            this.configRepository = configRepository;
        }

        /// <summary>
        /// Defaults to false, so a client that does not override this reports itself as not
        /// authorized.
        /// </summary>
        public virtual bool IsAuthorized()
        {
            return false;
        }

        /// <summary>
        /// The base body does nothing; the attribute supplies the description, error message and
        /// tooltip text tied to transfer payments.
        /// </summary>
        [NotImplementedMethod(Description = "Wysyłka wypłat transferowych",
                              ErrorMessage = @"Połączenie zewnętrzne przez wybrane API nie obsługuje wysyłki wypłaty transferowej.

Aby przekazać do instytucji finansowej zlecenia wypłat transferowych zmień ustawienia komunikacji PPK i przekaż dane za pomocą pliku xml.",
                              Tooltip = "Połączenie zewnętrzne przez wybrane API nie obsługuje wysyłki wypłaty transferowej"
                              ) ]
        public virtual void SendTransferPayment(TransferPaymentData transferPaymentData)
        {

        }

        /// <summary>
        /// Zwraca listę dostępnych opcjonalnych danych dla API
        /// </summary>
        public virtual List<IOptionalDataItem> GetOptionalDataItems()
        {
            // Builds one item for each value of OptionalDataItemsEnum, so a new enum value appears
            // here with no other change; a client can override this to offer a narrower list.
            var resultList = new List<IOptionalDataItem>();
            foreach (OptionalDataItemsEnum item in Enum.GetValues(typeof(OptionalDataItemsEnum)))
            {
                resultList.Add(new OptionalDataItem(item));
            }
            return resultList;
        }
    }
}
