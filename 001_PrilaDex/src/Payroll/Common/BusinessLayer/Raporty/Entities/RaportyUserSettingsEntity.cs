/*
 * One saved setting for a given report and user, stored as a name and a string value, with a
 * LastUsed flag.
 */
using PrilaDex.Payroll.Common.Interfaces.Raporty;
using System.ComponentModel.DataAnnotations.Schema;

namespace PrilaDex.Payroll.Common.BusinessLayer.Raporty.Entities
{
    public class RaportyUserSettingsEntity : IRaportyUserSettingsEntity
    {
        public int ID
        {
            get;
            set;
        }
        public int RaportId
        {
            get;
            set;
        }
        public int UserId
        {
            get;
            set;
        }
        public string SettingName
        {
            get;
            set;
        }
        /// <summary>
        /// Every setting value is kept as text, whatever its real type, so the reader must convert
        /// it.
        /// </summary>
        public string Value
        {
            get;
            set;
        }
        public bool LastUsed
        {
            get;
            set;
        }
    }
}
