/*
 * Represents one pending change to an employee's absence event (add, change dates, remove, or
 * replace with a different event) and applies it through an IEventsModel. Update picks the case by
 * comparing the existing instance's definition id with the target id. Each step is checked with
 * the model's Can… method before the matching save, update or remove call. Alongside the change,
 * Update builds a second UpdateEvent that reverses it and passes the instance now in place to the
 * setInstance callback. UpdateEventsList applies a list in order and, on the first failure, runs
 * the collected reversals backwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PrilaDex.Payroll.Common.ApplicationLayer.AbsenceRegistration;
using PrilaDex.Payroll.Common.ApplicationLayer.AbsenceRegistration.Models.Interfaces;
using PrilaDex.Payroll.Interfaces.Business;
using static PrilaDex.Payroll.Common.ApplicationLayer.AbsenceRegistration.AbsenceRegistrationEnums;

namespace PrilaDex.Payroll.Common.ApplicationLayer.Absence.Registration.Models.Interfaces
{
  /// <summary>
  /// Class reepresenting an action which updates absence event in a database
  /// </summary>
  public class UpdateEvent
  {
    /// <summary>
    /// The existing event; it is null when the change adds a new one. Update never replaces it; the
    /// resulting instance goes to setInstance and into the reversing object.
    /// </summary>
    private IEventInstance currentInstance;
    /// <summary>
    /// Target values; null means nothing is to be set. A null id together with an existing instance
    /// means the event is to be removed.
    /// </summary>
    private int? eventIdToSet;
    private DateTime? dateFromToSet;
    private DateTime? dateToToSet;
    private int empId;
    private Action<IEventInstance> setInstance;
    private IEventsModel eventsModel;
    private string errorMessage;

    public Action<IEventInstance> SetInstanceAction { set => setInstance = value; }

    /// <summary>
    /// The cast to IEventDescription throws if the instance does not implement it; ?. only guards
    /// against null. An IdDef that is not a boxed long gives null, which Update treats as having no
    /// existing event.
    /// </summary>
    int? currentEventId => ((IEventDescription)currentInstance)?.IdDef is long intEventID ? (int?)intEventID : null;
    DateTime? currentDateFrom => ((IEventDescription)currentInstance)?.DataOd;
    DateTime? currentDateTo => ((IEventDescription)currentInstance)?.DataDo;
    public IEventInstance CurrentInstance => currentInstance;
    public DateTime? DateFromToSet => dateFromToSet;
    public DateTime? DateToToSet => dateToToSet;
    /// <summary>
    /// Gets performed action required to set the instance
    /// </summary>
    public UpdateEventAction Action
    {
      // Worked cases: an instance with both dates null gives ToRemove whatever the id is. An
      // instance with both dates set but a null id gives None. Update does not read this property
      // and decides by the ids instead.
      get
      {
        if (currentInstance != null && dateFromToSet == null && dateToToSet == null)
          return UpdateEventAction.ToRemove;

        if (currentInstance != null && dateFromToSet != null && dateToToSet != null && eventIdToSet != null)
          return UpdateEventAction.ToUpdate;

        if (currentInstance == null && dateFromToSet != null && dateToToSet != null && eventIdToSet != null)
          return UpdateEventAction.ToAdd;

        return UpdateEventAction.None;
      }
    }

    /// <summary>
    /// List of errors that should be treated as warnings
    /// </summary>
    public List<EventErrorCode> ErrorsAsWarnings { get; set; }

    /// <summary>
    /// Constructor for existing istance
    /// </summary>
    public UpdateEvent(IEventsModel eventsModel, int empId, IEventInstance instance, Action<IEventInstance> setInstAction)
    {
      // All targets are null, so Update removes the instance if it has a definition id, and
      // otherwise does nothing.
      currentInstance = instance;
      eventIdToSet = null;
      dateFromToSet = null;
      dateToToSet = null;
      Initialize(eventsModel, empId, setInstAction);

    }
    /// <summary>
    /// Constructor for new instance
    /// </summary>
    public UpdateEvent(IEventsModel eventsModel, int empId, int? evId, DateTime? eventFrom, DateTime? eventTo, Action<IEventInstance> setInstAction)
    {
      eventIdToSet = evId;
      dateFromToSet = eventFrom;
      dateToToSet = eventTo;
      currentInstance = null;
      Initialize(eventsModel, empId, setInstAction);
    }

    /// <summary>
    /// Constructor for editing instance
    /// </summary>
    public UpdateEvent(IEventsModel eventsModel, int empId, int? evId, DateTime? eventFrom, DateTime? eventTo, IEventInstance currentInstance, Action<IEventInstance> setInstAction)
    {
      eventIdToSet = evId;
      dateFromToSet = eventFrom;
      dateToToSet = eventTo;
      this.currentInstance = currentInstance;
      Initialize(eventsModel, empId, setInstAction);
    }

    private void Initialize(IEventsModel evModel, int empId, Action<IEventInstance> setInstanceEvent)
    {
      this.empId = empId;
      setInstance = setInstanceEvent;
      errorMessage = null;
      eventsModel = evModel;
    }

    /// <summary>
    /// Saves new event
    /// </summary>
    /// <param name="instance">Saved event instance</param>
    private bool SaveEv(out IEventInstance instance)
    {
      instance = null;
      // All three targets are required. A CanAddEvent refusal is ignored when its code is listed
      // in ErrorsAsWarnings; a null list tolerates nothing. The local errorMessage shadows the
      // field, which is why the field is set through this.
      if (eventIdToSet == null || dateToToSet == null || dateFromToSet == null)
        return false;

      if(
        !eventsModel.CanAddEvent(empId, eventIdToSet.Value, dateFromToSet.Value, dateToToSet.Value, out string errorMessage, out string errorTitle, 
        out EventErrorCode errorCode, out var _)
        && !(ErrorsAsWarnings?.Contains(errorCode) ?? false)
        )
      {
        this.errorMessage = errorMessage;
        return false;
      }

       // The tolerated codes are passed on as ints, and an empty list is passed when none are set.
       // A null result is reported with the generic save message.
       var result = eventsModel.SaveEvent(empId, eventIdToSet.Value, dateFromToSet.Value, dateToToSet.Value, ErrorsAsWarnings?.Select(e => (int)e).ToList() ?? new List<int>());

      if (result == null)
      {
        this.errorMessage = Properties.AbsenceRegistrationResources.AbsenceSaveError;
        return false;
      }

      instance = result;
      return true;
    }
    /// <summary>
    /// Removes current event
    /// </summary>
    private bool RemoveEv()
    {
      if (currentInstance == null)
        return false;

      // Unlike saving, the removal check does not consult ErrorsAsWarnings, so every refusal stops
      // the removal.
      if (!eventsModel.CanRemoveEvent(((IEventDescription)currentInstance).IdInst, out string errorMessage, out EventErrorCode errorCode))
      {
        this.errorMessage = errorMessage;
        return false;
      }

      if (!eventsModel.RemoveEvent(currentInstance))
      {
        this.errorMessage = Properties.AbsenceRegistrationResources.AbsenceRemoveError;
        return false;
      }

      return true;
    }
    /// <summary>
    /// Updates current event dates
    /// </summary>
    private bool UpdateEv()
    {
      if (dateFromToSet == null || dateToToSet == null || currentInstance == null)
        return false;

      // When the dates are unchanged, the model is not called and the step counts as success. Only
      // the dates are changed here; Update routes only the same-id case to this method.
      if (((IEventDescription)currentInstance).DataOd == dateFromToSet && ((IEventDescription)currentInstance).DataDo == dateToToSet)
        return true;

      if (!eventsModel.CanUpdateEvent(currentInstance, dateFromToSet.Value, dateToToSet.Value, out string errorMessage, out string errorTitle, out EventErrorCode errorCode, out List<int> _))
      {
        this.errorMessage = errorMessage;
        return false;
      }

      if (!eventsModel.UpdateEvent(currentInstance, dateFromToSet.Value, dateToToSet.Value))
      {
        this.errorMessage = Properties.AbsenceRegistrationResources.AbsenceUpdateError;
        return false;
      }


      return true;
    }

    /// <summary>
    /// Check if action is possible and then processes it
    /// </summary>
    private bool Update(out UpdateEvent eventToUndo)
    {
      // Starts as a copy of this change, and each branch rewrites it into the inverse. It exists
      // even when Update returns false.
      eventToUndo = new UpdateEvent(eventsModel, empId, eventIdToSet, dateFromToSet, dateToToSet, currentInstance, setInstance);
      if (empId < 1)
        return false;

      // Nothing exists and nothing is to be set, so Update succeeds without calling setInstance.
      if (currentEventId == null && eventIdToSet == null)
        return true;

      if (currentEventId == null && eventIdToSet != null)
      {
        if (!SaveEv(out var instanceToSave))
          return false;

        // Reversing an add means removing the saved instance, so every target is cleared.
        eventToUndo.currentInstance = instanceToSave;
        eventToUndo.eventIdToSet = null;
        eventToUndo.dateFromToSet = null;
        eventToUndo.dateToToSet = null;
      }
      else if (currentEventId != null && eventIdToSet == null)
      {
        if (!RemoveEv())
          return false;

        // Reversing a removal means adding an event with the old id and dates.
        eventToUndo.eventIdToSet = currentEventId;
        eventToUndo.dateFromToSet = currentDateFrom;
        eventToUndo.dateToToSet = currentDateTo;
        eventToUndo.currentInstance = null;
      }
      else if (currentEventId == eventIdToSet)
      {
        if (!UpdateEv())
          return false;

        // The instance and id are kept, and the reversal targets the dates the instance reports at
        // this point.
        eventToUndo.dateFromToSet = currentDateFrom;
        eventToUndo.dateToToSet = currentDateTo;
      }
      else
      {
        // Replacement from id A to id B: A is removed, then B is saved. On success, the reversal
        // holds instance B with target A, so running it takes this branch again, removing B and
        // re-adding A.
        if (!RemoveEv())
          return false;

        eventToUndo.eventIdToSet = currentEventId;
        eventToUndo.dateFromToSet = currentDateFrom;
        eventToUndo.dateToToSet = currentDateTo;
        eventToUndo.currentInstance = null;

        // The caller is told at once that no instance is set, until the save below or the re-add
        // of the old event sets one.
        setInstance(eventToUndo.currentInstance);

        // If this save fails, the old event is re-added here before returning.
        if (!SaveEv(out var instanceToSave))
        {
          eventToUndo.ErrorsAsWarnings = ErrorsAsWarnings;
          eventToUndo.Update(out var _);
          return false;
        }

        eventToUndo.currentInstance = instanceToSave;
      }

      // The callback receives the saved instance for an add, null for a removal, and the unchanged
      // instance for a date update.
      setInstance(eventToUndo.currentInstance);

      return true;
    }

    /// <summary>
    /// Updates all events in list
    /// </summary>
    /// <param name="message">Message to show if unexpected error occured</param>
    /// <returns>True if succeded, false otherwise</returns>
    public static bool UpdateEventsList(List<UpdateEvent> events, out string message, List<EventErrorCode> errorsAsWarnings)
    {
      message = null;
      // This list collects the reversing objects of successful changes only. An empty input
      // returns true with a null message.
      List<UpdateEvent> eventsDone = new List<UpdateEvent>();
      bool anyError = false;
      foreach (var ev in events)
      {
        ev.ErrorsAsWarnings = errorsAsWarnings;
        if (!ev.Update(out var undoEvent))
        {
          anyError = true;
          message = ev.errorMessage;
          break;
        }

        undoEvent.ErrorsAsWarnings = errorsAsWarnings;
        eventsDone.Add(undoEvent);
      }

      if (anyError)
      {
        // Reversals run newest first so each one sees the state its change left behind, and their
        // results are ignored. The failed change itself has no reversal here, but in the replace
        // case it has already re-added the old event itself.
        for (int i = eventsDone.Count - 1; i >= 0; i--)
        {
          eventsDone[i].Update(out var _);
        }
        return false;
      }

      return true;
    }
  }
}
