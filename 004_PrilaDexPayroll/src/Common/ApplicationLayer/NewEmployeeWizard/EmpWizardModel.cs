/*
 * Coordinates the wizard pages with a shared HR data storage, a cached dictionary store, employee
 * templates and wizard events. The constructor indexes every page by its title as a view model, a
 * dictionary storage and an HR data storage. Initialize must run first because it sets the
 * operation range that later reloads use. PopulatePage moves dictionaries, HR data, templates and
 * events from the stores into a page. SavePage does the reverse, creating the employee when the id
 * is below 1, and then writes templates and events dated from the employment begin.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using PrilaDex.Common.Styles.Generic.Services;
using PrilaDex.Common.Styles.Generic.ViewModels;
using PrilaDex.Payroll.Common.ApplicationLayer.Properties;
using PrilaDex.Payroll.Common.BusinessLayer;
using PrilaDex.Payroll.Interfaces.Business;
using PrilaDex.Payroll.Interfaces.Business.Enums;

namespace PrilaDex.Payroll.Common.ApplicationLayer.NewEmployeeWizard {
	public class EmpWizardModel : IEmpWizardModel {


		//wizard specific data
		private readonly Dictionary<string, BaseVmAsDictAndDataStorage> pages;
		/// <summary>
		/// Lazy, so the storage is only created when Value is first read.
		/// </summary>
		private readonly Lazy<IWizardHrDataStorage> dataStorage;
		private readonly IKipDictionaryCachedStorage dictStorage;

		//external features that need to be updated
		private readonly IEmployeeTemplates empTemplates;
		private readonly Lazy<IWizardEvents> wizardEvents;
		private readonly IEmployeeMgr empMgr;
		private readonly IPeriodMgr periodMgr;
		private readonly EmpEventHandler setLock;

		//misc
		private readonly ISageMessageBoxService msgService;



		//Internal fields
		private readonly Dictionary<string, IWizardHrDataStorage> pagesAsHrDataStorages = new Dictionary<string, IWizardHrDataStorage>();
		/// <summary>
		/// Each page's dictionaries are reached through its own caching wrapper, keyed by page
		/// title.
		/// </summary>
		private readonly Dictionary<string, IKipDictionaryStorage> pagesAsDictStorages = new Dictionary<string, IKipDictionaryStorage>();
		private bool isForExistingEmpoyee;
		private DateRange dataOperationRange;

		public EmpWizardModel(IEnumerable<WizardPageViewModel> pages,
			Lazy<IWizardHrDataStorage> dataStorage,
			IKipDictionaryCachedStorage dictStorage,
			IEmployeeTemplates empTemplates,
			Lazy<IWizardEvents> wizardEvents,
			IEmployeeMgr empMgr,
			IPeriodMgr periodMgr,
			EmpEventHandler setLock,
			ISageMessageBoxService msgService) {

			// Page titles must be unique, since ToDictionary throws on a duplicate key.
			this.pages = pages.Cast<BaseVmAsDictAndDataStorage>().ToDictionary(x => x.Title, x => x);
			foreach (var page in pages) {
				this.pagesAsDictStorages[page.Title] = new KipDictionaryCachedStorage((IKipDictionaryStorage)page);
				this.pagesAsHrDataStorages[page.Title] = (IWizardHrDataStorage)page;
			}

			this.dataStorage = dataStorage;
			this.dictStorage = dictStorage;
			this.empMgr = empMgr;
			this.periodMgr = periodMgr;
			this.empTemplates = empTemplates;
			this.wizardEvents = wizardEvents;
			this.setLock = setLock;
			this.msgService = msgService;
		}

		public void Initialize(int empId, bool isForExistingEmployee, InitDates initDates) {
			this.isForExistingEmpoyee = isForExistingEmployee;
			// The ids cover every page's components plus the ones removed before hiring, and for
			// an existing employee also the ZUAZZA set; Distinct drops repeats.
			var ids = WizardConfiguration.PageTitleToCompIds.Values.SelectMany(x => x)
				.Concat(WizardConfiguration.CompsToRemoveBeforeHire);
			if (isForExistingEmployee) ids = ids.Concat(WizardConfiguration.CompIdsInZUAZZASet);


			// The range is open-ended, from the given begin up to the maximum date.
			this.dataOperationRange = new DateRange(initDates.BeginHrDataOperationRange, DateTime.MaxValue);
			dataStorage.Value.InitializeForEmployee(ids.Distinct().ToArray(), dataOperationRange);
			foreach (var el in pages.Values) {
				el.MinValidWorkStartDate = initDates.FirstPossibleDate;
				el.MinValidWorkStartDateSource = initDates.FirstPossibleDateSource;
			}
		}
		public void ReloadData(string pageTitle, int compId, int attrId, int empId) {
			// A compId of 0 reloads the whole page, otherwise only that component; dictionary
			// caches are cleared only for a whole-page reload.
			var compIds = compId == 0 ? WizardConfiguration.PageTitleToCompIds[pageTitle] : new[] { compId };
			dataStorage.Value.InitializeForEmployee(compIds, dataOperationRange);
			if (compId == 0) {
				WizardConfiguration.PageTitleToDictNames[pageTitle].ToList().ForEach(dictStorage.ClearCache);
			}
			// Passes true as the visited flag, so defaults are not applied over reloaded data.
			PopulatePage(pageTitle, empId, true, compId, attrId);
		}

		public void PopulatePage(string pageTitle, int empId, bool wasEverWisited, int compId, int attrId) {

			// Without employment dates the full range is used, so Begin is DateTime.MinValue and
			// counts as no employment.
			var employmentDates = dataStorage.Value.EmploymentDates ?? DateRange.FromMinToMax;
			var firstDate = ((IPeriodMgrUnsafe) periodMgr).FirstDayPossibleOperateOnEmployee(empId);
			// The minimum start date is only ever raised, and then its source is marked as the
			// first possible operation.
			if(firstDate > pages[pageTitle].MinValidWorkStartDate) {
				pages[pageTitle].MinValidWorkStartDate = firstDate;
				pages[pageTitle].MinValidWorkStartDateSource = FirstPosibleDateSource.FirstPossibleOperation;
			}
			// With no employment begin the period is treated as open.
			pages[pageTitle].IsPeriodNotClosed = 
			employmentDates.Begin != DateTime.MinValue
				? !((IPeriodMgrUnsafe) periodMgr).IsDayClosedOrLocked(empId, employmentDates.Begin)
				: true;
			PopulatePageDictsFromStorage(pageTitle);
			PopulatePageDataFromStorage(pageTitle, empId, wasEverWisited, compId, attrId);
			// Templates and events are loaded only when the whole page is populated, not for a
			// single component.
			if (compId <= 0) {
				PopulateEvents(pageTitle, employmentDates.Begin);
				PopulateTemplates(pageTitle, empId, employmentDates.Begin);
			}
		}

		public bool SavePage(string pageTitle, int empId) {
			var saved = PopulateStorageDataFromPage(pageTitle, empId);
			if (saved) {
				// Employment dates are read after the save, so they reflect what the page just
				// stored; events are given a range of twelve months from that date.
				var empDate = dataStorage.Value.EmploymentDates.Begin;
				SaveTemplates(pageTitle, empDate, empId);
				SaveEvents(pageTitle, empDate, empDate.AddMonths(12));
			}

			return saved;
		}
		public void UpdateAllEmploymentRelatedDates(int empId, DateTime lastSavedDate) {
			// Ids below 1 mean the employee does not exist yet, so there is nothing to update.
			if (empId < 1) return;

			var empDates = dataStorage.Value.EmploymentDates;

			if (empDates.Begin == DateTime.MinValue) return; // when current employee has no employment history

			// ensure that templates are read and then when they're changed it will affect update handled in dataStorage here
			empTemplates.Read(empId, empDates.Begin);

			// Templates are read before this check; dates are only moved when the employment begin
			// differs from the last saved date.
			if (empDates.Begin == lastSavedDate) return;

			// An existing employee only gets a configured set of components closed; a new one has
			// every component with a date-update definition moved.
			var comps = isForExistingEmpoyee
				? WizardConfiguration.CompIdsWhichShouldBeClosedForExistingEmployee
				: WizardConfiguration.CompIdToDateUpdateDefinition.Keys.ToArray();
			dataStorage.Value.UpdateEmploymentRelatedDates(comps, empDates.Begin);
			empTemplates.UpdateBeginDateForSpecified(empDates.Begin);
		}

		public void RefreshDictionaryForPage(DictionaryName dictName, string pageTitle) {

			var storage = pagesAsDictStorages[pageTitle];
			var oldDict = storage.Read(dictName);
			// Only a page that already holds this dictionary gets it refreshed.
			if (oldDict == null) return;

			// The cache is cleared first so the next Read fetches fresh data.
			dictStorage.ClearCache(dictName);
			var newDict = dictStorage.Read(dictName);
			storage.Save(newDict);
			pages[pageTitle].RaiseAllPropertiesChanged();
		}

		public IEmplData ReadEmpIdData(string pageTitle) {
			return pagesAsHrDataStorages[pageTitle].EmployeeIdData;
		}

		private bool PopulateStorageDataFromPage(string pageTitle, int empId) {
			// An id below 1 means the employee is not created yet: it is added from the page's
			// identification data and locked, and if no id comes back nothing is saved and false
			// is returned.
			if (empId < 1) {
				var empIdData = ReadEmpIdData(pageTitle);
				var newEmpId = ((IEmployeeMgrUnsafe) empMgr).AddEmployee(empIdData)?.id ?? 0;
				if (newEmpId > 0) {
					empId = newEmpId;
					setLock(newEmpId);
				} else {
					return false;
				}
			}

			// The summary step carries no HR data of its own, so only employee creation applies to
			// it.
			if (pageTitle == NewEmployeeResources.SummaryStepTitle) return true;

			var changedPage = pagesAsHrDataStorages[pageTitle];
			var pageData = changedPage.ReadWizardHrData(new int[0]);

			// A failed save only shows a warning; the page is still refreshed from storage below.
			var saved = dataStorage.Value.SaveWizardHrData(pageData);
			if (!saved) {
				msgService.ShowWarning("Nie udało się zapisać wszsytkich danych.");
			}

			// Reading back from storage lets the page show the stored state together with a
			// possibly new employee id.
			var storageData = dataStorage.Value.ReadWizardHrData(WizardConfiguration.PageTitleToCompIds[pageTitle]);
			storageData.EmpId = empId;
			changedPage.SaveWizardHrData(storageData);
			return saved;
		}

		private void PopulatePageDataFromStorage(string pageTitle, int empId, bool wasEverWisited, int compId, int attrId) {
			var compIds = compId == 0 ? WizardConfiguration.PageTitleToCompIds[pageTitle] : new[] { compId };
			var page = pagesAsHrDataStorages[pageTitle];
			// For an employee not yet created nothing is read, and each component gets an empty
			// update value instead.
			var read = empId <= 0 ?
				new WizardHrData {
					SingleValues = compIds.ToDictionary(x => x, x => HrDataComponentValue.CreateForUpdate(x)) }
				:
				dataStorage.Value.ReadWizardHrData(compIds);


			var wiz = read;
			// Defaults are applied only on a page's first visit, except for the identification
			// step of an existing employee.
			wiz = wasEverWisited || (pageTitle == NewEmployeeResources.IdentificationDataStepTitle && isForExistingEmpoyee)
				? wiz
				: SetDefaultValues(wiz, pageTitle);

			if (attrId > 0) {
				// A positive attrId narrows the component to that attribute; it relies on compId
				// being present in SingleValues.
				wiz.SingleValues[compId] = wiz.SingleValues[compId].FilterAttributtes(attrId);
			}
			wiz.EmpId = empId;
			page.SaveWizardHrData(wiz);
		}

		private void PopulatePageDictsFromStorage(string pageTitle) {

			var dictsNeeded = WizardConfiguration.PageTitleToDictNames[pageTitle];
			var target = pagesAsDictStorages[pageTitle];
			foreach (var name in dictsNeeded) {
				var read = dictStorage.Read(name);
				target.Save(read);
			}
		}
		private WizardHrData SetDefaultValues(WizardHrData hrData, string pageTitle) {
			// Defaults are re-keyed from data name to data id and kept only for components that
			// belong to this page.
			var defaults = WizardConfiguration.DataNameToDefaultValue
			.ToDictionary(x => HrDataNamesMapping.DataIds[x.Key], x => x.Value)
			.Where(x => WizardConfiguration.PageTitleToCompIds[pageTitle].Contains(x.Key.CompId));
			var compIds = defaults.Select(x => x.Key.CompId).Distinct();

			foreach (var compId in compIds) {
				var compVal = hrData.SingleValues.TryGetValue(compId, out var value) && null != value
					? value
					: HrDataComponentValue.CreateForAdd(compId, new DateRange(DateTime.MinValue, DateTime.MaxValue));
				foreach (var attr in defaults.Where(x => x.Key.CompId == compId)) {
					
					// An attribute may take its default when it is absent, has no value, or its
					// value reports IsDefault.
					var defaultVal = compVal.Attributes.FirstOrDefault(x => x.DataId == attr.Key)?.Value?.IsDefault() ?? true;
					if (defaultVal) {
						if (attr.Key.Type != HrValueType.Extended) {
							compVal = compVal.AddOrUpdateAttribute(attr.Key, attr.Value);
						} else {
							// Extended defaults are looked up in a dictionary, by element value
							// when no attribute name is set, otherwise by attribute value.
							var extendedValue = (HrDataValueForDefault)attr.Value; 
							var newOne = dictStorage.Read(extendedValue.DictName).Elements
								.FirstOrDefault(x => string.IsNullOrEmpty(extendedValue.AttrName)
									? x.Value.Equals(extendedValue.ElemValue)
									: (x.Attribute != null && x.Attribute.Equals(extendedValue.AttrValue)));
							// With no matching element the attribute is left as it was.
							if (newOne != null) {
								compVal = compVal.AddOrUpdateAttribute(attr.Key, HrDataValue.From(newOne.DictId, newOne.ValueId));
							}
						}
				}
				}

				hrData.SingleValues[compId] = compVal;
			}
			return hrData;
		}
		private HrDataComponentValue CreateUpdateComp(int compId, DateUpdateDefinition updateDef, DateTime newDate) {
			// A missing begin or end delegate leaves that bound open, at the minimum or maximum
			// date.
			var updateBegin = updateDef.UpdateBegin?.Invoke(newDate) ?? DateTime.MinValue;
			var updateEnd = updateDef.UpdateEnd?.Invoke(newDate) ?? DateTime.MaxValue;
			var comp = HrDataComponentValue.CreateForUpdate(compId, new DateRange(updateBegin, updateEnd));

			if (updateDef.UpdateAttr != null) {
				var attrDate = updateDef.UpdateAttr(newDate);
				comp = comp.AddOrUpdateAttribute(updateDef.AttrId, HrValueType.Date, HrDataValue.From(attrDate));
			}

			return comp;
		}

		private void SaveTemplates(string title, DateTime employmentDate, int empId) {
			// Pages without template and event slots are skipped.
			var page = pages[title] as ITempsEventsStorage<DataSlot>;
			if (page == null) return;

			// Templates are read for the employee first, so the removals and assignments below
			// apply to that loaded set.
			empTemplates.Read(empId, employmentDate);

			var slotsTpl = page.ReadSlotsTpl();
			// Empty slots are removed; filled slots are then assigned over a configured range, or
			// from the employment date onward.
			foreach (var slot in slotsTpl.Where(x => !x.HasValue)) {
				empTemplates.Remove(slot.Id);
			}

			foreach (var slot in slotsTpl.Where(x => x.HasValue)) {
				var range = WizardConfiguration.TemplIdToDateUpdateDefinition.TryGetValue(slot.Id, out var def)
					? new DateRange(def.UpdateBegin(employmentDate), def.UpdateEnd?.Invoke(employmentDate) ?? DateTime.MaxValue)
					: new DateRange(employmentDate, DateTime.MaxValue);
				empTemplates.Assign(slot.Id, range.Begin, range.End);
			}
		}
		private void SaveEvents(string title, DateTime begin, DateTime end) {
			var page = pages[title] as ITempsEventsStorage<DataSlot>;
			if (page == null) return;

			var slots = page.ReadSlots();
			foreach (var slot in slots.Where(x => x.HasValue)) {
				wizardEvents.Value.AssignAndExecuteEvent(slot.Id, begin);
			}
			foreach (var slot in slots.Where(x => !x.HasValue)) {
				wizardEvents.Value.RemoveEvent(slot.Id, begin);
			}
		}

		private void PopulateTemplates(string title, int empId, DateTime begin) {
			var page = pages[title] as ITempsEventsStorage<DataSlot>;
			if (page == null) return;

			// Every template read for the employee becomes a slot marked as filled.
			var slotsTpl = empTemplates.Read(empId, begin).Select(X => new DataSlot(X.TemplateId, true)).ToArray();
			page.WriteSlotsTpl(slotsTpl);
		}
		private void PopulateEvents(string title, DateTime begin) {
			var page = pages[title] as ITempsEventsStorage<DataSlot>;
			// Without an employment begin no events are loaded into the page.
			if (page == null || begin == DateTime.MinValue) return;

			var slots = wizardEvents.Value.ReadEventDefIds(begin).Select(X => new DataSlot(X, true)).ToArray();
			
			page.WriteSlots(slots);
		}

		private bool CheckIfPreviousPagesContainCompId(string pageTitle, int compId) {
			// Walks the pages in the order the configuration enumerates them and stops at the
			// given page; it returns true only if an earlier page lists the component.
			foreach (var key in WizardConfiguration.PageTitleToCompIds.Keys) {
				if (key == pageTitle) return false;
				if (WizardConfiguration.PageTitleToCompIds[key].Contains(compId)) return true;
			}

			return false;
		}

	}
}
