/*
 * One stored settings entry: its kind, an optional user ID and the setting payload as text.
 */
using PrilaDex.Payroll.PersonalFiles.Interfaces.Enums;

namespace PrilaDex.Payroll.PersonalFiles.BusinessLayer.Entities
{
    public class PersonalFilesSettingsData
    {
        public int Id { get; set; }
        public PersonalFilesSettingsType PersonalFilesSettingsType { get; set; }
        public int? UserId { get; set; }
        public string Data { get; set; }
    }
}
