using System;
using Lorvomex.Common.Defs;

namespace Lorvomex.Common.Users
{
    /// <summary>
    /// A login event handler that answers with a result; a failed result stops the operation.
    /// </summary>
    public delegate IResult ResultEventHandler(object sender, EventArgs args);
}
