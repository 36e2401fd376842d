/*
 * Holds one per-employee result row of a PPK export: the employee id and display name, nine yes/no
 * section flags and a free-text Details string. The constructors set flags from a list of
 * ExportStatusType values through SetSections. They then either append a contribution sum from a
 * SKLADKA through SetDescription or append a description the caller passes in. SetErrorSection can
 * later turn a row into a pure error row by clearing every other flag and, on the first switch to
 * error, the text gathered so far.
 */
using PrilaDex.Payroll.Common.BusinessLayer.PPK.Xml;
using PrilaDex.Payroll.Common.Interfaces.PPK;
using PrilaDex.Payroll.Common.Interfaces.PPK.Enums;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace PrilaDex.Payroll.Common.ApplicationLayer.PPK
{

	public class ExportMessage : IExportMessage
	{
		/// <summary>
		/// Each Display attribute carries a Polish caption and a position from 1 to 12 for code
		/// that reads DataAnnotations metadata.
		/// </summary>
		[Display(Name = "Id pracownika", Order = 1)]
		public int EmployeeId { get; set; }

		[Display(Name = "Pracownik", Order = 2)]
		public string NameSurname { get; set; }

		[Display(Name = "Błąd", Order = 3)]
		public bool Error { get; set; }

		[Display(Name = "Rejestracja", Order = 4)]
		public bool ToRegister { get; set; }

		[Display(Name = "Zmiana danych", Order = 5)]
		public bool DataChanged { get; set; }

		[Display(Name = "Rezygnacja", Order = 6)]
		public bool Resignation { get; set; }

		[Display(Name = "Deklaracje", Order = 7)]
		public bool DeclarationData { get; set; }

		[Display(Name = "Wpłaty", Order = 8)]
		public bool Contribution { get; set; }

		[Display(Name = "Korekta wpłat", Order = 9)]
		public bool Correction { get; set; }

		[Display(Name = "Zwolniony", Order = 10)]
		public bool Fired { get; set; }

		[Display(Name = "Wypłata transferowa", Order = 11)]
		public bool TransferPayment { get; set; }

		[Display(Name = "Szczegóły", Order = 12)]
		public string Details { get; set; }

		public ExportMessage() { }

		public ExportMessage(int emplId, string nameSurname, List<ExportStatusType> sections, SKLADKA skladka)
		{
			EmployeeId = emplId;
			NameSurname = nameSurname;
			SetSections(sections);
			SetDescription(skladka);
		}

		public ExportMessage(int emplId, string name1, string surname, List<ExportStatusType> sections, SKLADKA skladka)
		{
			EmployeeId = emplId;
			SetSections(sections);
			SetDescription(skladka);

			bool hasSurname = !string.IsNullOrEmpty(surname);
			bool hasName = !string.IsNullOrEmpty(name1);
			// Puts the surname first, then the name, with one space only when both are non-empty:
			// surname S and name N give "S N", only S gives "S", only N gives "N", and neither
			// gives an empty string.
			this.NameSurname = (hasSurname ? (surname + (hasName ? " " : "")) : "") + (hasName ? name1 : "");
		}

		public ExportMessage(int emplId, string name1, string surname, ExportStatusType exportStatusType, string decription)
		{
			EmployeeId = emplId;
			SetSections(new List<ExportStatusType>() { exportStatusType });

			bool hasSurname = !string.IsNullOrEmpty(surname);
			bool hasName = !string.IsNullOrEmpty(name1);
			this.NameSurname = (hasSurname ? (surname + (hasName ? " " : "")) : "") + (hasName ? name1 : "");

			if (string.IsNullOrEmpty(Details))
				Details = decription;
			else
				Details = Details + ", " + decription;
		}

		public void SetDescription(SKLADKA skladka)
		{
			if (skladka != null)
			{
				// Adds the four SKLADKA amounts and formats the total with N2, which gives two
				// decimals with current-culture grouping; amounts 10, 5.5, 20 and 4.5 give 40.00.
				// The text is appended after any existing Details with a comma separator.
				var desciption = $"Suma wpłat: { string.Format("{0:N2}", skladka.FIR_WAR_DOD + skladka.FIR_WAR_POD + skladka.UCZ_WAR_DOD + skladka.UCZ_WAR_POD)}";
				if (string.IsNullOrEmpty(Details))
					Details = desciption;
				else
					Details = Details + ", " + desciption;
			}
		}

		public void SetSections(List<ExportStatusType> sections)
		{
			// Flags are only ever set to true, never cleared, so duplicate values are harmless and
			// flags set earlier stay set; values without a case are ignored. A null list throws,
			// because ForEach is called on it.
			sections.ForEach(s =>
			{
				switch (s)
				{
					case ExportStatusType.Error:
						Error = true;
						break;

					case ExportStatusType.Resignation:
						Resignation = true;
						break;

					case ExportStatusType.Contribution:
						Contribution = true;
						break;

					case ExportStatusType.Fired:
						Fired = true;
						break;

					case ExportStatusType.Correction:
						Correction = true;
						break;

					case ExportStatusType.DataChanged:
						DataChanged = true;
						break;
					case ExportStatusType.DeclarationData:
						DeclarationData = true;
						break;
					case ExportStatusType.ToRegister:
						ToRegister = true;
						break;
					case ExportStatusType.TransferPayment:
						TransferPayment = true;
						break;
				}
			});
		}

		public void SetErrorSection()
		{
			// Details is wiped only on the first switch into an error, so text from non-error
			// sections is dropped, while text already written for an error row is kept.
			if(!Error && !string.IsNullOrEmpty(Details))
			{
				Details = string.Empty;
			}
			Error = true;
			Resignation = Contribution = Correction = DataChanged = DeclarationData = ToRegister = Fired = TransferPayment = false;
		}
	}
}
