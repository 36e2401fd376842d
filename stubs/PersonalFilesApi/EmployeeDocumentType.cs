// Stand-in for the client library of the personal-files (e-folder) document server, which is not
// available here: only the members the modules use.
namespace PersonalFilesApi.BusinessModel
{
    /// <summary>
    /// Kind of identity document, numbered as the payroll numbers it.
    /// </summary>
    public enum EmployeeDocumentType
    {
        Nieokreslony,
        DowodOsobisty,
        Paszport
    }
}
