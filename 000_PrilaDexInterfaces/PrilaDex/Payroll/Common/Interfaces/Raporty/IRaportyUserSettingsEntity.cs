/*
 * One saved report parameter for a user: setting name, text value and a last-used marker.
 */
namespace PrilaDex.Payroll.Common.Interfaces.Raporty
{
    public interface IRaportyUserSettingsEntity
    {
        int RaportId { get; set; }

        int UserId { get; set; }

        string SettingName { get; set; }

        string Value { get; set; }

        bool LastUsed { get; set; }
    }
}
