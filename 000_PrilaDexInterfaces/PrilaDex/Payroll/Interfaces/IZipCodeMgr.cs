namespace PrilaDex.Payroll.Interfaces
{
    /// <summary>
    /// The native program's register of postal codes.
    /// </summary>
    public interface IZipCodeMgr
    {
        /// <summary>
        /// The post office and place of the code (e.g. 00-950); null when the code is unknown.
        /// </summary>
        IZipCodeInfo GetPostOfficeFromCodeZip(string zipCode);
    }
}
