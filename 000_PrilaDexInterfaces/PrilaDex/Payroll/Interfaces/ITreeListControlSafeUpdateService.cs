namespace PrilaDex.Payroll.Interfaces
{
    /// <summary>
    /// Suspends a tree list's updates while its rows are replaced.
    /// </summary>
    public interface ITreeListControlSafeUpdateService
    {
        void BeginUpdate();

        void EndUpdate();
    }
}
