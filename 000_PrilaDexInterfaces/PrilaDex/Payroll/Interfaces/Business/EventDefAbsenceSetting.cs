namespace PrilaDex.Payroll.Interfaces.Business
{
    /// <summary>
    /// An event definition of an absence category as the native manager hands it over.
    /// </summary>
    public class EventDefAbsenceSetting
    {
        public long id;
        public string nazwa;
        public int flagi1;
        /// <summary>True when the user may register and configure this absence type.</summary>
        public bool isAbsenceConfigurable;
    }
}
