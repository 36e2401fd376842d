/*
 * Lets the user review a stored PPK contribution document by id, then either save it again as a
 * .ppk or .xml file or resend it through the selected API plugin, depending on the mode given at
 * construction. Loaded creates the display collection and loads the document once on a dispatcher
 * task through IPrepareDateToSend, which also returns the rows to show and the document date.
 * SaveFile then uses that document and date: file mode serializes it after removing empty
 * contributions, and API mode passes it to ApiSendData. WaitShow is set during each long
 * operation, CanCloseWindow reports false while it is set, and DialogResult carries the outcome.
 */
using DevExpress.Mvvm;
using DevExpress.Mvvm.POCO;
using PrilaDex.Common.Styles.Generic.Services;
using PrilaDex.Payroll.ApplicationLayer;
using PrilaDex.Payroll.Common.ApplicationLayer.PPK.Services;
using PrilaDex.Payroll.Common.BusinessLayer.PPK.Xml;
using PrilaDex.Payroll.Common.Interfaces.PPK;
using PrilaDex.Payroll.Interfaces;
using PrilaDex.Payroll.Interfaces.Business;
using PrilaDex.Payroll.Interfaces.Cpp;
using PrilaDex.Users.Interfaces.Services;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Serialization;

namespace PrilaDex.Payroll.Common.ApplicationLayer.PPK.ViewModels
{
	using PPK = PrilaDex.Payroll.Common.BusinessLayer.PPK.Xml.PPK;

	/// <summary>
    /// Wysyłanie pojedynczego dokumentu [PPK] 
    /// </summary>
	public class GenerateHistoricalPaymentsViewModel
	{
		/// <summary>
		/// Serwis do serializacji i deserializacji layout'u grida.
		/// </summary>
		protected ILayoutSerializationService LayoutSerializationService => this.GetService<ILayoutSerializationService>();

		/// <summary>
		/// Serwis wyboru pliku do zapisu danych.
		/// </summary>
		protected ISaveFileDialogService SaveFileDialogService => this.GetService<ISaveFileDialogService>();

		/// <summary>
		/// Serwis dipatchera.
		/// </summary>
		public virtual IDispatcherService DispatcherService => null;

		/// <summary>
		/// Serwis wyświetlania komunikatów.
		/// </summary>
		protected virtual IMessageBoxService MessageBoxService => this.GetService<IMessageBoxService>();

		public IGridControlSafeUpdateService GridSafeUpdateService => this.GetService<IGridControlSafeUpdateService>();

		/// <summary>
		/// GridExportService and DispatcherService both return null in this class, yet
		/// GenerateDocument, SaveFile and ExportToExcel call through them; those calls work only on
		/// an instance whose type overrides these properties.
		/// </summary>
		protected virtual Payroll.Interfaces.Services.IGridControlExportService GridExportService => null;

		/// <summary>
		/// Kolekcja wpłat dokumentu do wyświetlenia.
		/// </summary>
		public virtual ExtendedObservableCollection<IContributionsToSendSummaryBase> ContributionsToDisplay { get; set; }

		protected bool ApiMode { get; set; }

		protected IPrepareDateToSend prepareDataToSend;

		/// <summary>
		/// Created in the constructor only to be handed to ApiSendData, which performs the API
		/// resend.
		/// </summary>
		private ActualDataFromSQL actualData;

		private ApiSendData apiSendData;

		/// <summary>
		/// Obiekt dokumentu pobranego z bazy danych do wygenerowania plików.
		/// </summary>
		private PPK document;

		/// <summary>
		/// Wskazuje czy zakończyło się ładowanie widoku.
		/// </summary>
		protected bool loaded;

		/// <summary>
		/// Id dokumentu.
		/// </summary>
		protected int idDokumentu;

		/// <summary>
		/// Data dokumentu.
		/// </summary>
		protected DateTime? date;

		public virtual bool WaitShow { get; set; }

		public virtual string WaitShowMessage { get; set; }

		public virtual string SaveButtonContent { get; set; }

		public virtual bool? DialogResult { get; set; }

		public GenerateHistoricalPaymentsViewModel(int idDokumentu, IPrepareDateToSend  prepareDataToSend
			, IStoredProcedureManager storedProcedureManager
			, ILoginService loginService
			, IEmployeeMgr employeeMgr, ICppEmployeeMgr cppEmployeeMgr
			, IHRMgr hrMgr, IEventMgr eventMgr
			, IPpkParticipantRepository ppkParticipantRepository, IPpkContributionTransferRepository ppkContributionTransferRepository, IPpkRecivedDataRepository ppkRecivedDataRepository
			, Payroll.Interfaces.ISettingsSafe iSettingsSafe, IPpkSettingsService settingsService, ApiPluginService apiPluginService
			, bool apiMode)
		{
			this.loaded = false;
			this.idDokumentu = idDokumentu;
			this.prepareDataToSend = prepareDataToSend;
			this.ApiMode = apiMode;

			this.actualData = new ActualDataFromSQL(storedProcedureManager, loginService, apiPluginService, iSettingsSafe, settingsService); ;
			// The API service comes from the plugin service's selected plugin and is null when
			// either of them is missing; ApiSendData receives it as it is.
			this.apiSendData = new ApiSendData(
					actualData, storedProcedureManager, employeeMgr, cppEmployeeMgr
					, loginService, hrMgr, eventMgr
					, ppkParticipantRepository, ppkContributionTransferRepository, ppkRecivedDataRepository
					, iSettingsSafe, settingsService, apiPluginService, apiPluginService?.SelectedPlugin?.ApiService);

			if (ApiMode)
				this.SaveButtonContent = "Wyślij";
			else
				this.SaveButtonContent = "Zapisz";
		}

		/// <summary>
		/// Must run before GenerateDocument, which fills ContributionsToDisplay; the document is
		/// fetched only while it is still null.
		/// </summary>
		public void Loaded()
		{
			this.loaded = true;
			this.ContributionsToDisplay = new ExtendedObservableCollection<IContributionsToSendSummaryBase>();
			if (this.document == null)
				GenerateDocument();
		}

		private void GenerateDocument()
		{
			try
			{
				this.WaitShow = true;
				this.WaitShowMessage = "Generowanie danych";

				List<IContributionsToSendSummaryBase> listToDisplay = null;

				this.DispatcherService.RunTaskWithDispatcher(() =>
				{
					// The document is requested only for a positive id and only once; the same
					// call returns the rows to show and the date that SaveFile needs in API mode.
					if (document == null && idDokumentu > 0)
						document = (PPK)this.prepareDataToSend.GetContributionDocument(idDokumentu, out listToDisplay, out date);
					// BeginUpdate and EndUpdate wrap the clear and refill as one batch through the
					// grid update service.
					GridSafeUpdateService.BeginUpdate();
					ContributionsToDisplay.Clear();
					ContributionsToDisplay.AddRange(listToDisplay);
					GridSafeUpdateService.EndUpdate();
				}, () =>
				{
					// A missing document or an empty row list counts as a failure and closes the
					// dialog with false; a null collection does not, because the null-conditional
					// comparison is then false.
					if (document == null || this.ContributionsToDisplay?.Count == 0)
					{
						MessageBoxService.ShowMessage("Błąd pobierania dokumentu wpłat.", "Błąd", MessageButton.OK, MessageIcon.Error);
						this.DialogResult = false;
					}
					this.WaitShow = false;
					this.WaitShowMessage = string.Empty;
				}, null, t => 
				{
					// This delegate receives t and only clears the wait indicator, showing no
					// message.
					this.WaitShow = false;
					this.WaitShowMessage = string.Empty;
				},
				"GenerateDocument");
				
			}
			catch (Exception ex)
			{
				MessageBoxService.ShowMessage(ex.Message, "Błąd", MessageButton.OK, MessageIcon.Error);
			}
		}

		public void Cancel()
		{
			this.DialogResult = false;
		}

		public bool CanCloseWindow()
		{
			// Closing is refused while a generate, send or export is showing the wait indicator.
			return !this.WaitShow;
		}

		public void SaveFile()
		{
			if(!ApiMode)
			{
				// RemoveEmptyContribution yields null when nothing is left to write; that case
				// shows an information message and still closes the dialog with true.
				var toSerialize = (PPK)prepareDataToSend.RemoveEmptyContribution(this.document);
				if (toSerialize != null)
				{
					// The default name is the fixed prefix plus the current time as
					// yyyy-MM-dd_HH-mm-ss, and filter index 1 preselects the .ppk entry.
					var defaultValue = "PPK-wpłaty-uczestników-" + DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss");

					this.SaveFileDialogService.DefaultFileName = defaultValue;
					this.SaveFileDialogService.Filter = "Dokument PPK (*.ppk)|*.ppk|Plik .xml|*.xml";
					this.SaveFileDialogService.FilterIndex = 1;

					if (SaveFileDialogService.ShowDialog())
					{
						// Mapping the empty prefix to the empty namespace stops XmlSerializer from
						// writing the xsi and xsd declarations on the root element.
						XmlSerializerNamespaces ns = new XmlSerializerNamespaces(); ns.Add("", "");
						XmlSerializer serializer = new XmlSerializer(typeof(PPK));
						var settings = new System.Xml.XmlWriterSettings
						{
							Indent = true,
							NamespaceHandling = System.Xml.NamespaceHandling.OmitDuplicates,
							Encoding = new UTF8Encoding(false),
							CloseOutput = false
						};
						// Because the XmlWriter wraps a TextWriter, the bytes follow the
						// StreamWriter's own encoding, which is UTF-8 without a byte order mark by
						// default; CloseOutput false leaves closing it to this using block.
						using (var streamWriter = new StreamWriter(SaveFileDialogService.GetFullFileName()))
						{
							using (System.Xml.XmlWriter writer = System.Xml.XmlWriter.Create(streamWriter, settings))
							{
								serializer.Serialize(writer, toSerialize, ns);
							}
							streamWriter.Close();
						}
						this.DialogResult = true;
					}
				}
				else
				{
					this.MessageBoxService.ShowMessage("Brak składek do wygenerowania.", "", MessageButton.OK, MessageIcon.Information);
					this.DialogResult = true;
				}
			}
			else
			{
				if(MessageBoxService.ShowMessage("Czy na pewno chcesz ponownie wysłać składki?", "", MessageButton.YesNo, MessageIcon.Information) == MessageResult.Yes)
				{
					try
					{
						this.WaitShow = true;
						this.WaitShowMessage = "Wysyłanie danych";
						// The date is filled only by a successful document load; without it the
						// send is skipped and only the wait indicator is cleared, with no message.
						if (date.HasValue)
						{

							PPK sent = null;
							var exportResult = new List<IExportMessage>();
							string status = null;
							this.DispatcherService.RunTaskWithDispatcher(() =>
							{
								int errCount = 0;

								// The last argument set is false, so the re-send saves no transfer
								// record.
								sent = apiSendData?.SendDocumentToApi(this.document, date.Value, false, exportResult, out status, out errCount, false);
								
							}, () =>
							{
								// A stopped send shows its message and rejected parts their per-employee
								// errors; either closes the dialog with false.
								var errors = string.Join(Environment.NewLine, exportResult.Where(x => x.Error).Select(x => x.Details));
								// Success needs both a returned document and no per-employee error
								// text. Otherwise the message shown is status if set, else the
								// joined errors, else a generic not-sent text; for example, a null
								// result with no status and no errors shows the generic text.
								bool sentAll = sent != null && errors.Length == 0;
								if (sentAll)
									this.MessageBoxService.ShowMessage("Wysłano dane.", "", MessageButton.OK, MessageIcon.Information);
								else
									this.MessageBoxService.ShowMessage(status ?? (errors.Length > 0 ? errors : "Nie wysłano danych."), "Błąd", MessageButton.OK, MessageIcon.Error);
								this.DialogResult = sentAll;
								this.WaitShow = false;
								this.WaitShowMessage = string.Empty;
							}, null, t => 
							{ 
								this.WaitShow = false;
								this.WaitShowMessage = string.Empty;
							},
							"SaveFile");
						}
						else
						{
							this.WaitShow = false;
							this.WaitShowMessage = string.Empty;
						}
					}
					catch (Exception ex)
					{
						MessageBoxService.ShowMessage(ex.Message, "Błąd", MessageButton.OK, MessageIcon.Error);
					}
				}
			}
		}

		public void GridInitialized()
		{
			try
			{
				// Any exception while restoring the saved layout, such as one from an empty or
				// unreadable setting, is swallowed silently.
				LayoutSerializationService.Deserialize(PrilaDex.Payroll.Common.ApplicationLayer.PPK.PPKSettings.Default.PPKGenerateHistoricPaymentsGridLayout);
			}
			catch (Exception)
			{

			}
		}

		public void GridUnInitialized()
		{
			// Writes the current layout back and saves the settings each time the grid is torn
			// down, so the next GridInitialized call restores it.
			PrilaDex.Payroll.Common.ApplicationLayer.PPK.PPKSettings.Default.PPKGenerateHistoricPaymentsGridLayout = LayoutSerializationService.Serialize();
			PrilaDex.Payroll.Common.ApplicationLayer.PPK.PPKSettings.Default.Save();
		}

		public virtual void ExportToExcel()
		{
			const string sheetName = "Wpłaty";
			// The name is PPK, the sheet name and a timestamp as yyyy-MM-dd HH-mm-ss, with a space
			// where SaveFile uses an underscore.
			this.SaveFileDialogService.DefaultFileName = "PPK-" + sheetName + "-" + DateTime.Now.ToString("yyyy-MM-dd HH-mm-ss") + "";
			this.SaveFileDialogService.DefaultExt = "xlsx";
			this.SaveFileDialogService.Filter = "Plik programu MS Excel|*.xlsx";

			if (SaveFileDialogService.ShowDialog())
			{
				this.WaitShowMessage = "Eksport danych do MS Excel";
				this.WaitShow = true;
				// The export is queued on the dispatcher, and WaitShow is cleared before any
				// message box appears, on both the result path and the exception path.
				this.DispatcherService.BeginInvoke(() =>
				{
					try
					{
						bool res = GridExportService.ExportToExcel(SaveFileDialogService.GetFullFileName(), sheetName);
						this.WaitShow = false;
						if (!res)
							this.MessageBoxService.ShowMessage("Wystąpiłbłąd podczas zapisu pliku.", "");
						else if (this.MessageBoxService.ShowMessage("Zakończono eksport danych do Excela." + Environment.NewLine + "Czy chcesz otworzyć plik?", "Pytanie", MessageButton.YesNo, MessageIcon.Question) == MessageResult.Yes)
						{
							// Starting the file path opens it in the program associated with the
							// .xlsx extension.
							Process.Start(SaveFileDialogService.GetFullFileName());
						}
					}
					catch (Exception ex)
					{
						this.WaitShow = false;
						MessageBoxService.ShowMessage(ex.Message, "Błąd", MessageButton.OK, MessageIcon.Error);
					}
				});
			}
		}
	}
}
