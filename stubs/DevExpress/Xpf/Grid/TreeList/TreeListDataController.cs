// Stands in for DevExpress (DevExpress.Xpf.Grid.TreeList.TreeListDataController): its process-wide switch.
namespace DevExpress.Xpf.Grid.TreeList
{
    public class TreeListDataController
    {
        /// <summary>Turns off the check that rows are read on the thread that owns the tree list.</summary>
        public static bool DisableThreadingProblemsDetection { get; set; }
    }
}
