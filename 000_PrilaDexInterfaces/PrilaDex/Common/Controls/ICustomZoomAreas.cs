namespace PrilaDex.Common.Controls
{
    /// <summary>
    /// Marks a view whose areas the shell zooms on its own.
    /// </summary>
    public interface ICustomZoomAreas
    {
    }
}
