// Stands in for DevExpress (DevExpress.Mvvm): written from the callers in this repository.
namespace DevExpress.Mvvm
{
    /// <summary>
    /// Answer of a message box; the values match System.Windows.MessageBoxResult.
    /// </summary>
    public enum MessageResult
    {
        None = 0,
        OK = 1,
        Cancel = 2,
        Yes = 6,
        No = 7
    }
}
