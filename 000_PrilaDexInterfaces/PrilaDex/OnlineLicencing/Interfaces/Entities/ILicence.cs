namespace PrilaDex.OnlineLicencing.Interfaces.Entities
{
    /// <summary>
    /// A module licence.
    /// </summary>
    public interface ILicence
    {
    }
}
