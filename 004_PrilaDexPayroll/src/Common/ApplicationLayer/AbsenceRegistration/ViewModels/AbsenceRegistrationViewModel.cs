/*
 * Hosts an absence-registration window around an inner absence view model. It routes that model's
 * message requests and load errors to a message box service, shows a wait indicator while data
 * loads, and pushes title changes to a callback. The constructor wires the inner model's
 * MessageBoxService event to ShowMessage. Loaded then drives loading through the dispatcher
 * service, and Cancel hands closing over to the inner model's buttons panel.
 */
using System;
using System.Runtime.CompilerServices;
using DevExpress.Mvvm;
using DevExpress.Mvvm.POCO;
using PrilaDex.App.Interfaces;
using PrilaDex.Payroll.ApplicationLayer;
using PrilaDex.Payroll.Common.Interfaces;
using PrilaDex.Payroll.Common.Interfaces.Absence;
using PrilaDex.Payroll.Common.Interfaces.Absence.Events;
using PrilaDex.Payroll.Common.Interfaces.AbsenceRegistration;
using PrilaDex.Payroll.Interfaces.Cpp;
using PrilaDex.Payroll.Managment.Windows;
using PrilaDex.Payroll.Managment.Windows.ViewModels;

namespace PrilaDex.Payroll.Common.ApplicationLayer.AbsenceRegistration.ViewModels
{
	public class AbsenceRegistrationViewModel
	{
		private readonly TitleEventHandler setTitleEventHandler;

		public virtual IDispatcherService DispatcherService { get { return null; } }

		protected virtual IMessageBoxService MessageBoxService => this.GetService<IMessageBoxService>();

		public virtual System.Windows.Interop.IWin32Window Win32Window { get; set; }

		public virtual IApplicationInfo ApplicationInfo { get; set; }

		public virtual bool WaitShow { get; set; }

		public virtual string WaitShowMessage { get; set; }

		public virtual IBaseAbsenceViewModel AbsenceViewModel { get; set; }

		private string windowTitle;

		public virtual string WindowTitle
		{
			get
			{
				return windowTitle;
			}

			set
			{
				windowTitle = value;
				if (setTitleEventHandler != null) { setTitleEventHandler(windowTitle); }
			}
		}

		public AbsenceRegistrationViewModel(
			TitleEventHandler setTitleEventHandler,
			IBaseAbsenceViewModel absenceViewModel,
			System.Windows.Interop.IWin32Window parentWindow)
		{
			this.setTitleEventHandler = setTitleEventHandler;
			this.AbsenceViewModel = absenceViewModel;
			this.Win32Window = parentWindow;
			if (this.AbsenceViewModel != null)
			{
				// Subscribes ShowMessage so that message requests raised by the inner view model
				// appear through this window's message box service.
				this.AbsenceViewModel.MessageBoxService += ShowMessage;
			}
		}

		public void Loaded()
		{
			this.WaitShow = true;
			this.WaitShowMessage = "Trwa przygotowywanie danych";

			// The first delegate runs the task-side load and the second finishes on the main
			// thread and hides the indicator. The fourth handles a failure: it hides the
			// indicator, clears its text and shows the exception message under the window title.
			// On success WaitShowMessage keeps its text.
			this.DispatcherService.RunTaskWithDispatcher(
				() =>
					{
						this.AbsenceViewModel?.LoadDataInTask();
					},
				() =>
					{
						this.AbsenceViewModel?.LoadDataInMainThread();
						this.WaitShow = false;
					},
				null,
				t =>
					{
						this.WaitShow = false;
						this.WaitShowMessage = string.Empty;
						this.MessageBoxService.ShowMessage(t.Exception.Message, this.WindowTitle, MessageButton.OK, MessageIcon.Error);
					},
				"Loaded");
		}

		public void ShowMessage(
			string messageBoxText,
			string caption,
			MessageButton button,
			MessageIcon icon)
		{
			this.MessageBoxService.ShowMessage(messageBoxText, caption, button, icon);
		}

		/// <summary>
		/// Acts only when the inner model is a BaseAbsenceViewModel; for any other implementation,
		/// or none, nothing happens.
		/// </summary>
		public void Cancel()
		{
			(this.AbsenceViewModel as BaseAbsenceViewModel)?.ButtonsPanel.CloseCmd();
		}
	}
}
