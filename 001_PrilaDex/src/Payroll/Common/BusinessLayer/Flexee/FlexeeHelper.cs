using PrilaDex.Payroll.BusinessLayer;
using PrilaDex.Payroll.Common.Interfaces.EvlaRix;
using PrilaDex.Payroll.Interfaces;
using PrilaDex.Payroll.Interfaces.Business;

namespace PrilaDex.Payroll.Common.BusinessLayer.Flexee
    {
    /// <summary>
    /// Obiekt wysyłki danych do Flexee
    /// </summary>
    public class FlexeeExportObject
        {
        /// <summary>
        /// Builds one export row from an employee; fields the constructor does not set stay null
        /// until the caller fills them.
        /// </summary>
        public FlexeeExportObject(IEmplData emplData)
            {
            // The employee's numeric id is sent as text and identifies the row when results come
            // back.
            this.user_id = emplData.id.ToString();
            this.first_name = emplData.Name1;
            this.last_name = emplData.Surname;

            // With no identity document, id_type stays null.
            if (emplData.IdentityDocumentType != (int) EmployeeIDType.None)
                {
                // Only an identity card maps to "pl-id"; every other document type except None is
                // sent as "passport".
                if (emplData.IdentityDocumentType == (int) EmployeeIDType.IdentityCard)
                    {
                    this.id_type = "pl-id";
                    }
                else
                    {
                    this.id_type = "passport";
                    }
                }

            if (!string.IsNullOrEmpty(emplData.IdentityDocumentNumber))
                {
                // All whitespace is removed, so "ABC 123 456" is sent as "ABC123456".
                this.id_number = System.Text.RegularExpressions.Regex.Replace(emplData.IdentityDocumentNumber, "\\s+", "");
                }

            this.personal_id = emplData.Pesel;
            }

        /// <summary>
        /// These lower-case properties come with fixed default values, so every row sends the same
        /// status, group and salary settings unless changed.
        /// </summary>
        public string status { get; set; } = "1";
        public string group_id { get; set; } = "";
        public string group_name { get; set; } = "";
        /// <summary>
        /// The boolean setting is sent as the string "true", not as a bool.
        /// </summary>
        public string incremental_salary { get; set; } = "true";
        public string incremental_factor { get; set; } = "";

        /// <summary>
        /// Status
        /// </summary>
        public string Status { get; set; }

        /// <summary>
        /// Id pracownika z systemu Lorvomex (id wynikowe z encji EmployeesData)
        /// </summary>
        public string user_id { get; set; }

        /// <summary>
        /// Imię
        /// </summary>
        public string first_name { get; set; }

        /// <summary>
        /// Nazwisko
        /// </summary>
        public string last_name { get; set; }

        /// <summary>
        /// Unikalny numer telefonu
        /// </summary>
        public string phone_number { get; set; }

        /// <summary>
        /// Unikalny numer konta bankowego
        /// </summary>
        public string bank_account { get; set; }

        /// <summary>
        /// Wynagrodzenie
        /// </summary>
        public string salary { get; set; }

        /// <summary>
        /// Umowa o pracę, umowa zlecenie, umowa B2B, umowa ośw. artysty
        /// </summary>
        public string contract_type { get; set; }

        /// <summary>
        /// Data od
        /// </summary>
        public string billing_period_start { get; set; }

        /// <summary>
        /// Data do
        /// </summary>
        public string billing_period_end { get; set; }

        public string email_address { get; set; }

        public string personal_id { get; set; }

        public string id_number { get; set; }

        public string id_type { get; set; }

        public string nationality { get; set; }

        public string city { get; set; }

        public string street { get; set; }

        public string zip_code { get; set; }

        public string street_number { get; set; }

        public string apartment_number { get; set; }

        public string contract_part { get; set; }

        /// <summary>
        /// Szczegóły w przypadku błędów
        /// </summary>
        public string Error { get; set; }
        }

    /// <summary>
    /// Obiekt wysyłki danych do Flexee (wypłaty indywidualne)
    /// </summary>
    public class FlexeeImportObject
        {
        /// <summary>
        /// Id pracownika z systemu Lorvomex (id wynikowe z encji EmployeesData)
        /// </summary>
        public string Employee { get; set; }
        /// <summary>
        /// Nazwisko
        /// </summary>
        public string Surname { get; set; }
        /// <summary>
        /// Imię
        /// </summary>
        public string FirstName { get; set; }
        /// <summary>
        /// Data {yyyy-MM-dd}
        /// </summary>
        public string Date { get; set; }
        /// <summary>
        /// PayoutId
        /// </summary>
        public string PayoutID { get; set; }
        /// <summary>
        /// Deduction
        /// </summary>
        public string Deduction { get; set; }
        /// <summary>
        /// Loaded
        /// </summary>
        public string Loaded { get; set; }
        /// <summary>
        /// Status
        /// </summary>
        public string Status { get; set; }
        /// <summary>
        /// FlexeeUserId
        /// </summary>
        public string FlexeeUserId { get; set; }
        /// <summary>
        /// Details
        /// </summary>
        public string Details { get; set; }
        }
    }
