/*
 * Holds the eZLA configuration, read from the settings store under scope 0. The constructor
 * resolves four absence types to event definition ids, using defaults when none are configured. It
 * loads all four names in one stored procedure call that takes the ids as a table parameter, then
 * caches id and name per type in a dictionary that later lookups read. The string, file-list,
 * sync-time and validation values are read again from the store on every access.
 */
namespace PrilaDex.Payroll.eZLA.ApplicationLayer
{
	using System;
	using System.Collections.Generic;
	using System.Data;
	using System.Data.SqlClient;
	using System.Linq;
    using PrilaDex.Payroll.BusinessLayer;
    using PrilaDex.PIT.ApplicationLayer;
    using PrilaDex.Payroll.eZLA.Interfaces;
    using PrilaDex.Payroll.Interfaces;
	
	public class EzlaSettings : IEzlaSettings
	{
		private ISettingsSafe iSettingsSafe;

	    private readonly IStoredProcedureManager storedProcedureManager;
		/// <summary>
		/// Filled once by the constructor with exactly four entries; lookups for any other absence
		/// type fall back to 0 or an empty string.
		/// </summary>
		private Dictionary<IAbsenceEnumType, IEVentDefinitionData> eventsDictionary;

        public EzlaSettings(ISettingsSafe iSettingsSafe, IStoredProcedureManager storedProcedureManager)
		{
			this.iSettingsSafe = iSettingsSafe;
		    this.storedProcedureManager = storedProcedureManager;
		    this.eventsDictionary = new Dictionary<IAbsenceEnumType, IEVentDefinitionData>();

		    // Each id comes from settings, with the literal used only when the setting is not
		    // configured.
		    int sicknessId = iSettingsSafe.GetValue(0, SettingsType.EzlaSicknessDefinitionId, 2900);
		    int hospitalStayId = iSettingsSafe.GetValue(0, SettingsType.EzlaHospitalStayDefinitionId, 2839);
		    int familyMemberCareId = iSettingsSafe.GetValue(0, SettingsType.EzlaFamilyMemberCareDefinitionId, 2902);
		    int childcareId = iSettingsSafe.GetValue(0, SettingsType.EzlaChildcareDefinitionId, 2905);

		    var definitionIds = new List<int> { sicknessId, hospitalStayId, familyMemberCareId, childcareId };
		    // All four ids go in a single round trip, and the names must be loaded before
		    // AddEventDefinition runs because it searches this list by Id.
		    var definitionNames = storedProcedureManager.RunProcedure<SqlResultIntString>(
		        "[KD].[kd_EZLA_GetDefEventNameForIDs]",
		        new SqlParameter[] { GetTableParameter(definitionIds) });

		    AddEventDefinition(IAbsenceEnumType.Sickness, sicknessId, definitionNames);
		    AddEventDefinition(IAbsenceEnumType.HospitalStay, hospitalStayId, definitionNames);
		    AddEventDefinition(IAbsenceEnumType.FamilyMemberCare, familyMemberCareId, definitionNames);
		    AddEventDefinition(IAbsenceEnumType.Childcare, childcareId, definitionNames);
		}

		/// <summary>
		/// Dictionary.Add throws on a duplicate key, so each absence type may be added only once.
		/// Two types may still share one definition id, in which case both get the same name.
		/// </summary>
		private void AddEventDefinition(IAbsenceEnumType absenceEnumType, int definitionId, List<SqlResultIntString> definitionNames)
		{
		    this.eventsDictionary.Add(absenceEnumType, new EVentDefinitionData
		    {
		        IdDefinition = definitionId,
		        DefinitionName = definitionNames.FirstOrDefault(x => x.Id == definitionId).Value
		    });
		}

		/// <summary>
		/// Builds a table-valued parameter with a single int column "id" and one row per id, typed
		/// as [KD].[IntTable]; repeated ids become repeated rows.
		/// </summary>
		private SqlParameter GetTableParameter(List<int> ids)
		{
		    var idsTable = new DataTable();
		    idsTable.Columns.Add("id", typeof(int));
		    ids.ForEach(id => idsTable.Rows.Add(id));
		    return new SqlParameter("defIds", idsTable)
		    {
		        SqlDbType = SqlDbType.Structured,
		        TypeName = "[KD].[IntTable]"
		    };
		}
		
		public string ApiZUS 
		{
			get { return this.iSettingsSafe.GetStringData(0, SettingsType.EzlaApiURL, true); }
		}
			
		public string EMail 
		{
			get { return this.iSettingsSafe.GetStringData(0, SettingsType.EzlaEmail, true); }
		}
		
		public string Password 
		{
			get { return this.iSettingsSafe.GetStringData(0, SettingsType.EzlaPassword, true); }
		}
		
		public string PasswordZip 
		{ 
			get { return this.iSettingsSafe.GetStringData(0, SettingsType.PasswordEncryptPassword, true); }
		}

		/// <summary>
		/// Returns null when the setting is empty. Otherwise it splits on ";" and keeps empty
		/// entries, so "a.pdf;;b.pdf" gives "a.pdf", "" and "b.pdf".
		/// </summary>
		public List<string> PueReportFileNames
		{
			get
			{
				List<string> str = null;
				string strData = this.iSettingsSafe.GetStringData(0, SettingsType.EzlaPueReportFileName, false);
				if (!string.IsNullOrEmpty(strData))
				{
					string[] files = strData.Split(new string[] { ";" }, StringSplitOptions.None);
					if (files != null)
					{
						str = new List<string>(files);
					}
				}
				return str;
			}
		}

		public DateTime? LastSynchronize
		{
			get
			{
                // DateTime.MinValue is the default for a missing value and is mapped to null,
                // meaning no synchronization has been stored.
                DateTime? value = new DateTime?(this.iSettingsSafe.Get_Data(0, SettingsType.EzlaLastSynchronize, DateTime.MinValue));
                if (!value.HasValue || value.Equals(DateTime.MinValue))
                {
                    return null;
                }
                return value;
			}
			// A null value is ignored, so the stored time cannot be cleared through this setter.
			set
			{
				if (value.HasValue)
					this.iSettingsSafe.Put_Data(0, SettingsType.EzlaLastSynchronize, value.Value);
			}
		}

		public int GetDefinitonIdAbsence(IAbsenceEnumType absenceEnumType)
		{
			return eventsDictionary.TryGetValue(absenceEnumType, out var eventData) ? eventData.IdDefinition : 0;
		}

		public string GetDefinitionDescriptionAbsence(IAbsenceEnumType absenceEnumType)
		{
			return eventsDictionary.TryGetValue(absenceEnumType, out var eventData) ? eventData.DefinitionName : string.Empty;
		}

		/// <summary>
		/// A missing setting defaults to 1, so validation stays on unless another number is stored.
		/// </summary>
		public bool ValidateEvents { get => this.iSettingsSafe.GetValue(0, SettingsType.EzlaValidateEvents, 1) == 1; }
	}
}
