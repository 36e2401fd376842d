/*
 * Declares the contracts for a new-employee wizard, with no implementation: dictionary storage
 * whose cache is cleared explicitly, HR data keyed by compIds, wizard state with its storage,
 * employee and hire events, templates, slot storage, a refresh delegate and an HR data validator.
 * State and storage work in both directions: IWizardState.Save pushes its values into an
 * IWizardStateStorage, and IWizardStateStorage.ReadState rebuilds a state from an employee
 * identity.
 */
using PrilaDex.Common.Tools;
using PrilaDex.Payroll.BusinessLayer;
using PrilaDex.Payroll.Interfaces.Business;
using PrilaDex.Payroll.Interfaces.Specific;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PrilaDex.Payroll.Common.ApplicationLayer.NewEmployeeWizard
{
    /// <summary>
    /// Adds cache invalidation to the dictionary storage, so writes alone do not drop cached
    /// entries.
    /// </summary>
    public interface IKipDictionaryCachedStorage : IKipDictionaryStorage
    {
        /// <summary>
        /// Czyszczenie cache byłoby źle rozwiązane w sytuacji, w której nie dodajemy pracownika,
        /// ale zmieniamy (względnie edytujemy) słowniki. Nie chciałbym, żeby każde wywołanie metody
        /// typu Write czyściło mi cache, bo w ten sposób stracilibyśmy zalety cacheowania
        /// w sytuacji zapisu u odczytu wielokrotnie kolejnego elementu słownika.
        /// Dlatego dodaje tę metodę. Wywołuj między wizardami.
        /// </summary>
        void ClearCache();

        /// <summary>
        /// Overload that clears only the cache of the named dictionary, leaving the others cached.
        /// </summary>
        void ClearCache(DictionaryName name);
    }

    public interface IWizardHrDataStorage
    {
        /// <summary>
        /// Takes every compId in use plus a DateRange; EmploymentDates and EmployeeIdData are
        /// exposed as properties of the same object.
        /// </summary>
        void InitializeForEmployee(int[] allUsedCompIds, DateRange range);

        DateRange EmploymentDates { get; }
        EmplData EmployeeIdData { get; }

        WizardHrData ReadWizardHrData(int[] compIds);

        bool SaveWizardHrData(WizardHrData wizardHrData);

        /// <summary>
        /// metoda do używania <b>tylko</b> przez kreator podczas kompletacji a w lit. b) okresu zatrudnienia.
        /// <para>Nie używać w żadnym innym miejscu.</para>
        /// <para>Wpływ na inne komponenty w programie.</para>
        /// </summary>
        bool UpdateEmploymentRelatedDates(int[] compIdsToUpdate, DateTime date);

        string GetDataName(int compId);
        bool RemoveAllValues(int[] compIds);
    }

    public interface IWizardState
    {
        void SetEmployee(int empIdentity);
        bool IsCompleted();
        void SetCurrentTabName(string tabName);
        void AddVisitedTabName(string tabName);
        void SetWizardCompleteState(bool isCompleted);
        void SetEmploymentDate(DateTime date);
        void SetExistedEmployeeState(bool existed);

        /// <summary>
        /// The storage is passed in rather than held, so the same state can be written to any
        /// IWizardStateStorage.
        /// </summary>
        bool Save(IWizardStateStorage printer);

        DateTime EmploymentDate { get; }
    }

    public interface IWizardStateStorage
    {
        /// <summary>
        /// Carries the last saved employee date and the existed flag together with the identity,
        /// alongside the separate SaveEmploymentDate and SaveExistedEmployeeState calls.
        /// </summary>
        void SaveEmpIdentity(int identity, DateTime lastSavedEmpDate, bool existed);
        void SaveCurrentTabName(string tabName);
        void SaveVisitedTabNames(string[] tabNames);
        bool SaveDone();
        void SaveWizardCompleteState(bool isCompleted);
        void SaveEmploymentDate(DateTime date);
        void SaveExistedEmployeeState(bool existed);

        IWizardState ReadState(int empIdentity);
    }

    public interface IEmployeeEvents
    {
        void LoadEvents(DateTime dateFrom, DateTime dateTo);
        /// <summary>
        /// Returns event definition ids mapped to strings; onlyExetued defaults to false when
        /// callers omit it.
        /// </summary>
        Dictionary<int, string> GetLoadedEventDefIds(bool onlyExetued = false);
        /// <summary>
        /// actionsToDezactivate is a params array, so callers may pass none, one or many action
        /// names.
        /// </summary>
        bool AssignAndExecuteEvent(int eventDefId, DateTime from, DateTime to, params string[] actionsToDezactivate);
        bool ExecuteExistingEvent(int eventDefId, DateTime date, params string[] actionsToDezactivate);
        void RemoveEvent(int eventDefId, DateTime anyEventDate);
        /// <summary>
        /// One event definition can yield several ranges among the events loaded by LoadEvents.
        /// </summary>
        IEnumerable<DateRange> GetLoadedEventRanges(int eventDefId);
    }

    public interface IEmployeeTemplates
    {
        bool Assign(int templateId, DateTime begin, DateTime end);
        bool Remove(int templateId);
        int[] UpdateBeginDateForSpecified(DateTime newBegin);
        EmpTemplate[] Read(int empId, DateTime empDate);
        bool HasTemplateCorrespondingData(int tempId);
        HrDataId GetCorrespondingDataId(int tempId);
        int GetCorrecpondingEventId(int tempId);
    }

    public interface IHireEvents
    {
        bool HireEmployee(DateTime employmentDate, DictionaryElement contractType, DictionaryElement PaymentType);
        bool IsHired(DateTime employmentDate);
        bool UnHireEmployee(DateTime employmentDate);
    }

    public interface IWizardEvents
    {
        void AssignAndExecuteEvent(int eventDefId, DateTime employmentDate);
        void RemoveEvent(int eventDefId, DateTime employmentDate);
        IEnumerable<int> ReadEventDefIds(DateTime employmentDate);

        void SaveEventFromRepo(DateTime employmentDate);
    }

    /// <summary>
    /// Every read and write comes as a pair, one for plain slots and one with the Tpl suffix;
    /// TDataSlot must derive from DataSlot.
    /// </summary>
    public interface ITempsEventsStorage<TDataSlot> where TDataSlot : DataSlot
    {
        void WriteSlots(TDataSlot[] data);
        void WriteSlotsTpl(TDataSlot[] data);

        TDataSlot[] ReadSlots();
        TDataSlot[] ReadSlotsTpl();
    }

    /// <summary>
    /// Returns bool and takes the employee id plus a withList flag.
    /// </summary>
    public delegate bool RefreshEventHandler(int empId, bool withList);

    public interface IHrDataValidator
    {
        bool ChecDataForEmployment(bool existing, DateTime firstOperationDate, FirstPosibleDateSource dateSrc);
    }
}
