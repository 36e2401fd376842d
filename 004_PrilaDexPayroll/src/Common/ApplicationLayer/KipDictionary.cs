/*
 * Builds lookup dictionaries of DictionaryElement values for each DictionaryName and holds the
 * static table that says where each one's data comes from. Read looks the name up in NameToGuid
 * and picks a loader by the entry's DictType: a GUID-keyed element list, a template class, a list
 * of template ids, or the tax office list. It then optionally sorts the result by Value and pours
 * it into a fresh KipDictionary through AddOrUpdateRange. KipDictionary is never changed in place:
 * each add returns a new instance holding a copied map keyed by ValueId. DictIds carries the
 * per-name settings that steer these choices.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Lorvomex.Common.Defs;
using Lorvomex.Common.StructTree.Struct;

namespace PrilaDex.Payroll.Common.ApplicationLayer
{
    /// <summary>
    /// This class is immutable
    /// </summary>
    public class KipDictionary
    {
        public readonly DictionaryName Name;
        /// <summary>
        /// Exposes only the stored elements, dropping the ValueId keys, as a lazy view over this
        /// instance's map.
        /// </summary>
        public IEnumerable<DictionaryElement> Elements => elements.Select(x => x.Value);
        /// <summary>
        /// Keyed by ValueId, so there is one element per id; the add methods set this field only on
        /// the fresh instance they return, through the object initializer.
        /// </summary>
        private Dictionary<int, DictionaryElement> elements = new Dictionary<int, DictionaryElement>();

        public KipDictionary(DictionaryName name)
        {
            Name = name;
        }

        /// <summary>
        /// Copies the map, sets the element under its ValueId in the copy and wraps the copy in a
        /// new instance with the same Name, leaving this one untouched. Example: with {1: A},
        /// adding B whose ValueId is 1 returns a dictionary holding {1: B}, while the original
        /// still holds {1: A}.
        /// </summary>
        public KipDictionary AddOrUpdateOption(DictionaryElement element)
        {
            var dict = elements.ToDictionary(x => x.Key, x => x.Value);
            dict[element.ValueId] = element;
            return new KipDictionary(this.Name){elements = dict};
        }

        /// <summary>
        /// Uses the same copy-then-write approach for many elements, applied in the order given, so
        /// when two share a ValueId the later one wins. The source sequence is enumerated here,
        /// which is when the lazy loaders used by Read actually run.
        /// </summary>
        public KipDictionary AddOrUpdateRange(IEnumerable<DictionaryElement> elements)
        {
            var dict = this.elements.ToDictionary(x => x.Key, x => x.Value);

            foreach (var element in elements)
            {
                dict[element.ValueId] = element;
            }

            return new KipDictionary(this.Name){elements = dict};
        }
    }

    public class KipDictionaryDbStorage : IKipDictionaryStorage
    {
        private readonly Payroll.Interfaces.Business.ITemplateMgr templateMgr;
        private readonly Payroll.Interfaces.Business.ITaxOfficeMgr taxOfficeMgr;

        /// <summary>
        /// Drives Read: each entry gives the source id in MainId, an optional extended attribute
        /// name, the DictType loader and whether to sort. KipDict entries need a GUID string,
        /// TemplateClass and TaxOffices entries need a number read with int.Parse, and Templates
        /// entries need a comma-separated list of template ids, each optionally followed by a colon
        /// and a display name. A name with no entry here makes Read throw.
        /// </summary>
        public static readonly Dictionary<DictionaryName, DictIds> NameToGuid = new Dictionary<DictionaryName, DictIds>
        {
            #region KIP dicts
            [DictionaryName.Kraje] = new DictIds("B4B8932D-E1DC-4150-9604-6DA76F492970", "Kod kraju"),
            [DictionaryName.Obywatelstwa] = new DictIds("61DF7399-9592-48F3-887C-3F7F0D3E3239", "Kod kraju"),
            [DictionaryName.Wojewodztwa] = new DictIds("C5DD9D8B-330C-4167-BE93-B6574D28AC29"),
            [DictionaryName.RodzajeDokumentow] = new DictIds("F4047AC7-983B-4670-9F67-0DDAD6084B3F"),
            [DictionaryName.Plcie] = new DictIds("3B39CCC4-AA7B-430E-B877-331210FF4BD7", "kod"),
            [DictionaryName.Miejscowosci] = new DictIds("A1D37FC1-A851-411A-94E9-4924CD0E4ED1"),
            [DictionaryName.Gminy] = new DictIds("43DC9BE6-A4ED-44B0-AEB1-38C729EAFBD5"),
            [DictionaryName.Powiaty] = new DictIds("BCEB8534-31E9-4200-8124-D492A6C359BA"),
            [DictionaryName.TakNie] = new DictIds("12721003-2CBA-4AED-BAAE-A5FA57F70BD4", "kod"),
            [DictionaryName.taknie] = new DictIds("B2B4B461-FAF0-42A7-A1A3-10A6D360551F", "tak"),
            [DictionaryName.RodzajeObowiazkuPodatkowego] = new DictIds("8C1F0AA0-C8C4-4FE3-89D5-7D68DF4D11BF", "kod"),
            [DictionaryName.RodzajeUmowy] = new DictIds("8255C76C-2435-4FBA-9E87-7F9474088FC4", "symbol GUS"),
            [DictionaryName.Stanowiska] = new DictIds("C3D4DE43-74EB-4EA8-A9E8-89F4FEB19A67"),
            [DictionaryName.AdresyWykonywanejPracy] = new DictIds("FAD3F1BF-8A03-4A0D-BCD1-3F2C7090A76E"),
            [DictionaryName.CzestotliwosciWynagrodzenia] = new DictIds("F87E829F-42BD-44E9-AF76-B652C4260521"),
            [DictionaryName.DopuszczalneLiczGodzCzescEtatu] = new DictIds("5D76B16E-73FF-476D-A137-6DBAE4888F6E"),
            [DictionaryName.OsobyReprezentujaceFirme] = new DictIds("32820943-D9E1-437E-A53B-3615D0877067"),
            [DictionaryName.SposobyWypłatyWynagrodzenia] = new DictIds("A5497669-7452-4069-AF09-16844BCC1015", "Id wzorce"),
            [DictionaryName.AdresyDoDeklaracji] = new DictIds("3BF77947-AACA-4032-A39E-2F3959CEB8AE"),
            [DictionaryName.UrzedySkarbowe] = new DictIds("-3", type: DictType.TaxOffices),
            [DictionaryName.RodzajeIdentyfikatorowZagr] = new DictIds("723ECC3A-4448-453B-B292-852148B42BA8"),
            [DictionaryName.TytulyUbezpieczen] = new DictIds("1C54FE75-4216-4283-82ED-C9AD1601E66A", "kod"),
            [DictionaryName.KasyChorychNFZ] = new DictIds("D02350E5-B2EE-4A25-ADBC-F37C2A3D4D6E"),
            [DictionaryName.Zawod] = new DictIds("15691db7-981c-48a3-8dcb-4b9042f312b6", "kod"),
            [DictionaryName.UstalonePrawaDo] = new DictIds("86C6A2DC-CCD7-4D90-AC84-57900E68EB4A", "kod"),
            [DictionaryName.StopnieNiepelnosprawnosci] = new DictIds("CC295F47-948F-4C4E-8760-6DD9EA7CE096", "kod"),
            [DictionaryName.SzczegolneWarunki] = new DictIds("E2481E8B-4B4D-41D9-9AC8-4E63AB58A07C"),
            [DictionaryName.StopniePokrewienstwa] = new DictIds("4068EB75-342B-41D0-84DA-962A3A117BAA", "kod"),
            [DictionaryName.Wyksztalcenia] = new DictIds("BCCEA9C4-C2B9-4F2E-AFCF-638133100F53"),
            [DictionaryName.StopnieNaukowe] = new DictIds("765A4338-F1D6-4A4F-95E0-3356BEBB420A"),
            [DictionaryName.TytulyZawodowe] = new DictIds("C6BA8939-54F1-4270-89CE-AE61938B58C9"),
            [DictionaryName.RodzajeInstruktazu] = new DictIds("1EC142F6-DAE8-4EE0-8DB2-08F77D254397", "kod"),
            [DictionaryName.RodzajeUprawnien] = new DictIds("EF7A609A-F2E6-4A33-927C-14978F4AA746"),
            [DictionaryName.RodzajePracyPrzerwy] = new DictIds("8252F626-A429-4BC0-AAC5-693C28B3B297"),
            [DictionaryName.RodzajeWymiaruStazu] = new DictIds("6A7C962D-F556-495C-9D13-CC1AD9DC64F2", "wchodzi"),
            [DictionaryName.KodyChoroby] = new DictIds("1DFC04B9-5FBD-4CB8-953A-AD49B609A937"),
            [DictionaryName.PrzyczynyNieobecnosci] = new DictIds("CC5E4619-F112-46BA-8C1C-6D4E1730EB9B"),
            [DictionaryName.TytulZasilku] = new DictIds("259C316F-41C6-4A32-AB6F-DC860A438836"),
            [DictionaryName.KodPokrewienstwa] = new DictIds("B02A5029-2C6D-4BA6-8F5B-CE8C764E1389", "kod"),
            [DictionaryName.KodWniosku] = new DictIds("C47C3BD1-1C77-447B-B1F3-E0C159357332", "kod"),
            [DictionaryName.RodzajWymiaruUrlopu] = new DictIds("9DC6D044-8BC6-4887-BA74-D1C37A42272E", "kod"),
            [DictionaryName.GrupyPanelPracownika] = new DictIds("DEFAD9F7-E825-4DD1-A21B-6D0A753F2818", "Pokaż nagłówek"),
            [DictionaryName.KategorieNieobecnosci] = new DictIds("B4BD6029-8D9C-4C4C-8FC6-42567645473A"),
            #endregion KIP dicts
            #region Templates
            [DictionaryName.SKładnikiWynagrodzenia] = new DictIds("19096,19106,19068,19108,19109,19110,19112,38,19101,19102,19105,5,40,42,19097,19074", type: DictType.Templates),
            [DictionaryName.SposobyOpodatkowania] = new DictIds("0:indywidualnie,19022:wspólnie z małż. / dla sam. wych. dzieci.", type: DictType.Templates, ordered: false),
            [DictionaryName.KosztyUzyskaniaPrzychodu] = new DictIds("0:,19021:,19017:", type: DictType.Templates),
            [DictionaryName.UlgiPodatkowe] = new DictIds("0:,19020:", type: DictType.Templates),
            #endregion Templates
            #region template class

            [DictionaryName.HarmonogramyCzasuPracy] = new DictIds("9202", type: DictType.TemplateClass),
            #endregion template class

        };


        /// <summary>
        /// Both managers are optional, but Read still needs them for some kinds: the TemplateClass
        /// loader dereferences templateMgr, and so does the Templates loader when an entry has no
        /// display name. The TaxOffices loader dereferences taxOfficeMgr.
        /// </summary>
        public KipDictionaryDbStorage(Payroll.Interfaces.Business.ITemplateMgr templateMgr = null,
            Payroll.Interfaces.Business.ITaxOfficeMgr taxOfficeMgr = null)
        {
            this.templateMgr = templateMgr;
            this.taxOfficeMgr = taxOfficeMgr;
        }

        public KipDictionary Read(DictionaryName name)
        {
            // The indexer throws KeyNotFoundException for a name with no entry in NameToGuid.
            var ids = NameToGuid[name];
            var dict = new KipDictionary(name);
            // Stays empty when the type matches none of the cases below, so Read then returns a
            // dictionary with no elements.
            IEnumerable<DictionaryElement>  elements = new DictionaryElement[0];
            switch (ids.Type)
            {
                case DictType.KipDict:
                    elements = GetElementsFromKipDict(ids, name);
                    break;
                case DictType.TemplateClass:
                    elements = GetElementsFromTemplateClass(ids, name);
                    break;
                case DictType.Templates:
                    elements = GetElementsFromTemplates(ids, name);
                    break;
                case DictType.TaxOffices:
                    elements = GetElementsFromTaxOffices(ids, name);
                    break;
            }

            // Only entries built with ordered: false keep their source order; all others are
            // sorted by element Value before being stored.
            elements = ids.Ordered
                ? elements.OrderBy(x => x.Value)
                : elements;

            return dict.AddOrUpdateRange(elements);
        }

        public void Save(KipDictionary dict)
        {
            throw new System.NotImplementedException();
        }

        /// <summary>
        /// An iterator, so the element fetch happens only when the result is enumerated, not when
        /// this method is called.
        /// </summary>
        private IEnumerable<DictionaryElement> GetElementsFromKipDict(DictIds id, DictionaryName name)
        {
            DREnumerable<CElement> pElements;
            // Guid.Parse throws FormatException if MainId is not a GUID; the elements come back
            // through the out parameter, and a null result yields no items.
            FElements.GetElements(new CIdentifier(Guid.Parse(id.MainId)), out pElements);
            if (pElements != null)
                foreach (var element in pElements)
                {
                    // Elements whose Active is false are left out of the dictionary.
                    if (element.Active == false) continue;
                    // When the entry names an attribute, the extra value is the first extended
                    // attribute with that name, matched ignoring case. If none matches, or no
                    // attribute name is configured, the extra value is null.
                    var item = new DictionaryElement(name, element.Title, element.ElementKind.IntId, element.Id.IntId, id.AttrName != null ? element.ExtendedAttributes?.FirstOrDefault(x => string.Equals(x.Name, id.AttrName, StringComparison.OrdinalIgnoreCase))?.Value.ToString() : null, element?.Id?.GuidId);
                    yield return item;
                }
        }

        private IEnumerable<DictionaryElement> GetElementsFromTemplateClass(DictIds id, DictionaryName name)
        {
            // MainId is parsed as the class id, which also becomes each element's kind id; each
            // template of the class becomes one element keyed by the template Id.
            var classId = int.Parse(id.MainId);
            var templatesFromClass = templateMgr.GetTemplateByClass(classId);
            return templatesFromClass.Select(x => new DictionaryElement(name, x.Name, classId, x.Id));
        }

        /// <summary>
        /// Parses MainId into template ids and optional names, with kind id 0 for every element.
        /// Example: "12:abc,34" gives template 12 named abc and template 34 with no name, whose
        /// name is then fetched through templateMgr.GetTemplate(34). An id followed by a bare colon
        /// gets an empty name, so no lookup is made, and a non-numeric id makes int.Parse throw.
        /// </summary>
        private IEnumerable<DictionaryElement> GetElementsFromTemplates(DictIds id, DictionaryName name)
        {
            // MainId co prawda string ale etapami w niektórych miejscach zostało zdefiniowane jako M:N opisy stringi akceptuje się kom natomiast id template'u robi sie pozprzez dwukropek. Jeśli wystepuje 
            var data = id.MainId
                .Split(new char[] { ',' })
                .Select(x => x.Split(new char[] { ':' }))
                .Select(x => new { TempId = int.Parse(x[0]), ElemName = (x.Length > 1) ? x[1] : null });
            var templates = data.Select(x => new DictionaryElement(name, x.ElemName ?? templateMgr.GetTemplate(x.TempId).Name, 0, x.TempId));
            return templates;
        }

        private IEnumerable<DictionaryElement> GetElementsFromTaxOffices(DictIds id, DictionaryName name)
        {
            // MainId is parsed as the kind id shared by all tax offices; each office supplies its
            // name, its Id and its address as the extra value.
            return taxOfficeMgr.GetTaxOffices().Select(x => new DictionaryElement(name, x.Nazwa, int.Parse(id.MainId), x.Id, x.Address));
        }

    }

    public class DictIds
    {
        public readonly string MainId;
        public readonly string AttrName;
        public readonly DictType Type;
        public readonly bool Ordered;

        /// <summary>
        /// The defaults describe the common case: a KipDict entry with no attribute, sorted by
        /// Value.
        /// </summary>
        public DictIds(string mainId, string attrName = null, DictType type = DictType.KipDict, bool ordered = true)
        {
            MainId = mainId;
            AttrName = attrName;
            Type = type;
            Ordered = ordered;
        }
    }
}
