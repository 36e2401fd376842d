// Imported (as an alias) by the personal-files caches, which use nothing from it.
namespace PrilaDex.Payroll.Common.ApplicationLayer.PersonalFiles.ViewModels.PersonalFilesManageResource
{
}
