namespace PrilaDex.Common.Styles.Generic.Services
{
    /// <summary>
    /// Suspends a grid's updates while its rows are replaced.
    /// </summary>
    public interface IGridControlSafeUpdateService
    {
        void BeginUpdate();

        void EndUpdate();
    }
}
