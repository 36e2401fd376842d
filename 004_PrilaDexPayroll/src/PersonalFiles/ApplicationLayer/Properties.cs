// Imported by DocumentExtensions, which uses nothing from it.
namespace PrilaDex.Payroll.PersonalFiles.ApplicationLayer.Properties
{
}
