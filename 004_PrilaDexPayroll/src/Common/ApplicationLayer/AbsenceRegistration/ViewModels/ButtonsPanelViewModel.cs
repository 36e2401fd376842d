/*
 * Holds the command logic and state machine behind an absence window's button panel. The owning
 * view model injects delegates for saving, confirming, removing, summary handling, clearing and
 * closing. Each command calls one of these delegates and, on success, closes the window, clears
 * for a new absence or moves State. A constructor or SetInitialState picks the start state. The
 * Confirm commands lead to ExtendedConfirmedEditNoChanges, where the MoveTo methods step into
 * edited states, and the AddNew-style commands return to ExtendedAdd. Clear drops every delegate
 * once the owner is done.
 */
using System;
using System.Linq;

namespace PrilaDex.Payroll.Common.ApplicationLayer.AbsenceRegistration.ViewModels
{
    public class ButtonsPanelViewModel
	{
        /// <summary>
        /// When false, all three confirm commands report that they cannot run, whatever
        /// CanConfrimAbsence returns.
        /// </summary>
        private readonly bool hasPermisionToExecuteEvent;
        public virtual ButtonsPanelState State { get; protected set; }

        public virtual bool StartedFromAdd { get; protected set; }

        public virtual bool IsPlainEditConfirmed { get; protected set; }

        /// <summary>
        /// Close, ClearForNewAbsence, SaveAbsence, ConfirmAbsence, RemoveAbsence and SaveSummary
        /// are invoked without null checks by the commands that use them, so they must be set
        /// first. The Can delegates may stay null, which makes their checks return true.
        /// </summary>
        public Action Close { get; set; }

		public Action ClearForNewAbsence { get; set; }

		public Func<bool> SaveAbsence { get; set; }

        public Func<bool> CanSaveAbsence { get; set; }

		public Func<bool> ConfirmAbsence { get; set; }

        public Func<bool> CanConfrimAbsence { get; set; }

		public Func<bool> RemoveAbsence { get; set; }

        public Func<bool> CanRemoveAbsence { get; set; }

        public Action ShowSummary { get; set; }

		public Func<bool> SaveSummary { get; set; }

        public Func<bool> CanSaveSummary { get; set; }

        public Action Cancel { get; set; }

		public ButtonsPanelViewModel(bool hasPermisionToExecuteEvent)
		{
			this.hasPermisionToExecuteEvent = hasPermisionToExecuteEvent;
			this.State = ButtonsPanelState.NoState;
		}

		public ButtonsPanelViewModel(ButtonsPanelState initialState, bool hasPermisionToExecuteEvent)
			: this(hasPermisionToExecuteEvent)
		{
			this.SetInitialState(initialState);
		}

		/// <summary>
		/// This overload is chosen by a bool first argument. It starts in PlainEdit, which is not
		/// one of the four states SetInitialState accepts.
		/// </summary>
		public ButtonsPanelViewModel(bool isConfirmed, bool hasPermisionToExecuteEvent)
			: this(hasPermisionToExecuteEvent)
		{
			this.SetInitialStateForPlainEdit(isConfirmed);
		}

		public void SetInitialState(ButtonsPanelState initialState)
		{
			ButtonsPanelState[] allowedStates = new[]
			{
				ButtonsPanelState.PlainAdd,
				ButtonsPanelState.ExtendedAdd,
				ButtonsPanelState.ExtendedSavedEdit,
				ButtonsPanelState.ExtendedConfirmedEditNoChanges
			};

			// Any other state, such as PlainEdit, NoState or an edited state, throws with the
			// allowed list in the message.
			if (!allowedStates.Contains(initialState))
			{
				throw new ArgumentException(
					$"'{nameof(initialState)}' = {initialState} ma nieprawidłową wartość wstępną. Prawidłowe wartości to: {string.Join(", ", allowedStates.Select(x => x.ToString()))}");
			}

			State = initialState;
			StartedFromAdd = new[] { ButtonsPanelState.PlainAdd, ButtonsPanelState.ExtendedAdd }.Contains(initialState);
		}

		public void SetInitialStateForPlainEdit(bool isConfirmed)
		{
			State = ButtonsPanelState.PlainEdit;
			IsPlainEditConfirmed = isConfirmed;
		}

		/// <summary>
		/// Allowed from the unedited confirmed state or from the summary-edited one, so the absence
		/// can be edited after the summary but not the other way round.
		/// </summary>
		public void MoveToAbsenceEditedState()
		{
			if (State == ButtonsPanelState.ExtendedConfirmedEditNoChanges || State == ButtonsPanelState.ExtendedConfirmedSummaryEdited)
			{
				State = ButtonsPanelState.ExtendedConfirmedAbsenceEdited;
			}
			else
			{
				throw new InvalidOperationException("Przejście do stanu edycji nieobecności może się odbyć wyłącznie ze stanu nieedytowanej zatwierdzonej nieobecności lub ze stanu edytowanej tabeli zatwierdzonej nieobecności");
			}
		}

        public void MoveToSummaryEditedState()
        {
            if (State == ButtonsPanelState.ExtendedConfirmedEditNoChanges)
            {
                State = ButtonsPanelState.ExtendedConfirmedSummaryEdited;
            }
            else
            {
                throw new InvalidOperationException("Przejście do stanu edycji tabeli podsumowania może się odbyć wyłącznie ze stanu nieedytowanej zatwierdzonej nieobecności.");
            }
        }

        /// <summary>
        /// Cancel takes precedence: when it is set, Close is not called at all.
        /// </summary>
        public void CloseCmd()
		{
			if (Cancel != null)
			{
                Cancel();
				return;
			} else
            {
                Close();
            }
		}

		#region Extended

		#region Add

		public void SaveAndCloseCmd()
		{
			if (SaveAbsence())
			{
                Close();
			}
		}

		public bool CanSaveAndCloseCmd()
		{
            return CanSaveAbsence?.Invoke() ?? true;
		}

		public void SaveAndAddNewCmd()
		{
			if (SaveAbsence())
			{
                ClearForNewAbsence();
			}
		}

		public bool CanSaveAndAddNewCmd()
		{
            return CanSaveAbsence?.Invoke() ?? true;
		}

		public void ConfirmAndCloseCmd()
		{
			if (ConfirmAbsence())
			{
                Close();
			}
		}

		public bool CanConfirmAndCloseCmd()
		{
            if (hasPermisionToExecuteEvent)
            {
                return CanConfrimAbsence?.Invoke() ?? true;
            }
            return false;
        }

		public void ConfirmAndAddNewCmd()
		{
			if (ConfirmAbsence())
			{
                ClearForNewAbsence();

				// A plain add panel stays in PlainAdd; extended panels return to ExtendedAdd.
				if (State != ButtonsPanelState.PlainAdd)
				{
					State = ButtonsPanelState.ExtendedAdd;
				}
			}
		}

		public bool CanConfirmAndAddNewCmd()
		{
            if (hasPermisionToExecuteEvent)
            {
                return CanConfrimAbsence?.Invoke() ?? true;
            }
            return false;
        }

		/// <summary>
		/// ShowSummary is optional here, but the state still moves to
		/// ExtendedConfirmedEditNoChanges, which enables both MoveTo transitions.
		/// </summary>
		public void ConfirmAndShowSummaryCmd()
		{
			if (ConfirmAbsence())
			{
				ShowSummary?.Invoke();
				State = ButtonsPanelState.ExtendedConfirmedEditNoChanges;
			}
		}

		public bool CanConfirmAndShowSummaryCmd()
		{
            if (hasPermisionToExecuteEvent)
            {
                return CanConfrimAbsence?.Invoke() ?? true;
            }
            return false;
        }

        #endregion Add

        public void RemoveAbsenceCmd()
		{
            // Nothing is removed unless the user answers Yes to this question.
            var text = "Czy na pewno usunąć nieobecność?";
			var yes = System.Windows.MessageBoxResult.Yes;
			var msg = new PrilaDex.Common.Styles.Generic.Services.SageMessageBoxServiceBase();
			if (msg.ShowQuestion(text, yes) != yes)
			{
				return;
			}

			if (RemoveAbsence())
			{
                Close();
			}
		}

		public bool CanRemoveAbsenceCmd()
		{
            return CanRemoveAbsence?.Invoke() ?? true;
		}

		#region Confirmed after save

		public void AddNewCmd()
		{
            ClearForNewAbsence();
			State = ButtonsPanelState.ExtendedAdd;
		}

		public void SaveSummaryCmd()
		{
			// Unlike the other two summary commands, this one resets the state even when
			// SaveSummary returns false.
			SaveSummary();
			State = ButtonsPanelState.ExtendedConfirmedEditNoChanges;
		}

		public bool CanSaveSummaryCmd()
		{
            return CanSaveSummary?.Invoke() ?? true;
		}

		public void SaveSummaryAndAddNewCmd()
		{
			if (SaveSummary())
			{
                ClearForNewAbsence();
				State = ButtonsPanelState.ExtendedAdd;
			}
		}

		public bool CanSaveSummaryAndAddNewCmd()
		{
            return CanSaveSummary?.Invoke() ?? true;
		}

		public void SaveSummaryAndCloseCmd()
		{
			if (SaveSummary())
			{
                Close();
			}
		}

		public bool CanSaveSummaryAndCloseCmd()
		{
            return CanSaveSummary?.Invoke() ?? true;
		}

		#endregion Confirmed after save
		#endregion Extended
		/// <summary>
		/// Afterwards, commands that call delegates directly throw, and CloseCmd throws because
		/// Close is null. The Can checks fall back to true, and the confirm checks are still gated
		/// by the permission flag.
		/// </summary>
		public void Clear()
        {
            this.CanConfrimAbsence = null;
            this.CanSaveAbsence = null;
            this.ClearForNewAbsence = null;
            this.SaveAbsence = null;
            this.ConfirmAbsence = null;
            this.RemoveAbsence = null;
            this.CanRemoveAbsence = null;
            this.SaveSummary = null;
            this.ShowSummary = null;
            this.CanRemoveAbsence = null;
            this.Close = null;
            this.Cancel = null;
            this.CanSaveSummary = null;
            this.Cancel = null;
        }
    }
}
