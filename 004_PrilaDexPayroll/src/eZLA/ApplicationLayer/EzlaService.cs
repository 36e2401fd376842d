/*
 * Turns e-ZLA records into per-employee import groups and then into absence events for the
 * calendar. The records come from 35-field CSV lines, from XML documents or from the repository.
 * Each record goes through AddAndVerifyEZLAData, which finds or creates the group for the insured
 * person, looks the employee up and saves the record through the repository. For a found or
 * inactive employee whose record status is not skipped, it also splits the record's dates into
 * absence events. ValidateEmployeeAndEZLA repeats this for groups whose employee has no id yet.
 * ImportEvent then adds the events and marks a record as imported once every one of its events
 * received an instance id.
 */
using Microsoft.VisualBasic.FileIO;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Windows;
using System.Linq;
using System.Windows.Threading;
using System.Xml.Serialization;

using PrilaDex.Payroll.eZLA.BusinessLayer;
using PrilaDex.Payroll.eZLA.BusinessLayer.Entities;
using PrilaDex.Payroll.eZLA.Interfaces;
using PrilaDex.Payroll.eZLA.Interfaces.Enums;
using PrilaDex.Payroll.Interfaces;
using PrilaDex.Payroll.Interfaces.Business;
using PrilaDex.Payroll.Interfaces.Cpp;
using PrilaDex.Payroll.Interfaces.Enums;
using PrilaDex.Company.Interfaces.Services;
using System.Collections.ObjectModel;
using PrilaDex.Company.Interfaces.DTO;
using PrilaDex.Payroll.Common.ApplicationLayer.Properties;
using PrilaDex.Payroll.BusinessLayer;

namespace PrilaDex.Payroll.eZLA.ApplicationLayer
{
	/// <summary>
	/// Holds the employee manager, settings, absence importer and repository handed in at
	/// construction, plus company data read once, and uses them across parsing, validation and
	/// import.
	/// </summary>
	public class EzlaService : IEzlaService
	{

		#region constructors

		/// <summary>
		/// Company data is read only here, so later changes to it are not seen by this instance;
		/// with a null companyDataService the field stays null and ValidateFirm rejects every file.
		/// </summary>
		public EzlaService(ICppEmployeeMgr iCppEmployeeMgr, IEzlaSettings ezlaSettings, IImportAbsence importAbsence, ICompanyDataService companyDataService, IEzlaRepository ezlaRepository)
		{
			CppEmployeeMgr = iCppEmployeeMgr;
			this.ezlaSettings = ezlaSettings;
			this.importAbsence = importAbsence;
			this.ezlaRepository = ezlaRepository;

			if (companyDataService != null)
			{
				comapnyData = companyDataService.GetCompanyData();
			}
		}
		#endregion

		#region properties

		protected ICppEmployeeMgr CppEmployeeMgr;
		protected IEzlaSettings ezlaSettings;
		protected IImportAbsence importAbsence;
		protected IEzlaRepository ezlaRepository;
		/// <summary>
		/// Company data read once in the constructor and used only by ValidateFirm to compare the
		/// payer identifier.
		/// </summary>
		private CompanyData comapnyData;

		#endregion

		#region methods

		/// <summary>
		/// Parses one CSV line into an EzlaData, or returns null when the line does not have
		/// exactly 35 fields; the fields are mapped by position, index 0 to 34.
		/// </summary>
		public IEzlaData GetEzlaFromCSVLine(string CSVLine)
		{
			// An empty line skips the unquoting and reaches the parser as is, which gives no
			// fields and so a null result.
			if (CSVLine.Length > 0)
			{
				//Text enclosed into QUOTES - remove the QUOTES
				if (CSVLine[0] == '\"')
				{
					// A line wrapped in quotes as a whole is unwrapped and its doubled quotes are
					// halved, so "a,""b"",c" becomes a,"b",c before the real field parsing.
					CSVLine = CSVLine.Substring(1, CSVLine.Length - 2);
					CSVLine = CSVLine.Replace("\"\"", "\"");
				}
			}
			// TextFieldParser with quoted fields enabled keeps commas inside quotes as part of a
			// field; only the first record of the string is read.
			TextFieldParser csvReader = new TextFieldParser(new StringReader(CSVLine));
			csvReader.HasFieldsEnclosedInQuotes = true;
			csvReader.SetDelimiters(new string[] { "," });

			string[] ezlaStringFromCSVItems = csvReader.ReadFields();

			csvReader.Close();
			// Any count other than 35 rejects the line, so a header row or a truncated row is
			// dropped silently by SetEzlaDataToImport.
			if ((ezlaStringFromCSVItems == null) || (ezlaStringFromCSVItems.Length != 35))
			{
				return null;
			}

			IEzlaData ieZLAData = new EzlaData();

			ieZLAData.Seria = ezlaStringFromCSVItems[0];
			ieZLAData.Numer = ezlaStringFromCSVItems[1];
			ieZLAData.PESEL = ezlaStringFromCSVItems[2];
			ieZLAData.ImieUbezpieczonego = ezlaStringFromCSVItems[3];
			ieZLAData.NazwiskoUbezpieczonego = ezlaStringFromCSVItems[4];
			ieZLAData.MiejsceUbezpieczenia = ezlaStringFromCSVItems[5];
			ieZLAData.SeriaINumerPaszportu = ezlaStringFromCSVItems[6];
			// Every date column uses the same pattern: empty means null, otherwise the text must
			// match yyyy-MM-dd exactly, or ParseExact throws FormatException and the whole call
			// fails.
			if (string.IsNullOrEmpty(ezlaStringFromCSVItems[7]))
				ieZLAData.DataUrodzenia = null;
			else
				ieZLAData.DataUrodzenia = DateTime.ParseExact(ezlaStringFromCSVItems[7], "yyyy-MM-dd", CultureInfo.InvariantCulture);
			ieZLAData.KodPocztowy = ezlaStringFromCSVItems[8];
			ieZLAData.Miejscowosc = ezlaStringFromCSVItems[9];
			ieZLAData.Ulica = ezlaStringFromCSVItems[10];
			ieZLAData.NumerDomu = ezlaStringFromCSVItems[11];
			ieZLAData.NumerLokalu = ezlaStringFromCSVItems[12];
			if (string.IsNullOrEmpty(ezlaStringFromCSVItems[13]))
				ieZLAData.DataPoczatkuNiezdolnosci = null;
			else
				ieZLAData.DataPoczatkuNiezdolnosci = DateTime.ParseExact(ezlaStringFromCSVItems[13], "yyyy-MM-dd", CultureInfo.InvariantCulture);
			if (string.IsNullOrEmpty(ezlaStringFromCSVItems[14]))
				ieZLAData.DataKoncaNiezdolnosci = null;
			else
				ieZLAData.DataKoncaNiezdolnosci = DateTime.ParseExact(ezlaStringFromCSVItems[14], "yyyy-MM-dd", CultureInfo.InvariantCulture);
			if (string.IsNullOrEmpty(ezlaStringFromCSVItems[15]))
				ieZLAData.DataPoczatkuPobytuWSzpitalu = null;
			else
				ieZLAData.DataPoczatkuPobytuWSzpitalu = DateTime.ParseExact(ezlaStringFromCSVItems[15], "yyyy-MM-dd", CultureInfo.InvariantCulture);
			if (string.IsNullOrEmpty(ezlaStringFromCSVItems[16]))
				ieZLAData.DataKoncaPobytuWSzpitalu = null;
			else
				ieZLAData.DataKoncaPobytuWSzpitalu = DateTime.ParseExact(ezlaStringFromCSVItems[16], "yyyy-MM-dd", CultureInfo.InvariantCulture);
			ieZLAData.WskazanieLekarskie = ezlaStringFromCSVItems[17];
			ieZLAData.KodyLiteroweChoroby = ezlaStringFromCSVItems[18];
			ieZLAData.NumerStatystycznyChoroby = ezlaStringFromCSVItems[19];
			ieZLAData.KodPokrewienstwa = ezlaStringFromCSVItems[20];
			if (string.IsNullOrEmpty(ezlaStringFromCSVItems[21]))
				ieZLAData.DataUrodzeniaOsobyPodOpieka = null;
			else
				ieZLAData.DataUrodzeniaOsobyPodOpieka = DateTime.ParseExact(ezlaStringFromCSVItems[21], "yyyy-MM-dd", CultureInfo.InvariantCulture);
			ieZLAData.RodzajIdentyfikatoraPlatnika = ezlaStringFromCSVItems[22];
			ieZLAData.IdentyfikatorPlatnika = ezlaStringFromCSVItems[23];
			ieZLAData.NazwaZOZ = ezlaStringFromCSVItems[24];
			ieZLAData.KodPocztowyZOZ = ezlaStringFromCSVItems[25];
			ieZLAData.MiejscowoscZOZ = ezlaStringFromCSVItems[26];
			ieZLAData.UlicaZOZ = ezlaStringFromCSVItems[27];
			ieZLAData.NumerDomuZOZ = ezlaStringFromCSVItems[28];
			ieZLAData.NumerLokaluZOZ = ezlaStringFromCSVItems[29];
			ieZLAData.IdentyfikatorLekarza = ezlaStringFromCSVItems[30];
			ieZLAData.ImieLekarza = ezlaStringFromCSVItems[31];
			ieZLAData.NazwiskoLekarza = ezlaStringFromCSVItems[32];
			if (string.IsNullOrEmpty(ezlaStringFromCSVItems[33]))
				ieZLAData.DataWystawieniaZaswiadczenia = null;
			else
				ieZLAData.DataWystawieniaZaswiadczenia = DateTime.ParseExact(ezlaStringFromCSVItems[33], "yyyy-MM-dd", CultureInfo.InvariantCulture);
			ieZLAData.StatusZaswiadczenia = ezlaStringFromCSVItems[34];

			return ieZLAData;
		}

		/// <summary>
		/// Validates the firm.
		/// </summary>
		/// <param name="csvLines">The CSV lines.</param>
		/// <returns></returns>
		public bool ValidateFirm(string[] csvLines)
		{
			// Only the first line is checked, on the assumption that every line in the file
			// carries the same payer identifier in columns 22 and 23.
			string csvLineFirst = csvLines[0];

			//Text enclosed into QUOTES - remove the QUOTES
			if (csvLineFirst.Length > 0)
			{
				if (csvLineFirst[0] == '\"')
				{
					csvLineFirst = csvLineFirst.Substring(1, csvLineFirst.Length - 2);
					csvLineFirst = csvLineFirst.Replace("\"\"", "\"");
				}
			}

			TextFieldParser csvReader = new TextFieldParser(new StringReader(csvLineFirst));
			csvReader.HasFieldsEnclosedInQuotes = true;
			csvReader.SetDelimiters(new string[] { "," });

			string[] ezlaStringFromCSVItems = csvReader.ReadFields();

			csvReader.Close();

			// Column 22 holds the kind of payer identifier and column 23 its value; the switch
			// below chooses how the value is compared with the company data.
			string RodzajIdentyfikatoraPlatnika = ezlaStringFromCSVItems[22];
			string IdentyfikatorPlatnika = ezlaStringFromCSVItems[23];

			if (comapnyData != null)
			{
				switch (RodzajIdentyfikatoraPlatnika)
				{
					//NIP
					case "1":
						// Dashes are removed on both sides, so "123-456-78-90" and "1234567890"
						// count as equal; any other difference, including spaces, fails the match.
						string nipWithoutSplit = comapnyData.Nip.Replace("-", "");
						string IdentyfikatorPlatnikaWithoutSplit = IdentyfikatorPlatnika.Replace("-", "");
						if (nipWithoutSplit.CompareTo(IdentyfikatorPlatnikaWithoutSplit) == 0)
							break;
						return false;
					//PESEL
					case "2":
						// The PESEL comparison is exact, with no normalisation of either value.
						if (comapnyData.Pesel.CompareTo(IdentyfikatorPlatnika) == 0)
							break;
						return false;
					// Identifier kind "3" and any unknown kind reject the file just as a mismatch
					// does.
					case "3":
						return false;
					default:
						return false;
				}
			}
			else
				return false;

			return true;
		}

		/// <summary>
		/// Validates the employee.
		/// </summary>
		/// <param name="ezlaDataToImport">The ezla data to import.</param>
		public void ValidateEmployeeAndEZLA(IEzlaDataToImport ezlaDataToImport)
		{
			// A group whose employee has id 0 gets a fresh lookup; the code reads the id
			// afterwards from the employee object, not from the return value of ValidateEmployee.
			if (ezlaDataToImport != null && ezlaDataToImport.EzlaEmployeeData?.id == 0)
			{
				ValidateEmployee(ezlaDataToImport.EzlaEmployeeData);
			}

			// Events are built or validated only when the employee now has an id and the group
			// holds at least one record.
			if (ezlaDataToImport != null && ezlaDataToImport.EzlaEmployeeData?.id > 0 && ezlaDataToImport != null && ezlaDataToImport.eZLAData?.Count > 0)
			{
				foreach (var ezlaItem in ezlaDataToImport.eZLAData)
				{
					// Records with an archived, cancelled or retroactive status are left without
					// events and are never imported.
					if (!IsSkippedStatus(ezlaItem.StatusZaswiadczenia))
					{
						//rozdziel ezla na eventy
						if (ezlaItem != null && ezlaItem.eZLAEventDataList?.Count == 0)
						{
							SplitAndValidateEZLAonEvents(ezlaItem, ezlaDataToImport.EzlaEmployeeData.id);
							continue;
						}

						// Records that already have events and were not imported are validated
						// again, which refreshes each event's Status text.
						if (ezlaItem != null && ezlaItem.eZLAEventDataList?.Count > 0 && !ezlaItem.WasImported)
						{
							foreach (IEventAbsence eventAbsence in ezlaItem.eZLAEventDataList)
							{
								ValidateEvents(eventAbsence);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Sets the data to be imported. Turns the string parameters to IEzlaData and creates the IEzlaDataToImport objects.
		/// </summary>
		/// <param name="csvLines">The csv lines.</param>
		/// <param name="dataToImport">The data to import.</param>
		public void SetEzlaDataToImport(string[] csvLines, List<IEzlaDataToImport> dataToImport)
		{
			// A null list is replaced by a local list only, so the caller does not receive the
			// parsed records in that case.
			if (dataToImport == null)
				dataToImport = new List<IEzlaDataToImport>();

			foreach (string csvLine in csvLines)
			{
				IEzlaData ezlaData = GetEzlaFromCSVLine(csvLine);

				if (ezlaData != null)
				{
					// Every parsed line is stored with its raw CSV text and the CSV entity type,
					// so the repository keeps the source line next to the parsed record.
					AddAndVerifyEZLAData(dataToImport, ezlaData, csvLine, EzlaEntityType.ez_zla_csv);
				}
			}
		}

		/// <summary>
		/// Deserializes each XML document into DokumentyEzla and pairs it with its raw text; a
		/// document that fails to deserialize is skipped without any report.
		/// </summary>
		public void SetEzlaDataToImport(List<string> dokumentyEzlaXml, List<IEzlaDataToImport> dataToImport)
		{
			List<Tuple<DokumentyEzla, string>> dokumentyEzla = new List<Tuple<DokumentyEzla, string>>();
			foreach (var dokument in dokumentyEzlaXml)
			{
				try
				{
					// A new XmlSerializer is built for every document; the pairing below keeps the
					// raw text so it can be saved with the parsed record.
					var xmlSerializer = new XmlSerializer(typeof(DokumentyEzla));
					using (TextReader reader = new StringReader(dokument))
					{
						dokumentyEzla.Add(new Tuple<DokumentyEzla, string>((DokumentyEzla)xmlSerializer.Deserialize(reader), dokument));
					}
				}
				catch
				{
				}
			}

			if (dokumentyEzla?.Count > 0)
			{
				foreach (Tuple<DokumentyEzla, string> ezla in dokumentyEzla)
				{
					if (ezla != null)
					{
						IEzlaData ezlaData = new EzlaData(ezla.Item1);
						// XML records are tagged with a different entity type from CSV records, so
						// the repository can tell the two sources apart.
						AddAndVerifyEZLAData(dataToImport, ezlaData, ezla.Item2, EzlaEntityType.ez_zla_odebraneWyszukanieWExe);
					}
				}
			}
		}

		/// <summary>
		/// Rebuilds the import groups from records saved with status New, so work left unfinished
		/// in an earlier session can be shown again.
		/// </summary>
		public ObservableCollection<IEzlaDataToImport> GetEzlaDataToImportFromRepository()
		{
			List<IEzlaDataToImport> ezlaDataToImport = new List<IEzlaDataToImport>();
			List<IEzlaData> lStoredData = ezlaRepository.GetEzlaDataByStatus(EzlaEntityStatus.New);

			if (lStoredData?.Count > 0)
			{
				foreach (var data in lStoredData)
				{
					// No raw source text is at hand for stored records, so an empty string and the
					// unknown entity type are passed along.
					AddAndVerifyEZLAData(ezlaDataToImport, data, string.Empty, EzlaEntityType.ez_zla_unknown);
				}
			}

			return new ObservableCollection<IEzlaDataToImport>(ezlaDataToImport);
		}

		/// <summary>
		/// Adds the and verify ezla data.
		/// </summary>
		/// <param name="ezlaDataToImports">The ezla data to imports.</param>
		/// <param name="ieZLAData">The ie zla data.</param>
		private void AddAndVerifyEZLAData(List<IEzlaDataToImport> ezlaDataToImports, IEzlaData ieZLAData, string oryginalEZLAData, EzlaEntityType ezlaEntityType)
		{
			if (ieZLAData == null)
				return;

			FindEmploeeStatus findEmploeeStatus = FindEmploeeStatus.Found;

			// A group matches on PESEL, first name and surname together; two records for the same
			// person therefore share one group.
			IEzlaDataToImport ieZLADataToImport = ezlaDataToImports.Where(d => d.EzlaEmployeeData.Pesel == ieZLAData.PESEL && d.EzlaEmployeeData.Name1 == ieZLAData.ImieUbezpieczonego && d.EzlaEmployeeData.Surname == ieZLAData.NazwiskoUbezpieczonego).FirstOrDefault();

			// Sprawdzenie w oparciu o nr paszportu - jak nie było znalezione na podstawie imienia i nazwiska
			if (ieZLADataToImport == null && !string.IsNullOrEmpty(ieZLAData.SeriaINumerPaszportu))
			{
				// For people without a matching PESEL the passport number, with the same names, is
				// tried; this runs only when the record has a passport number.
				ieZLADataToImport = ezlaDataToImports.Where(d => d.EzlaEmployeeData.IdentityDocumentNumber == ieZLAData.SeriaINumerPaszportu && d.EzlaEmployeeData.Name1 == ieZLAData.ImieUbezpieczonego && d.EzlaEmployeeData.Surname == ieZLAData.NazwiskoUbezpieczonego).FirstOrDefault();

				if (ieZLADataToImport != null)
				{
					if (ieZLADataToImport != null && ieZLADataToImport.EzlaEmployeeData?.id > 0)
						findEmploeeStatus = FindEmploeeStatus.Found;
					else
						findEmploeeStatus = FindEmploeeStatus.NotFound;
				}
				else
					findEmploeeStatus = FindEmploeeStatus.NotFound;
			}
			else if (ieZLADataToImport != null)
			{
				if (ieZLADataToImport != null && ieZLADataToImport.EzlaEmployeeData?.id > 0)
					findEmploeeStatus = FindEmploeeStatus.Found;
				else
					findEmploeeStatus = FindEmploeeStatus.NotFound;
			}

			// No group matched, so a new one is built from the record's identity data, the
			// employee is looked up, and the status that the lookup left on the employee object is
			// used.
			if (ieZLADataToImport == null)
			{
				ieZLADataToImport = new EzlaDataToImport();
				IEmplData employeeData = ieZLADataToImport.EzlaEmployeeData;

				employeeData.Name1 = ieZLAData.ImieUbezpieczonego;
				employeeData.Pesel = ieZLAData.PESEL;
				employeeData.Surname = ieZLAData.NazwiskoUbezpieczonego;
				// The identity document type is always set to 2 for a new group, whatever the
				// record holds.
				employeeData.IdentityDocumentType = 2;
				employeeData.IdentityDocumentNumber = ieZLAData.SeriaINumerPaszportu;

				ValidateEmployee(employeeData);

				findEmploeeStatus = employeeData.Status;
				ezlaDataToImports.Add(ieZLADataToImport);
			}

			#region findEmploeeStatus NEW

			// A record whose series, number, status, PESEL and passport all equal those of a
			// record already in the group is dropped before saving, so importing the same file
			// twice adds nothing.
			if (ieZLADataToImport.eZLAData.FirstOrDefault(x => x.Seria == ieZLAData.Seria && x.Numer == ieZLAData.Numer && x.StatusZaswiadczenia == ieZLAData.StatusZaswiadczenia && x.PESEL == ieZLAData.PESEL && x.SeriaINumerPaszportu == ieZLAData.SeriaINumerPaszportu) != null)
			{
				return;
			}

			// Events are made only for a found or inactive employee; records of other employees
			// are still saved and listed, without events.
			if (findEmploeeStatus == FindEmploeeStatus.Found || findEmploeeStatus == FindEmploeeStatus.Inactive)
			{
				if (!IsSkippedStatus(ieZLAData.StatusZaswiadczenia))
				{
					//rozdziel ezla na eventy

					SplitAndValidateEZLAonEvents(ieZLAData, ieZLADataToImport.EzlaEmployeeData.id);
					if (ieZLADataToImport.eZLAData == null)
					{
						ieZLADataToImport.eZLAData = new ObservableCollection<IEzlaData>();
					}
				}
			}

			// The record is saved whether or not events were made, so the repository also holds
			// records of employees not yet found.
			ezlaRepository.SaveEzlaData(ieZLAData, oryginalEZLAData, ezlaEntityType);
			ieZLADataToImport.eZLAData.Add(ieZLAData);
			#endregion
		}

		/// <summary>
		/// Validates the employee.
		/// </summary>
		/// <param name="employeeGetterSetter">The employee getter setter.</param>
		/// <returns></returns>
		private bool ValidateEmployee(IEmplData employeeGetterSetter)
		{
			// The lookup runs synchronously on the UI dispatcher, so this needs a running WPF
			// Application and blocks until the lookup ends.
			bool isFound = false;
			if (employeeGetterSetter != null)
				Application.Current.Dispatcher.Invoke(new Action(() => isFound = CppEmployeeMgr.FindEmploee(employeeGetterSetter)), DispatcherPriority.Normal);
			return isFound;
		}

		/// <summary>
		/// Validates the events.
		/// </summary>
		/// <param name="eventAbsence">The event absence.</param>
		private bool ValidateEvents(IEventAbsence eventAbsence)
		{
			// Status is cleared first, so an event that is not validated carries an empty status;
			// with validation disabled in settings the method returns false.
			bool isValid = false;
			eventAbsence.Status = string.Empty;
			if (ezlaSettings.ValidateEvents)
			{
				Application.Current.Dispatcher.Invoke(new Action(() =>
				{
					// ValidateAbsence writes its message into the event's Status; line breaks are
					// removed from it so the message fits on one line.
					isValid = importAbsence.ValidateAbsence(eventAbsence);
					if (!isValid)
						eventAbsence.Status = eventAbsence.Status.Replace("\n", "");
				}), DispatcherPriority.Normal);
			}

			return isValid;
		}

		/// <summary>
		/// Splits the and validate ezla onevents.
		/// </summary>
		/// <param name="ieZLAData">The ie zla data.</param>
		private void SplitAndValidateEZLAonEvents(IEzlaData ieZLAData, int idPracownika)
		{
			// Employee id 0 means no employee was matched, so no events are made and the list
			// stays as it was.
			if (idPracownika == 0)
				return;
			if (ieZLAData.eZLAEventDataList == null)
				ieZLAData.eZLAEventDataList = new ObservableCollection<IEventAbsence>();

			// A filled relationship code marks care for another person: code "1" gives
			// HealthChildOver14 and any other non-empty code gives HealthChildUnder14, always as
			// one event over the whole period.
			if (!string.IsNullOrEmpty(ieZLAData.KodPokrewienstwa))
			{
				IAbsenceEnumType type = IAbsenceEnumType.HealthChildOver14;
				if (ieZLAData.KodPokrewienstwa == "1")
				{
					type = IAbsenceEnumType.HealthChildOver14;
				}
				else
				{
					type = IAbsenceEnumType.HealthChildUnder14;
				}
				IEventAbsence eventAbsenceToCalendar = new EventAbsence();
				eventAbsenceToCalendar.DateFrom = ieZLAData.DataPoczatkuNiezdolnosci;
				eventAbsenceToCalendar.DateTo = ieZLAData.DataKoncaNiezdolnosci;
				eventAbsenceToCalendar.EventId = ezlaSettings.GetDefinitonIdAbsence(type);
				eventAbsenceToCalendar.EventName = ezlaSettings.GetDefinitionDescriptionAbsence(type);
				eventAbsenceToCalendar.EmployeeId = idPracownika;

				ValidateEvents(eventAbsenceToCalendar);
				ieZLAData.eZLAEventDataList.Add(eventAbsenceToCalendar);
			}
			else
			{
				DateTime? DataPoczatkuPobytuWSzpitalu = ieZLAData.DataPoczatkuPobytuWSzpitalu;
				DateTime? DataKoncaPobytuWSzpitalu = ieZLAData.DataKoncaPobytuWSzpitalu;
				DateTime? DataPoczatkuNiezdolnosci = ieZLAData.DataPoczatkuNiezdolnosci;
				DateTime? DataKoncaNiezdolnosci = ieZLAData.DataKoncaNiezdolnosci;

				DateTime? DataPoczatkuNiezdolnosci2 = null;
				DateTime? DataKoncaNiezdolnosci2 = null;
				// With a hospital stay the period is split. For example, incapacity 1 to 10 with
				// hospital 4 to 6 leaves days 1, 2, 3, 7, 8, 9 and 10. The first run becomes 1 to
				// 3, the second 7 to 10, and the hospital itself 4 to 6.
				if (DataPoczatkuPobytuWSzpitalu != null && DataKoncaPobytuWSzpitalu != null)
				{
					List<DateTime> NiezdolnoscDays = new List<DateTime>();
					// Each calendar day of the incapacity is listed; both incapacity dates must be
					// set here, or .Value throws.
					for (DateTime dt = DataPoczatkuNiezdolnosci.Value; dt <= DataKoncaNiezdolnosci.Value; dt = dt.AddDays(1))
					{
						NiezdolnoscDays.Add(dt);
					}

					//odejmij dni kiedy byl w szpitalu
					if (DataPoczatkuPobytuWSzpitalu != null && DataKoncaPobytuWSzpitalu != null)
					{
						for (DateTime dt = DataPoczatkuPobytuWSzpitalu.Value; dt <= DataKoncaPobytuWSzpitalu.Value; dt = dt.AddDays(1))
						{
							NiezdolnoscDays.Remove(dt);
						}
					}

					//pozostale dni sprawdz czy sa ciagle ( w serii)
					DataKoncaNiezdolnosci = null;
					DataPoczatkuNiezdolnosci = DataKoncaNiezdolnosci;
					if (NiezdolnoscDays.Count > 0)
					{
						foreach (DateTime dt in NiezdolnoscDays)
						{
							// The first remaining day opens the first run, and each following day
							// that comes right after its end extends it.
							if (DataPoczatkuNiezdolnosci == null)
								DataPoczatkuNiezdolnosci = dt;

							if (DataKoncaNiezdolnosci == null)
							{
								DataKoncaNiezdolnosci = dt;
							}
							else
							{
								if (DataKoncaNiezdolnosci.Value.AddDays(1) == dt)
								{
									DataKoncaNiezdolnosci = dt;
								}
								else
								{
									// A day that breaks the first run opens or extends the second
									// run; a day that continues neither run is not placed in any
									// event.
									if (DataPoczatkuNiezdolnosci2 == null)
										DataPoczatkuNiezdolnosci2 = dt;
									if (DataKoncaNiezdolnosci2 == null)
									{
										DataKoncaNiezdolnosci2 = dt;
									}
									else
									{
										if (DataKoncaNiezdolnosci2.Value.AddDays(1) == dt)
										{
											DataKoncaNiezdolnosci2 = dt;
										}
									}
								}
							}
						}
					}
				}
				//wstaw 'szpital'
				if (DataPoczatkuPobytuWSzpitalu != null && DataKoncaPobytuWSzpitalu != null)
				{
					IEventAbsence eventAbsenceToCalendar = new EventAbsence();
					eventAbsenceToCalendar.DateFrom = DataPoczatkuPobytuWSzpitalu;
					eventAbsenceToCalendar.DateTo = DataKoncaPobytuWSzpitalu;

					eventAbsenceToCalendar.EventId = ezlaSettings.GetDefinitonIdAbsence(IAbsenceEnumType.HospitalInpatientTreatment);
					eventAbsenceToCalendar.EventName = ezlaSettings.GetDefinitionDescriptionAbsence(IAbsenceEnumType.HospitalInpatientTreatment);
					eventAbsenceToCalendar.EmployeeId = idPracownika;

					ValidateEvents(eventAbsenceToCalendar);

					ieZLAData.eZLAEventDataList.Add(eventAbsenceToCalendar);
				}

				//wstaw 'zla'
				if (DataPoczatkuNiezdolnosci != null && DataKoncaNiezdolnosci != null)
				{
					IEventAbsence eventAbsenceToCalendar = new EventAbsence();
					eventAbsenceToCalendar.DateFrom = DataPoczatkuNiezdolnosci;
					eventAbsenceToCalendar.DateTo = DataKoncaNiezdolnosci;

					eventAbsenceToCalendar.EventId = ezlaSettings.GetDefinitonIdAbsence(IAbsenceEnumType.HealthStop);
					eventAbsenceToCalendar.EventName = ezlaSettings.GetDefinitionDescriptionAbsence(IAbsenceEnumType.HealthStop);
					eventAbsenceToCalendar.EmployeeId = idPracownika;

					ValidateEvents(eventAbsenceToCalendar);

					ieZLAData.eZLAEventDataList.Add(eventAbsenceToCalendar);
				}

				// Wstaw drugi okres ze środka (gdy urlop +kwarantanna +urlop)
				if (DataPoczatkuNiezdolnosci2 != null && DataKoncaNiezdolnosci2 != null)
				{
					IEventAbsence eventAbsenceToCalendar = new EventAbsence();
					eventAbsenceToCalendar.DateFrom = DataPoczatkuNiezdolnosci2;
					eventAbsenceToCalendar.DateTo = DataKoncaNiezdolnosci2;

					eventAbsenceToCalendar.EventId = ezlaSettings.GetDefinitonIdAbsence(IAbsenceEnumType.HealthStop);
					eventAbsenceToCalendar.EventName = ezlaSettings.GetDefinitionDescriptionAbsence(IAbsenceEnumType.HealthStop);
					eventAbsenceToCalendar.EmployeeId = idPracownika;

					ValidateEvents(eventAbsenceToCalendar);

					ieZLAData.eZLAEventDataList.Add(eventAbsenceToCalendar);
				}
			}
		}

		/// <summary>
		/// Imports the event.
		/// </summary>
		/// <param name="EZLAItemsToImport">The EZLA items to import.</param>
		public void ImportEvent(ObservableCollection<IEzlaDataToImport> EZLAItemsToImport)
		{
			// Adds the events of every record that is not yet imported and marks a record as
			// imported only when all its events got an instance id.
			if (EZLAItemsToImport?.Count > 0)
			{
				foreach (var ezlaItem in EZLAItemsToImport)
				{
					// A group still without an employee id gets one more lookup, and it is skipped
					// if the employee is still not found.
					if (ezlaItem.EzlaEmployeeData?.id == 0)
					{
						ValidateEmployeeAndEZLA(ezlaItem);
						if (ezlaItem.EzlaEmployeeData?.id == 0)
							continue;
					}
					//jeżeli nie zostało zaimportowane i istnieją eventy
					foreach (IEzlaData eZLAData in ezlaItem.eZLAData)
					{
						if (!eZLAData.WasImported)
						{
							if (eZLAData.eZLAEventDataList?.Count > 0)
							{
								Application.Current.Dispatcher.Invoke(new Action(() =>
								{
									// All events of one record are added in one call on the UI
									// dispatcher; AddNewAbsence sets Valid and Status on each
									// event, and invalid statuses lose their line breaks.
									importAbsence.AddNewAbsence(eZLAData.eZLAEventDataList.ToList());
									foreach (IEventAbsence eventAbsence in eZLAData.eZLAEventDataList)
									{
										if (!eventAbsence.Valid)
											eventAbsence.Status = eventAbsence.Status.Replace("\n", "");
									}
								}), DispatcherPriority.Normal);
								int cntEvent = eZLAData.eZLAEventDataList.Count;
								List<int> list = new List<int>();
								foreach (IEventAbsence eventAbs in eZLAData.eZLAEventDataList)
								{
									// An IdInstancji above zero means the event was created; each
									// created event is linked to its record in the repository
									// right away, even when others fail.
									if (eventAbs.IdInstancji > 0)
									{
										list.Add(eventAbs.IdInstancji);
										ezlaRepository.SaveEzlaIdEventId(new EzlaIdEventId(eZLAData.Id, eventAbs.IdInstancji));
									}
								}

								// For example, three events with only two ids leaves the record
								// not imported, so a later run tries it again, while the two links
								// already saved remain.
								if (cntEvent == list.Count)
								{
									eZLAData.WasImported = true;
									ezlaRepository.SetEzlaDataStatus(eZLAData.Id, EzlaEntityStatus.Imported);
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Passes the deletion straight to the repository and returns its result.
		/// </summary>
		public bool RemoveEzlaDataByIds(List<long> ids)
		{
			return ezlaRepository.RemoveEzlaDataByIds(ids);
		}

		/// <summary>
		/// Looks up the stored original e-ZLA record linked to a calendar event through the saved
		/// record and event id pairs.
		/// </summary>
		public IEzlaOriginalData GetEzlaOriginalDataForEvent(long eventId)
		{
			// Get ezla data
			return ezlaRepository.GetEzlaOriginalDataByEventId(eventId);
		}

		/// <summary>
		/// Compares the upper-cased status with the resource strings by exact Equals, so the
		/// resource values must be upper case to match; a null status throws on ToUpper.
		/// </summary>
		public bool IsSkippedStatus(string status)
		{
			string Status = status.ToUpper();

			return
				Status.Equals(PrilaDex.Payroll.Common.ApplicationLayer.Properties.EzlaResources.EzlaStatusArchiwalne) ||
				Status.Equals(PrilaDex.Payroll.Common.ApplicationLayer.Properties.EzlaResources.EzlaStatusAnulowane) ||
				Status.Equals(PrilaDex.Payroll.Common.ApplicationLayer.Properties.EzlaResources.EzlaStatusWsteczneDoWyjasnienia) ||
				Status.Equals(PrilaDex.Payroll.Common.ApplicationLayer.Properties.EzlaResources.EzlaStatusWsteczneNieuzasadnioneMedycznie);
		}

		#endregion
	}
}
