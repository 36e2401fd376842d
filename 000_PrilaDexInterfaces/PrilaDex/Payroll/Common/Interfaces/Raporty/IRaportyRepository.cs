using System.Collections.Generic;

namespace PrilaDex.Payroll.Common.Interfaces.Raporty
{
    /// <summary>
    /// The stored reports and the parameter values each user last gave them.
    /// </summary>
    public interface IRaportyRepository
    {
        /// <summary>
        /// The report of the id; null when there is none.
        /// </summary>
        IRaportyEntity GetRaport(long id);

        List<IRaportyUserSettingsEntity> GetUserSettings(int raportId, int userId);

        /// <summary>
        /// Keeps the settings given as the user's last values of the report, in place of the last ones.
        /// </summary>
        void SaveUserSettings(int raportId, int userId, List<IRaportyUserSettingsEntity> settings);
    }
}
