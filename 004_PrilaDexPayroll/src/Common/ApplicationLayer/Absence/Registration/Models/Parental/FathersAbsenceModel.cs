/*
 * Manages one absence event for one employee, along with three child values (name, surname, birth
 * date) held in a child-selection view model. CanSaveEvents asks the events model whether the
 * period can be added or updated, and it caches the last checked definition and dates so a
 * repeated check returns the stored verdict and conflicts. GetDateFromEvent loads an existing
 * instance, switches to edit mode and fills the view model. SaveEvents, RemoveEvents and
 * ConfirmEvents then act on that instance. Child values go through the HR manager for closed
 * instances and through the absence-states repository otherwise.
 */
using DevExpress.Mvvm.POCO;
using PrilaDex.Payroll.Common.ApplicationLayer.AbsenceRegistration;
using PrilaDex.Payroll.Common.ApplicationLayer.AbsenceRegistration.Models.Interfaces;
using PrilaDex.Payroll.Common.ApplicationLayer.AbsenceRegistration.ViewModels;
using PrilaDex.Payroll.Common.ApplicationLayer.Absence.Registration.ConfigurationAndConstants;
using PrilaDex.Payroll.Common.ApplicationLayer.Absence.Registration.ViewModels;
using PrilaDex.Payroll.Common.ApplicationLayer.Properties;
using PrilaDex.Payroll.Common.Interfaces.Absence;
using PrilaDex.Payroll.Interfaces;
using PrilaDex.Payroll.Interfaces.Business;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PrilaDex.Payroll.Common.ApplicationLayer.Absence.Registration.Models.Parental
{
	/// <summary>
	/// A null baseInstance means the next save creates an event, and a non-null one means the next
	/// save updates it.
	/// </summary>
	public class FathersAbsenceModel
	{
		private int idEmployee;

		/// <summary>
		/// Stays 0 when the mapping has no entry, and then CanSaveEvents and SaveEvents return
		/// false without calling the events model.
		/// </summary>
		private int idEventDef;

		private readonly IAbsenceStatesRepo absenceStatesRepo;

		private readonly IEventsModel eventsModel;

		private IEventInstance baseInstance;

		private readonly IHRMgr hRMgr;

		/// <summary>
		/// Conflicting event ids from the last real check, reused on cache hits.
		/// </summary>
		private List<int> conflictedBaseEventIds;

		private SelectChildViewmodel selectChildVM;

		/// <summary>
		/// Holds, in order, the definition id, from, to, child name, surname and birth date.
		/// CanSaveEvents compares only the first three, and IsEditAndChange compares all six.
		/// </summary>
		private Tuple<int, DateTime, DateTime, string, string, DateTime?> baseInstanceTupleLastCheck;

		private bool isBaseInstanceValid;

		/// <summary>
		/// While set, CanSaveEvents returns false immediately. It is set when a check starts and
		/// cleared on each return path after that.
		/// </summary>
		private bool isStillChecking;

		private bool isEditMode;

		public bool HasEventsConfirmed
		{
			get
			{
				if (baseInstance != null)
				{
					return baseInstance.IsClosed;
				}
				return false;
			}
		}

		public FathersAbsenceModel(IHRMgr hRMgr, IEventsModel eventsModel, IAbsenceStatesRepo absenceStatesRepo, SelectChildViewmodel selectChildVM, int idEmployee)
		{
			this.eventsModel = eventsModel;
			this.absenceStatesRepo = absenceStatesRepo;
			this.idEmployee = idEmployee;
			this.selectChildVM = selectChildVM;
			this.hRMgr = hRMgr;

			// Read only here, so Clear and ChangeEmp keep the definition id.
			if (AbsenceMappings.ParentaLeaveToEventId.ContainsKey("Urlop ojcowski"))
			{
				idEventDef = AbsenceMappings.ParentaLeaveToEventId["Urlop ojcowski"];
			}
		}

		private string GetAbsenceName(long defId)
		{
			return eventsModel.GetAbsenceName(defId);
		}

		/// <summary>
		/// Resets the employee to 0, so save, remove and confirm return false until ChangeEmp is
		/// called. The view model and the last conflict list are kept.
		/// </summary>
		public void Clear()
		{
			isEditMode = false;
			isStillChecking = false;
			idEmployee = 0;
			baseInstance = null;
			baseInstanceTupleLastCheck = null;
			isBaseInstanceValid = false;
		}

		/// <summary>
		/// Drops the cached verdict but keeps the loaded instance and edit mode.
		/// </summary>
		public void ChangeEmp(int employeeId)
		{
			idEmployee = employeeId;
			baseInstanceTupleLastCheck = null;
			isBaseInstanceValid = false;
		}

		/// <summary>
		/// Returns false without querying when the employee id is below 1, either date is null or a
		/// check is running. wasChecked tells the caller whether the events model was actually
		/// asked. forceCanSaveViaEventMgr bypasses the cache.
		/// </summary>
		public bool CanSaveEvents(DateTime? applicationPeriodFrom, DateTime? applicationPeriodTo, out string error, out string warning, out bool wasChecked, out PrilaDex.Payroll.Common.ApplicationLayer.Absence.Registration.ViewModels.ConflictData[] conflictedAbsences, bool forceCanSaveViaEventMgr)
		{
			error = null;
			warning = string.Empty;
			wasChecked = false;
			conflictedAbsences = Array.Empty<PrilaDex.Payroll.Common.ApplicationLayer.Absence.Registration.ViewModels.ConflictData>();

			if (idEmployee < 1 || !(applicationPeriodFrom != null) || !(applicationPeriodTo != null) || isStillChecking)
			{
				return false;
			}
			isStillChecking = true;

			if (idEventDef > 0)
			{
				// A cache hit needs a prior real check (a non-null conflict list) and the same
				// definition id and dates. Changes to the child values alone do not invalidate it.
				if (!forceCanSaveViaEventMgr && baseInstanceTupleLastCheck != null && conflictedBaseEventIds != null && baseInstanceTupleLastCheck.Item1 == idEventDef && baseInstanceTupleLastCheck.Item2 == applicationPeriodFrom && baseInstanceTupleLastCheck.Item3 == applicationPeriodTo)
				{
					isStillChecking = false;
					conflictedAbsences = ToConflictedData(conflictedBaseEventIds);
					return isBaseInstanceValid;
				}
				// Items four to six are carried over, null after Clear or ChangeEmp, so
				// IsEditAndChange still compares against the child values primed by
				// GetDateFromEvent.
				baseInstanceTupleLastCheck = new Tuple<int, DateTime, DateTime, string, string, DateTime?>(idEventDef, applicationPeriodFrom.Value, applicationPeriodTo.Value, baseInstanceTupleLastCheck?.Item4, baseInstanceTupleLastCheck?.Item5, baseInstanceTupleLastCheck?.Item6);
				conflictedBaseEventIds = new List<int>();

				wasChecked = true;
				// With a loaded instance the change is validated as an update, and otherwise as a
				// new event for this employee and definition.
				if (baseInstance != null)
				{
					if (eventsModel.CanUpdateEvent(baseInstance, applicationPeriodFrom.Value, applicationPeriodTo.Value, out error, out warning, out AbsenceRegistrationEnums.EventErrorCode errorCode, out conflictedBaseEventIds, null, null))
					{
						isBaseInstanceValid = true;
						isStillChecking = false;
						return true;
					}

					isBaseInstanceValid = false;
				}
				else
				{
					if (eventsModel.CanAddEvent(idEmployee, idEventDef, applicationPeriodFrom.Value, applicationPeriodTo.Value, out error, out warning, out AbsenceRegistrationEnums.EventErrorCode errorCode2, out conflictedBaseEventIds, null))
					{
						isBaseInstanceValid = true;
						isStillChecking = false;
						return true;
					}

					isBaseInstanceValid = false;
				}
				// Only the failure path fills conflictedAbsences here, but a later cache hit
				// converts whatever ids were stored, even for a valid result.
				conflictedAbsences = ToConflictedData(conflictedBaseEventIds);
			}
			isStillChecking = false;
			return false;
		}

		/// <summary>
		/// A null list counts as empty, and ids whose lookup fails are skipped. Each found event
		/// becomes a ConflictData built through ViewModelSource, which requires both of its dates
		/// to have values.
		/// </summary>
		private PrilaDex.Payroll.Common.ApplicationLayer.Absence.Registration.ViewModels.ConflictData[] ToConflictedData(List<int> conflictedIds)
		{
			return (from x in (conflictedIds ?? new List<int>()).Select((Func<int, IEventInstance>)GetEventById)
				where x != null
				select x).Select((Func<IEventInstance, PrilaDex.Payroll.Common.ApplicationLayer.Absence.Registration.ViewModels.ConflictData>)((IEventInstance x) => ViewModelSource.Create<PrilaDex.Payroll.Common.ApplicationLayer.Absence.Registration.ViewModels.ConflictData>(() => new PrilaDex.Payroll.Common.ApplicationLayer.Absence.Registration.ViewModels.ConflictData(GetAbsenceName(x.IdDef), x.DataOd.Value, x.DataDo.Value)))).ToArray();
		}

		private IEventInstance GetEventById(int eventId)
		{
			if (!eventsModel.GetEventById(eventId, out IEventInstance evi))
			{
				return null;
			}
			return evi;
		}

		/// <summary>
		/// Returns the single instance id only when an instance is loaded with a positive id, and
		/// otherwise an empty array.
		/// </summary>
		public int[] GetEventIds()
		{
			if (baseInstance?.IdInst > 0)
			{
				return new int[1] { (int)baseInstance.IdInst };
			}
			return Array.Empty<int>();
		}

		/// <summary>
		/// Always returns null and delivers the dates through the out parameters. Passing null
		/// clears the loaded instance but leaves isEditMode as it was.
		/// </summary>
		public ITemplate GetDateFromEvent(IEventInstance eventInstance, out DateTime? beginDate, out DateTime? endDate)
		{
			DateTime? dateTime;
			endDate = (dateTime = default(DateTime?));
			endDate = (beginDate = dateTime);
			baseInstance = eventInstance;
			if (baseInstance != null)
			{
				beginDate = baseInstance.DataOd;
				endDate = baseInstance.DataDo;
				// Runs before the tuple is built because the tuple takes the child values just
				// read into the view model.
				ReadHrData(baseInstance, selectChildVM);
				if (eventInstance.DataOd.HasValue && eventInstance.DataDo.HasValue)
				{
					// Primes the last-check tuple so IsEditAndChange reports no change until the
					// dates or child data differ.
					baseInstanceTupleLastCheck = new Tuple<int, DateTime, DateTime, string, string, DateTime?>((int)eventInstance.IdDef, eventInstance.DataOd.Value, eventInstance.DataDo.Value, selectChildVM.Name, selectChildVM.Surname, selectChildVM.BirthdayDate);
					isBaseInstanceValid = true;
				}
				isEditMode = true;
			}
			return null;
		}

		public bool HasEvent()
		{
			return baseInstance != null;
		}

		/// <summary>
		/// Outside edit mode this always returns true.
		/// </summary>
		public bool IsEditAndChange(bool toConfirmed)
		{
			if (!isEditMode)
			{
				return true;
			}
			// The flag means unchanged. It turns false only when the definition ids match and a
			// date or child value differs, so a definition mismatch or a missing tuple leaves it
			// true.
			bool flag = true;
			if (baseInstance != null)
			{
				long? num = baseInstance.IdDef;
				long? num2 = baseInstanceTupleLastCheck?.Item1;
				if (num.GetValueOrDefault() == num2.GetValueOrDefault() && num != null == (num2 != null))
				{
					DateTime? dataOd = baseInstance.DataOd;
					DateTime? item = baseInstanceTupleLastCheck?.Item2;
					if (!(dataOd == item) || baseInstance.DataDo != baseInstanceTupleLastCheck?.Item3 || baseInstanceTupleLastCheck.Item4 != selectChildVM.Name || baseInstanceTupleLastCheck.Item5 != selectChildVM.Surname || baseInstanceTupleLastCheck.Item6 != selectChildVM.BirthdayDate)
					{
						flag = false;
					}
				}
			}
			// For example, an unchanged instance returns false when toConfirmed is false. With
			// toConfirmed true it returns true if the instance is still open, and false if it is
			// already closed.
			if (flag && (!toConfirmed || baseInstance.IsClosed))
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// The selectChildVM parameter hides the field, so child values are saved from the passed
		/// model. The cache tuple is not updated here.
		/// </summary>
		public bool SaveEvents(DateTime? applicationPeriodFrom, DateTime? applicationPeriodTo, SelectChildViewmodel selectChildVM, out string message)
		{
			message = null;
			if (idEmployee < 1 || !(applicationPeriodFrom != null) || !(applicationPeriodTo != null))
			{
				return false;
			}
			if (idEventDef > 0)
			{
				if (baseInstance != null)
				{
					// New dates are written onto the instance before the update call.
					baseInstance.DataOd = applicationPeriodFrom;
					baseInstance.DataDo = applicationPeriodTo;
					eventsModel.UpdateEventWithScope(baseInstance, applicationPeriodFrom.Value, applicationPeriodTo.Value, null);
				}
				else
				{
					baseInstance = eventsModel.SaveEventWithScope(idEmployee, idEventDef, applicationPeriodFrom.Value, applicationPeriodTo.Value, (List<int>)null);
				}
				SaveHrData(baseInstance, selectChildVM);
				// Success means an instance exists after the call. After creation, that depends on
				// whether SaveEventWithScope returned one.
				return baseInstance != null;
			}
			return false;
		}

		/// <summary>
		/// Returns true when nothing is loaded.
		/// </summary>
		public bool RemoveEvents(out string message)
		{
			message = null;
			if (idEmployee < 1)
			{
				return false;
			}
			if (baseInstance != null)
			{
				if (!eventsModel.RemoveEventWithScope(baseInstance))
				{
					message = AbsenceRegistrationResources.AbsenceRemoveError;
					return false;
				}
				// Linked entries are removed only after the event removal succeeds. baseInstance
				// still refers to the removed event afterwards.
				absenceStatesRepo.RemoveLinkedInstances((int)baseInstance.IdInst);
			}
			return true;
		}

		/// <summary>
		/// Closed instances are written into the HR component row that belongs to the event, and
		/// open ones are stored in the repository.
		/// </summary>
		private void SaveHrData(IEventInstance additionalInstance, SelectChildViewmodel selectChildVM)
		{
			if (additionalInstance == null || selectChildVM == null)
			{
				return;
			}
			if (additionalInstance.IsClosed)
			{
				// Clears previously loaded values before the employee and component are set.
				hRMgr.FreeValues();
				hRMgr.SetEmpId(additionalInstance.IdPracownika);
				hRMgr.AddHRComponent(15571L);
				// A missing start or end widens the load range to DateTime.MinValue or
				// DateTime.MaxValue.
				DateTime arg = (DateTime)(additionalInstance.DataOd.HasValue ? additionalInstance.DataOd : DateTime.MinValue);
				DateTime arg2 = (DateTime)(additionalInstance.DataDo.HasValue ? additionalInstance.DataDo : DateTime.MaxValue);
				hRMgr.LoadValues(arg, arg2);
				hRMgr.GetComponent(out IHRComponent result, 15571L);
				if (result.GetValuesCount() > 0)
				{
					// Rows are indexed from 1 through the count inclusive. Only the first row
					// whose event id matches is written, and SaveValues runs only then, so with no
					// match nothing is saved.
					for (int i = 1; i <= result.GetValuesCount(); i++)
					{
						if (result.GetEventID(i) != additionalInstance.IdInst)
						{
							continue;
						}

						result.GetValue(out IHRValue value, i, result.GetAttribIndexById(8427));
						// An attribute is overwritten whenever the HR row provides a value object
						// for it, including when the stored value is empty.
						if (value != null)
						{
							value.StrValue = selectChildVM.Name;
							result.SetValue(value, i, result.GetAttribIndexById(8427));
						}

						result.GetValue(out value, i, result.GetAttribIndexById(8431));
						if (value != null)
						{
							value.StrValue = selectChildVM.Surname;
							result.SetValue(value, i, result.GetAttribIndexById(8431));
						}

						result.GetValue(out value, i, result.GetAttribIndexById(16126));
						if (value != null)
						{
							value.date = selectChildVM.BirthdayDate;
							result.SetValue(value, i, result.GetAttribIndexById(16126));
						}

						hRMgr.SaveValues();

						return;
					}
					return;
				}
				return;
			}
			// Each value is keyed by instance id, component and attribute. The birth date is
			// passed as a nullable date.
			absenceStatesRepo.SaveRelatedHrData((int)additionalInstance.IdInst, 15571, 8427, selectChildVM.Name);
			absenceStatesRepo.SaveRelatedHrData((int)additionalInstance.IdInst, 15571, 8431, selectChildVM.Surname);
			absenceStatesRepo.SaveRelatedHrData((int)additionalInstance.IdInst, 15571, 16126, selectChildVM.BirthdayDate);
		}

		/// <summary>
		/// Reads the same three values back. On the closed path, an empty HR value leaves the view
		/// model's current value in place.
		/// </summary>
		private void ReadHrData(IEventInstance additionalInstance, SelectChildViewmodel selectChildVM)
		{
			if (additionalInstance == null || selectChildVM == null)
			{
				return;
			}
			if (additionalInstance.IsClosed)
			{
				hRMgr.FreeValues();
				hRMgr.SetEmpId(additionalInstance.IdPracownika);
				hRMgr.AddHRComponent(15571L);
				DateTime arg = (additionalInstance.DataOd.HasValue ? additionalInstance.DataOd.Value : DateTime.MinValue);
				DateTime arg2 = (additionalInstance.DataDo.HasValue ? additionalInstance.DataDo.Value : DateTime.MaxValue);
				hRMgr.LoadValues(arg, arg2);
				IHRComponent result = null;
				IHRValue value = null;
				hRMgr.GetComponent(out result, 15571L);
				if (result.GetValuesCount() > 0)
				{
					for (int i = 1; i <= result.GetValuesCount(); i++)
					{
						if (result.GetEventID(i) != additionalInstance.IdInst)
						{
							continue;
						}
						result.GetValue(out value, i, result.GetAttribIndexById(8427));
						if (value != null && !string.IsNullOrEmpty(value.StrValue))
						{
							selectChildVM.Name = value.StrValue;
						}
						result.GetValue(out value, i, result.GetAttribIndexById(8431));
						if (value != null && !string.IsNullOrEmpty(value.StrValue))
						{
							selectChildVM.Surname = value.StrValue;
						}
						result.GetValue(out value, i, result.GetAttribIndexById(16126));
						if (value != null && value.date!=null)
						{
							selectChildVM.BirthdayDate = value.date;
						}
						return;
					}
					return;
				}
				return;
			}

			// On the repository path, a missing name or surname becomes an empty string.
			IAbsenceStates absenceStates = absenceStatesRepo.ReadRelatedHrDataOrNull((int)additionalInstance.IdInst, 15571, 8427);
			selectChildVM.Name = ((absenceStates != null) ? absenceStates.Value : string.Empty);
			absenceStates = absenceStatesRepo.ReadRelatedHrDataOrNull((int)additionalInstance.IdInst, 15571, 8431);
			selectChildVM.Surname = ((absenceStates != null) ? absenceStates.Value : string.Empty);
			absenceStates = absenceStatesRepo.ReadRelatedHrDataOrNull((int)additionalInstance.IdInst, 15571, 16126);
			// A missing birth date leaves the current value unchanged, while text that fails
			// DateTime.TryParse (current culture) sets it to null.
			if (absenceStates != null)
			{
				if (DateTime.TryParse(absenceStates.Value, out var result2))
				{
					selectChildVM.BirthdayDate = result2;
				}
				else
				{
					selectChildVM.BirthdayDate = null;
				}
			}
		}

		/// <summary>
		/// With no instance loaded this returns true. The flag is always true here, so the result
		/// equals ConfirmEvent's.
		/// </summary>
		public bool ConfirmEvents(out string message)
		{
			bool flag = true;
			message = null;
			if (idEmployee < 1)
			{
				return false;
			}
			if (!(flag & ConfirmEvent(ref baseInstance)))
			{
				message = AbsenceRegistrationResources.AbsenceExecuteError;
				return false;
			}
			return true;
		}

		/// <summary>
		/// The ref parameter lets the reloaded instance replace baseInstance, so IsClosed and the
		/// other fields reflect the state after execution.
		/// </summary>
		private bool ConfirmEvent(ref IEventInstance instance)
		{
			if (instance != null)
			{
				// Deactivates the named action for this instance before it is executed.
				eventsModel.SetUnactiveAction(instance, new List<string> { "Zestawienie rozliczenia zasiłków" });

				if (!eventsModel.ExecuteEvent(instance) || !eventsModel.GetEventById(instance.IdInst, out IEventInstance evi))
				{
					return false;
				}
				instance = evi;
			}
			return true;
		}
	}
}
