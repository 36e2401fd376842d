namespace Lorvomex.Common.UI.Controls.Interfaces
{
    /// <summary>
    /// Which size a shown window gets.
    /// </summary>
    public enum WindowLayoutType
    {
        ScreenFraction
    }
}
