namespace PrilaDex.Common.Styles.Generic.Services
{
    /// <summary>
    /// Keeps a grid's expanded rows: saves and restores them around a refresh, expands all rows
    /// or the group holding a new item.
    /// </summary>
    public interface IGridRowStateService
    {
        void SaveGridRowsState();

        void LoadGridRowsState();

        void ExpandAllRows();

        void CollapseAllRows();

        void ExpandToNewItem(object item);
    }
}
