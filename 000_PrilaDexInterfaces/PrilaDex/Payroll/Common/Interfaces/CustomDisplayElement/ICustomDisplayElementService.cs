using System;

namespace PrilaDex.Payroll.Common.Interfaces.CustomDisplayElement
{
    /// <summary>
    /// Gives users the default custom display elements.
    /// </summary>
    public interface ICustomDisplayElementService
    {
        Boolean AddDefaultViewForAllUseres(Int32 type);
    }
}
