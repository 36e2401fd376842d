/*
 * Reads wizard dictionaries through KipDictionaryDbStorage backed by a template manager stub, and
 * checks its cached wrapper. Work schedules come from template class 9202 sorted by name, a listed
 * dictionary keeps its fixed order, and the cache keeps serving the first read until ClearCache is
 * called.
 */
using System.Collections.Generic;
using System.Linq;
using PrilaDex.Payroll.Common.ApplicationLayer;
using PrilaDex.Payroll.Common.ApplicationLayer.NewEmployeeWizard;
using PrilaDex.Payroll.Interfaces.Business;
using Stubs.Host;
using Xunit;

namespace PrilaDex.Tests.NewEmployee
{
    public class KipDictionaryTests
    {
        private readonly TemplateMgr templateMgr = new TemplateMgr();

        public KipDictionaryTests()
        {
            // The templates are added in reverse name order, so it is the sort that the first test
            // checks.
            templateMgr.Classes[9202] = new List<ITemplate> { new Template(7, "Zmianowy"), new Template(3, "Jednozmianowy") };
        }

        [Fact]
        public void WorkSchedulesComeSortedFromTheTemplateClass()
        {
            var dict = new KipDictionaryDbStorage(templateMgr, null).Read(DictionaryName.HarmonogramyCzasuPracy);

            Assert.Equal(new[] { "Jednozmianowy", "Zmianowy" }, dict.Elements.Select(x => x.Value));
            Assert.Equal(new[] { 3, 7 }, dict.Elements.Select(x => x.ValueId));
            Assert.All(dict.Elements, x => Assert.Equal(9202, x.DictId));
        }

        [Fact]
        public void ListedTemplateLabelsKeepTheirOrder()
        {
            var dict = new KipDictionaryDbStorage(templateMgr, null).Read(DictionaryName.SposobyOpodatkowania);

            Assert.Equal(new[] { 0, 19022 }, dict.Elements.Select(x => x.ValueId));
            // Id 0 comes first and carries the label "indywidualnie".
            Assert.Equal("indywidualnie", dict.Elements.First().Value);
        }

        [Fact]
        public void CachedDictionaryIsReadAgainOnlyAfterClearing()
        {
            var cached = new KipDictionaryCachedStorage(new KipDictionaryDbStorage(templateMgr, null));
            cached.Read(DictionaryName.HarmonogramyCzasuPracy);
            // The template is added to the stub after the first read; the cached storage keeps
            // returning the two it read until that dictionary is cleared.
            templateMgr.Classes[9202].Add(new Template(9, "Nocny"));

            Assert.Equal(2, cached.Read(DictionaryName.HarmonogramyCzasuPracy).Elements.Count());
            cached.ClearCache(DictionaryName.HarmonogramyCzasuPracy);
            Assert.Equal(3, cached.Read(DictionaryName.HarmonogramyCzasuPracy).Elements.Count());
        }

        private class Template : ITemplate
        {
            public Template(int id, string name)
            {
                Id = id;
                Name = name;
            }

            public int Id { get; }

            public string Name { get; }
        }
    }
}
