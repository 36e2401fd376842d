using System.Collections.Generic;

namespace PrilaDex.Payroll.Common.Interfaces.CustomDisplayElement
{
    /// <summary>
    /// A grid row that carries values of the user's custom columns, one per column.
    /// </summary>
    public interface ICustomColumnValue
    {
        List<object> CustomElement { get; set; }
    }
}
