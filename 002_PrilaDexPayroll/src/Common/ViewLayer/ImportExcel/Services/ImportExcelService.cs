/*
 * Shows the dialogs of the Excel import feature and supplies the lookup lists it needs. The
 * constructor resolves the log, template, event-definition and repository services from the Unity
 * container once, while each dialog method resolves a fresh shell navigator and shows its control
 * modally. AddProfile ties the parts together: it builds an unsaved profile, opens the editor
 * through EditCreateProfile and, if the profile then has a positive Id, reloads it from the
 * repository and writes a log entry through SaveLog. ShowResolveConflict reads the user's choice
 * back from the dialog's view model after the dialog closes.
 */
namespace PrilaDex.Payroll.Common.ViewLayer.ImportExcel.Services
{
	using Microsoft.Win32;
	using PrilaDex.App.Interfaces;
	using PrilaDex.Payroll.Common.BusinessLayer.ImportExcel.Entities;
	using PrilaDex.Payroll.Common.Interfaces.ImportExcel;
	using PrilaDex.Payroll.Common.Interfaces.ImportExcel.Enums;
	using PrilaDex.Payroll.Common.ViewLayer.ImportExcel.Controls;
	using PrilaDex.Payroll.Interfaces.Business;
	using System;
	using System.Collections.ObjectModel;
	using System.Linq;
	using System.Windows.Controls;
	using Unity;

	public class ImportExcelService : IImportExcelService
	{
		/// <summary>
		/// Kept after construction because IShellNavigator is resolved again on every dialog call.
		/// </summary>
		private IUnityContainer container;
		private ILogOperacjiMgr logmgr;
		private ITemplateMgr TemplateMgr;
		private IEventDefMgr EventDefMgr;
		private IImportExcelRepository ImporExcelRepository;
		/// <summary>
		/// Each Resolve needs a registration for its interface in the container passed in, so the
		/// service can only be built once those services are registered.
		/// </summary>
		public ImportExcelService(IUnityContainer container)
		{
			this.container = container;
			this.logmgr = this.container.Resolve<ILogOperacjiMgr>();
			this.TemplateMgr = this.container.Resolve<ITemplateMgr>();
			this.EventDefMgr = this.container.Resolve<IEventDefMgr>();
			this.ImporExcelRepository = this.container.Resolve<IImportExcelRepository>();
		}

		public void EditCreateProfile(IProfile Profile, string WindowTitle)
		{
			var shellNavigator = this.container.Resolve<IShellNavigator>();
			UserControl UC = null;
			// DataChange and Career share one editor; a type not listed leaves UC null, and no
			// dialog is shown.
			switch (Profile.Type)
			{
				case ProfileTypeEnum.Employee:
					UC = new EditCreateProfile(this.container, Profile);
					break;
				case ProfileTypeEnum.DataChange:
				case ProfileTypeEnum.Career:
					UC = new EditCreateProfileUCP(this.container, Profile);
					break;
				case ProfileTypeEnum.ContractOfEmployment:
					UC = new EditCreateProfileTransactions(this.container, Profile);
					break;
			}

			if (UC != null)
			{
				shellNavigator.ShowDialog(UC, WindowTitle);
			}
		}

		/// <summary>
		/// Returns the single chosen path, or an empty string when the dialog is not confirmed, so
		/// callers test for empty rather than null.
		/// </summary>
		public string ChangeFile()
		{
			var Dialog = new System.Windows.Forms.OpenFileDialog();
			Dialog.Filter = "Plik xslx | *.xlsx";
			Dialog.Multiselect = false;
			if (Dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
			{
				return Dialog.FileName;
			}

			return string.Empty;
		}

		public string SaveFileDialog(string FileName)
		{
			var saveFileDialog = new System.Windows.Forms.SaveFileDialog();
			saveFileDialog.Filter = "Plik  xslx | *.xlsx";
			saveFileDialog.CheckPathExists = true;
			saveFileDialog.Title = "Zapisz raport";
			// The suggested name is applied only when it has visible characters, so a blank
			// argument leaves the dialog's own default.
			if (!string.IsNullOrWhiteSpace(FileName))
			{
				saveFileDialog.FileName = FileName;
			}

			if (saveFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
			{
				return saveFileDialog.FileName;
			}

			return string.Empty;
		}

		public void SaveLog(int RecordId, OperationLogEnum OperationLogEnum, string Value)
		{
			// The first argument is always 1011, and the enum goes to the log manager as its int
			// value.
			this.logmgr.Insert(1011, RecordId, (int)OperationLogEnum, Value);
		}

		public ResolveConflictEnum ShowResolveConflict(string Message, out bool UseForAll)
		{
			var shellNavigator = this.container.Resolve<IShellNavigator>();
			// A confirmed dialog with neither flag set keeps this starting value of Skip.
			ResolveConflictEnum ResolveConflictEnum = ResolveConflictEnum.Skip;
			var control = new ResolveConflict(Message);
			shellNavigator.ShowDialog(control, "Istniejące wartości");
			var resolveConflictViewModel = (PrilaDex.Payroll.Common.ApplicationLayer.ImportExcel.ViewModels.ResolveConflictViewModel)control.DataContext;
			if (resolveConflictViewModel.DialogResult)
			{
				if (resolveConflictViewModel.Overwrite)
				{
					ResolveConflictEnum = ResolveConflictEnum.Overwrite;
				}

				// Checked after Overwrite, so if both flags are true the result is Skip.
				if (resolveConflictViewModel.Skip)
				{
					ResolveConflictEnum = ResolveConflictEnum.Skip;
				}
			}
			else
			{
				ResolveConflictEnum = ResolveConflictEnum.Cancel;
			}

			// Copied even on Cancel, so callers get the checkbox state in every case.
			UseForAll = resolveConflictViewModel.UseForAll;
			return ResolveConflictEnum;
		}

		public void ShowReport(int NumberOfRows, int NumberOfErrors, EventHandler GetReport)
		{
			var shellNavigator = this.container.Resolve<IShellNavigator>();
			var control = new Report(NumberOfRows, NumberOfErrors, GetReport);
			shellNavigator.ShowDialog(control, "Podsumowanie importu");
		}

		public ObservableCollection<IDictElem> ReadTypesOfTypesOfPayment()
		{
			var Result = new ObservableCollection<IDictElem>();
			// Relies on the resolved template manager also implementing ITemplateMgrUnsafe; each
			// template becomes a DictElem with its name and Id.
			foreach (var item in ((ITemplateMgrUnsafe)this.TemplateMgr).GetTemplateByClass(1124))
			{
				Result.Add(new DictElem(item.Name, item.Id));
			}

			return Result;
		}

		public ObservableCollection<IDictElem> ReadTypesOfContract()
		{
			var Result = new ObservableCollection<IDictElem>();
			foreach (int item in this.EventDefMgr.GetEventDefStartTransaction())
			{
				bool IsEventTransaction = item == 5 ||
										  item == 73 ||
										  item == 76 ||
										  item == 95 ||
										  item == 2884 ||
										  item == 2885 ||
										  item == 2886;
				// Ids of 3000 and above are always kept; lower ones only if listed above, so 73 is
				// kept, 74 is skipped and 3001 is kept.
				if (item < 3000 && !IsEventTransaction)
				{
					continue;
				}

				// The null-conditional gives a null name when no event is found for the Id, and
				// the entry is still added.
				Result.Add(new DictElem(((IEventDefMgrUnsafe)this.EventDefMgr).GetEventById(item)?.Nazwa, item));
			}

			return Result;
		}

		public IProfile AddProfile(ProfileTypeEnum ProfileType)
		{
			IProfile Result = new Profile();
			Result.Name = "";
			Result.Type = ProfileType;

			// DataChange and Career profiles start with four arrangements in this fixed order;
			// every other type starts with one New arrangement.
			if (Result.Type == ProfileTypeEnum.DataChange || Result.Type == ProfileTypeEnum.Career)
			{
				((Profile)Result).Arrangements.Add(new Arrangement() { Type = ArrangementTypeEnum.Coeficienciency });
				((Profile)Result).Arrangements.Add(new Arrangement() { Type = ArrangementTypeEnum.EmployeeFunct });
				((Profile)Result).Arrangements.Add(new Arrangement() { Type = ArrangementTypeEnum.Dateleases });
				((Profile)Result).Arrangements.Add(new Arrangement() { Type = ArrangementTypeEnum.Change });
			}
			else
			{
				((Profile)Result).Arrangements.Add(new Arrangement() { Type = ArrangementTypeEnum.New });
			}

			this.EditCreateProfile(Result, "Dodawanie nowego szablonu");

			// An Id above zero after the modal editor closes is taken to mean the profile was
			// saved; otherwise the unsaved in-memory profile is returned.
			if (Result.Id > 0)
			{
				// The repository copy replaces the local one, so the log entry and the returned
				// profile both carry the stored name.
				Result = this.ImporExcelRepository.ReloadProfile(Result.Id);
				((IImportExcelService)this).SaveLog(Result.Id, OperationLogEnum.Center, "Dodano profil: '" + Result.Name + "'");
			}

			return Result;
		}
	}
}
