/*
 * Tests the custom display elements of the employee panel: the default view the service adds for
 * every user, and saving and reading a user's elements through the repository. The first test
 * fills the global user and dictionary stores, which every test shares, and clears them in a
 * finally block. It then logs different users on to show that the repository reads and saves the
 * elements of whoever is logged on. The second test saves and reads on a fresh container with no
 * one logged on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Lorvomex.Common.Defs;
using Lorvomex.Common.StructTree.Struct;
using Lorvomex.Common.Users;
using PrilaDex.Payroll.Common.ApplicationLayer.CustomDisplayElement.Resource;
using PrilaDex.Payroll.Common.BusinessLayer.CustomDisplayElement;
using PrilaDex.Payroll.Common.Interfaces.CustomDisplayElement;
using PrilaDex.Payroll.Common.Interfaces.CustomDisplayElement.Enum;
using PrilaDex.Payroll.Common.ViewLayer.CustomDisplayElement.Services;
using PrilaDex.Users.Interfaces.Services;
using Stubs.Host;
using Xunit;

namespace PrilaDex.Tests.CustomDisplayElement
{
    public class CustomDisplayElementServiceTests
    {
        /// <summary>
        /// Key of the panel groups dictionary in the global element store.
        /// </summary>
        private static readonly Guid PanelGroups = new Guid("DEFAD9F7-E825-4DD1-A21B-6D0A753F2818");

        [Fact]
        public void EachVisibleUserGetsTheDefaultPanelColumnsOfTheGroupsTheDictionaryHolds()
        {
            IUnityContainer container = new UnityContainer();
            HostServices.Register(container);
            // Code that looks services up through the service locator gets them from this
            // container.
            FServiceLocator.Provider = t => container.Resolve(t);
            // Users 9105 and 9107 are visible, and 9106 is hidden.
            FUsers.Users[9105] = new User(9105, false);
            FUsers.Users[9106] = new User(9106, true);
            FUsers.Users[9107] = new User(9107, false);
            // One group, with id 31, under the basic data group's guid.
            FElements.Elements[PanelGroups] = new List<CElement>
            {
                new CElement { Id = new CIdentifier(31, DefaultElementsFoCustomView.DanePodstawoweGuid), Title = "Dane podstawowe", ElementKind = new CIdentifier(1), Active = true },
            };
            // The finally block removes the users and the dictionary entry even when an assertion
            // fails.
            try
            {
                Assert.True(new CustomDisplayElementService(container).AddDefaultViewForAllUseres(0));

                var all = ((CustomDisplayElementRepository)container.Resolve<ICustomDisplayElementRepository>()).Elements;
                // The hidden user gets no elements, and every element refers to group 31.
                Assert.DoesNotContain(all, x => x.UserId == 9106);
                Assert.All(all, x => Assert.Equal(31, x.IdElementDictionary));
                // Each visible user gets as many elements as there are default personal data
                // elements of the basic data group.
                int count = DefaultElementsFoCustomView.DefaultElementsForPERSONAL_DATA.Count(x => x.GuidId == DefaultElementsFoCustomView.DanePodstawoweGuid);
                Assert.Equal(new[] { count, count }, new[] { 9105, 9107 }.Select(id => all.Count(x => x.UserId == id)));

                // The panel's editor saves, and the employee tab reads, for the user logged on.
                var repository = container.Resolve<ICustomDisplayElementRepository>();
                var login = (LoginService)container.Resolve<ILoginService>();
                // Logging on as 9105 makes the repository work with that user's elements.
                login.LogOn(new PrilaDex.Users.Interfaces.DTO.User { Id = 9105 });
                Assert.Equal(count, repository.ReadElements(CustomElementTypeEnum.Content, false).Count);
                // Saving under the personal data type replaces the user's elements, so reading the
                // content type afterwards gives only the one element saved.
                repository.SaveElements(new List<ICustomElementDisplay> { new CustomElementDisplay { HeaderName = "Telefon", IdElementDictionary = 31 } }, CustomElementTypeEnum.PERSONAL_DATA);
                Assert.Equal("Telefon", Assert.Single(repository.ReadElements(CustomElementTypeEnum.Content, false)).HeaderName);
                login.LogOn(new PrilaDex.Users.Interfaces.DTO.User { Id = 9107 });
                // User 9105's save leaves user 9107's defaults untouched.
                Assert.Equal(count, repository.ReadElements(CustomElementTypeEnum.Content, false).Count);
            }
            finally
            {
                FUsers.Users.Remove(9105);
                FUsers.Users.Remove(9106);
                FUsers.Users.Remove(9107);
                FElements.Elements.Remove(PanelGroups);
            }
        }

        /// <summary>
        /// Neither the panel's editor (its owner window is a WPF type) nor the employee tab's
        /// UpdateEmployee (it builds the WPF photo) loads under Mono: the editor's save of the
        /// panel (type 138) and the tab's read, as they call the repository.
        /// </summary>
        [Fact]
        public void PanelElementsSavedByTheEditorAreReadByTheEmployeeTab()
        {
            IUnityContainer container = new UnityContainer();
            HostServices.Register(container);
            var repository = container.Resolve<ICustomDisplayElementRepository>();

            repository.SaveElements(new List<ICustomElementDisplay> { new CustomElementDisplay { HeaderName = "Telefon", IdElementDictionary = 31 } }, CustomElementTypeEnum.PERSONAL_DATA);

            Assert.Equal("Telefon", Assert.Single(repository.ReadElements(CustomElementTypeEnum.Content, false)).HeaderName);
        }

        /// <summary>
        /// An IUser in which only the id and the hidden flag vary; the login name is "u" followed
        /// by the id, and the other members are empty or default.
        /// </summary>
        private class User : IUser
        {
            public User(int id, bool hidden)
            {
                Id = new CIdentifier(id);
                Hidden = hidden;
            }

            public IIdentifier Id { get; }
            public string LoginName => "u" + Id.IntId;
            public string Password => null;
            public string Description => null;
            public DateTime? ActiveFrom => null;
            public DateTime? ActiveTo => null;
            public bool Hidden { get; }
            public bool Disabled => false;
            public int UserType => 0;
            public UserAuthenticationMode Authentication => default(UserAuthenticationMode);
        }
    }
}
