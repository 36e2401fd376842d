/*
 * Pairs an insured person's ID with a numeric import result code and turns that code into display
 * text taken from the shared StatusCodes resources. Codes 0 to 3 map to the Success,
 * DuplicatedEmployee, Failure and FailureHrData strings, and any other value falls back to
 * Unknown.
 */
using PrilaDex.Payroll.Common.ApplicationLayer.PayerZus.Resources;
using PrilaDex.Payroll.PayerZus.Interfaces;

namespace PrilaDex.Payroll.PayerZus.ApplicationLayer.DTO
{
    public class ImportFromPayerStatus:IImportFromPayerStatus
    {
        public int ID_InsuredPerson { get; set; }
        public short StatusCode { get; set; }

        public string GetStatusDescription()
        {
            string statusDesc = string.Empty;
            switch (StatusCode)
            {
                case 0:
                    statusDesc = StatusCodes.Success;
                    break;
                case 1:
                    statusDesc = StatusCodes.DuplicatedEmployee;
                    break;
                case 2:
                    statusDesc = StatusCodes.Failure;
                    break;
                case 3:
                    statusDesc = StatusCodes.FailureHrData;
                    break;
                default:
                    statusDesc = StatusCodes.Unknown;
                    break;
            }
            return statusDesc;
        }

        /// <summary>
        /// The constructor takes a byte, so it can only set codes 0 to 255, which are widened into
        /// the short StatusCode property.
        /// </summary>
        public ImportFromPayerStatus(int insuredPerson, byte statusCode)
        {
            ID_InsuredPerson = insuredPerson;
            StatusCode = statusCode;
        }
    }
}
