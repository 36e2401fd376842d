/*
 * One entry of a custom display element, which CustomElementId refers to, carrying its display
 * name, text and element ids.
 */
namespace PrilaDex.Payroll.Common.Interfaces.CustomDisplayElement
{
    public interface IElementDescription
    {
        int CustomElementId { get; set; }

        string CustomText { get; set; }

        string DisplayName { get; set; }

        int Id { get; set; }

        long IdAtrybutu { get; set; }

        long IdElement { get; set; }

        bool IsElement { get; set; }
    }
}
