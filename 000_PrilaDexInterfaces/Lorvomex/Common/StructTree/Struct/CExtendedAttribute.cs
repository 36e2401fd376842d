namespace Lorvomex.Common.StructTree.Struct
{
    /// <summary>
    /// A named extra attribute of a structure element.
    /// </summary>
    public class CExtendedAttribute : IExAttribute
    {
        public string Name { get; set; }

        public object Value { get; set; }
    }
}
