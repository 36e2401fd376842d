namespace PrilaDex.Payroll.EvlaRix.Interfaces.Exceptions
{
    public enum CommunicationErrorCodes
    {
        /// <summary>
        /// The reply's signature does not match its content.
        /// </summary>
        IllegalResponse,
    }
}
