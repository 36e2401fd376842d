// Stands in for DevExpress (DevExpress.Xpf.Core.DXGridDataController): its process-wide switch.
namespace DevExpress.Xpf.Core
{
    public class DXGridDataController
    {
        /// <summary>Turns off the check that rows are read on the thread that owns the grid.</summary>
        public static bool DisableThreadingProblemsDetection { get; set; }
    }
}
