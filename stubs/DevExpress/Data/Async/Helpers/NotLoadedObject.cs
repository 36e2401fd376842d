// Stands in for DevExpress (DevExpress.Data.Async.Helpers.NotLoadedObject): marks a row not read yet.
namespace DevExpress.Data.Async.Helpers
{
    public sealed class NotLoadedObject
    {
    }
}
