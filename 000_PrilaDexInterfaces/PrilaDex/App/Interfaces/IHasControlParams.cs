namespace PrilaDex.App.Interfaces
{
    /// <summary>
    /// A control that tells the window hosting it its title and size.
    /// </summary>
    public interface IHasControlParams
    {
        ControlParams ControlParams { get; }
    }
}
