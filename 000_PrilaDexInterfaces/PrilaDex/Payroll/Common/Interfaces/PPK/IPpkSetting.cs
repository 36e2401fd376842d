/*
 * One setting keyed by a SettingType and a GUID, its value held as a string.
 */
using System;
using PrilaDex.Payroll.Common.Interfaces.PPK.Enums;

namespace PrilaDex.Payroll.Common.Interfaces.PPK
{
    public interface IPpkSetting
    {
        SettingType Type { get; set; }

        Guid GuidId { get; set; }

        string Value { get; set; }
    }
}
