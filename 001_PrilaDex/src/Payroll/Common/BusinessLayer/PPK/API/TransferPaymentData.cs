/*
 * Builds a transfer payment record for one participant from a UCZESTNIK and an optional TRANSFER.
 * It copies the source account number, the paying fund's name and tax number, ID_KADRY and ROW_ID,
 * then the same personal fields and code mappings used in the contribution records. ucz is
 * required; when transfer is null, the transfer fields keep their defaults.
 */
using PrilaDex.Payroll.Common.BusinessLayer.PPK.Xml;
using System;

namespace PrilaDex.Payroll.Common.BusinessLayer.PPK.API
{
    public class TransferPaymentData : ParticipantIDPPK
    {
        public TransferPaymentData() { }

        public TransferPaymentData(UCZESTNIK ucz, TRANSFER transfer)
        {
            // ID_KADRY is set only from the transfer, so it stays at its default when transfer is
            // null.
            if (transfer != null)
            {
                NUMER_RACHUNKU_PPK_Z = transfer.NUMER_RACHUNKU_PPK_Z;
                PZIF_WYPLACAJACA_NAZWA = transfer.PZIF_WYPLACAJACA_NAZWA;
                PZIF_WYPLACAJACA_NIP = transfer.PZIF_WYPLACAJACA_NIP;
                ID_KADRY = transfer.ID_KIP;
                ROW_ID = transfer.ROW_ID;
            }

            // ucz has no null check here and must not be null.
            PZIF_RACH_PPK = ucz.PZIF_RACH_PPK;
            IDPPK = ucz.ID_PPK;
            EmployeeName = ucz.IMIE;
            EmployeeSecondName = ucz.IMIE_2;
            EmployeeSurname = ucz.NAZWISKO;
            CitizenshipCountryCode = ucz.OBYW;
            PESEL = ucz.NR_PESEL;
            IdentityDocumentNumber = ucz.DOK_TOZ_SYM;
            // DateTime.MinValue counts as a missing birth date, so BirthDate stays null.
            if (ucz.DATA_UR2 != DateTime.MinValue)
            {
                BirthDate = ucz.DATA_UR2;
            }

            // A case-insensitive "M" or "K" maps to MALE or FEMALE; anything else maps to UNKNOWN.
            if ("M".Equals(ucz.PLEC, StringComparison.InvariantCultureIgnoreCase))
            {
                Sex = "MALE";
            }
            else if ("K".Equals(ucz.PLEC, StringComparison.InvariantCultureIgnoreCase))
            {
                Sex = "FEMALE";
            }
            else
            {
                Sex = "UNKNOWN";
            }

            // Mapped only when a document number exists; an unrecognised code becomes OTHER.
            if (!string.IsNullOrEmpty(ucz.DOK_TOZ_SYM))
            {
                // D = DOWOD_OSOB, P = PASZPORT, K = KARTA_POBYTU
                if ("D".Equals(ucz.DOK_TOZ_TYP, StringComparison.InvariantCultureIgnoreCase))
                {
                    IdentityDocumentType = "ID";
                }
                else if ("P".Equals(ucz.DOK_TOZ_TYP, StringComparison.InvariantCultureIgnoreCase))
                {
                    IdentityDocumentType = "PASSPORT";
                }
                else if ("K".Equals(ucz.DOK_TOZ_TYP, StringComparison.InvariantCultureIgnoreCase))
                {
                    IdentityDocumentType = "PERMANENT_RESIDENCE_CARD";
                }
                else
                {
                    IdentityDocumentType = "OTHER";
                }
            }
        }

        public string NUMER_RACHUNKU_PPK_Z { get; set; }
        public string PZIF_WYPLACAJACA_NAZWA { get; set; }
        public string PZIF_WYPLACAJACA_NIP { get; set; }
        public string EmployeeName { get; set; }
        public string EmployeeSecondName { get; set; }
        public string EmployeeSurname { get; set; }
        public string Sex { get; set; }
        public string CitizenshipCountryCode { get; set; }
        public string PESEL { get; set; }
        public string IdentityDocumentNumber { get; set; }
        public string IdentityDocumentType { get; set; }
        public DateTime? BirthDate { get; set; }
        /// <summary>
        /// A long copied from transfer.ROW_ID; it is 0 when no transfer was given.
        /// </summary>
        public long ROW_ID { get; set; }
    }

    
}
