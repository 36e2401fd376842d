// Stands in for DevExpress (DevExpress.Mvvm): written from the callers in this repository.
namespace DevExpress.Mvvm
{
    /// <summary>
    /// Saves and restores the layout of the view's controls as a string; the view supplies it.
    /// </summary>
    public interface ILayoutSerializationService
    {
        string Serialize();

        void Deserialize(string state);
    }
}
