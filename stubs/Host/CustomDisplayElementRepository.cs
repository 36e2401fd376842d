// Stands in for the database's store of the user's custom display elements
// (ICustomDisplayElementRepository): the elements the test or run puts in, kept in memory; what
// is saved is stored as copies, and what is read is handed out as copies. The calls without a user
// act for the user logged on, as a store behind the logged-on connection does.
using System.Collections.Generic;
using System.Linq;
using PrilaDex.Payroll.Common.BusinessLayer.CustomDisplayElement;
using PrilaDex.Payroll.Common.Interfaces.CustomDisplayElement;
using PrilaDex.Payroll.Common.Interfaces.CustomDisplayElement.Enum;
using PrilaDex.Users.Interfaces.Services;

namespace Stubs.Host
{
    public class CustomDisplayElementRepository : ICustomDisplayElementRepository
    {
        private readonly ILoginService loginService;

        public CustomDisplayElementRepository(ILoginService loginService)
        {
            this.loginService = loginService;
        }

        public List<ICustomElementDisplay> Elements { get; } = new List<ICustomElementDisplay>();

        private int CurrentUserId => loginService.CurrentUser?.Id ?? 0;

        public List<ICustomElementDisplay> ReadElements(CustomElementTypeEnum elementType)
        {
            return Elements.Where(x => x.ElementType == elementType && x.UserId == CurrentUserId).Select(Copy).ToList();
        }

        public List<ICustomElementDisplay> ReadElements(CustomElementTypeEnum elementType, bool forEdit)
        {
            return ReadElements(elementType);
        }

        /// <summary>
        /// Replaces the logged-on user's stored elements of the type with the given ones.
        /// </summary>
        public void SaveElements(List<ICustomElementDisplay> elements, CustomElementTypeEnum elementType)
        {
            SaveElements(elements, elementType, CurrentUserId);
        }

        /// <summary>
        /// Replaces the user's stored elements of the type with the given ones.
        /// </summary>
        public void SaveElements(List<ICustomElementDisplay> elements, CustomElementTypeEnum elementType, int userId)
        {
            Elements.RemoveAll(x => x.ElementType == elementType && x.UserId == userId);
            foreach (var element in elements.Select(Copy))
            {
                element.ElementType = elementType;
                element.UserId = userId;
                Elements.Add(element);
            }
        }

        /// <summary>
        /// Sets the custom text of the text item with the id.
        /// </summary>
        public void UpdateStringElement(int id, string value)
        {
            foreach (var item in Elements.Where(x => x.Elements != null).SelectMany(x => x.Elements).Where(x => x.Id == id))
            {
                item.CustomText = value;
            }
        }

        private static ICustomElementDisplay Copy(ICustomElementDisplay element)
        {
            return new CustomElementDisplay(element) { Elements = element.Elements?.Select(x => (IElementDescription)new ElementDescription(x)).ToList() };
        }
    }
}
