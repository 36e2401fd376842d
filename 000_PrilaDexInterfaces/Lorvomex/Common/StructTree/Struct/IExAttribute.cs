namespace Lorvomex.Common.StructTree.Struct
{
    /// <summary>
    /// An extended attribute of a dictionary or of its elements: its name and value.
    /// </summary>
    public interface IExAttribute
    {
        string Name { get; set; }

        object Value { get; set; }
    }
}
