/*
 * Loads the employer identifiers used for PPK in its constructor, so each new instance runs a
 * database call. The kd_PPK_GetCompanyData procedure is read first, and when it returns no row the
 * NIP and REGON come from the company record instead. NIP and REGON are always kept as digits
 * only. BankAccountNumber is never set here.
 */
using PrilaDex.Payroll.Common.BusinessLayer.PPK.Xml;
using PrilaDex.Payroll.Common.Interfaces.PPK;
using PrilaDex.Payroll.Interfaces;
using Lorvomex.Common.Subjects.Company;
using System.Linq;

#nullable enable
namespace PrilaDex.Payroll.Common.BusinessLayer.PPK.API
{
    public class PPKContractCompanyData : IPPKContractCompanyData
    {
        public PPKContractCompanyData(IStoredProcedureManager storedProcedureManager)
        {
            // The procedure is expected to return at most one PRACODAWCA row; null means no row.
            var ppkData = storedProcedureManager.RunProcedureWithSingleResult<PrilaDex.Payroll.Common.BusinessLayer.PPK.Xml.PRACODAWCA>("[KD].[kd_PPK_GetCompanyData]");
            if(ppkData == null)
            {
                //Jeżeli nie podano danych w opcjach to pobierz z ustawień podmiotu na database i lorvomex core.
                var getCompanyResult = FCompany.GetCompany(out var company);
                // If fetching the company fails, every property stays null.
                if (getCompanyResult.Success)
                {
                    // Non-digits are dropped, so "123-456-78-90" becomes "1234567890".
                    this.NIP = new string(company.NIP.Where(c => char.IsDigit(c)).ToArray());
                    this.REGON = new string(company.REGON.Where(c => char.IsDigit(c)).ToArray());
                }
            }
            else
            {
                this.PPKContractNumber = ppkData.NR_UMOWY_PPK;
                this.DataContact = ppkData.KONTAKT;
                // Both numbers are taken when at least one of NIP and REGON is present. A missing
                // one is treated as empty and becomes "".
                if (!(string.IsNullOrEmpty(ppkData.NIP) &&
                    string.IsNullOrEmpty(ppkData.REGON)))
                {
                    this.NIP = new string((ppkData.NIP ?? string.Empty).Where(c => char.IsDigit(c)).ToArray());
                    this.REGON = new string((ppkData.REGON ?? string.Empty).Where(c => char.IsDigit(c)).ToArray());

                    // When tax numbers are used, the document fields are explicitly null, so a
                    // company is identified by either tax numbers or a document, never both.
                    this.CompanyDokumentType = this.CompanyDocumentNumber = null;
                }
                else
                {
                    // The document fields are used only when NIP and REGON are both empty, and
                    // only if the type or the number is present; otherwise both stay null.
                    if (!(string.IsNullOrEmpty(ppkData.DOK_TOZ_TYP) && string.IsNullOrEmpty(ppkData.DOK_TOZ_SYM)))
                    {
                        this.CompanyDokumentType = ppkData.DOK_TOZ_TYP;
                        this.CompanyDocumentNumber = ppkData.DOK_TOZ_SYM;
                    }
                }
            }
        }
        public string? NIP { get; set; }
        public string? REGON { get; set; }
        public string? CompanyDokumentType { get; set; }
        public string? CompanyDocumentNumber { get; set; }
        public string? PPKContractNumber { get; set; }
        public string? BankAccountNumber { get; set; }
        public string? DataContact { get; set; }
    }
}
