// Stands in for Prism's IActiveAware (Microsoft.Practices.Prism).
using System;

namespace Microsoft.Practices.Prism
{
    /// <summary>
    /// A view or view model that knows whether it is the active one and says when that changes.
    /// </summary>
    public interface IActiveAware
    {
        bool IsActive { get; set; }

        event EventHandler IsActiveChanged;
    }
}
