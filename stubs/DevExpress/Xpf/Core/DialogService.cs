// Stands in for DevExpress (DevExpress.Xpf.Core.DialogService): a dialog service a view declares among its
// behaviors; it registers with the view model's services like every service.
using DevExpress.Mvvm.UI;

namespace DevExpress.Xpf.Core
{
    public class DialogService : ServiceBase
    {
    }
}
