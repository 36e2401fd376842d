/*
 * One setting: a SettingType key, a string value, an int Id and a Guid, with no logic or defaults.
 */
using PrilaDex.Payroll.Common.Interfaces.PPK;
using PrilaDex.Payroll.Common.Interfaces.PPK.Enums;
using System;

namespace PrilaDex.Payroll.Common.BusinessLayer.PPK.Entities
{
    public class PpkSetting : IPpkSetting
    {
        public int Id { get; set; }
        public SettingType Type { get; set; }
        public string Value { get;set; }
        public Guid GuidId { get; set; }
    }
}
