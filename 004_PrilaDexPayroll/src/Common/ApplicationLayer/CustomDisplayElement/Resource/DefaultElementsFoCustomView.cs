/*
 * Builds a fixed catalogue of default display entries for PERSONAL_DATA. It is created once, when
 * the class is first used. Each of its 38 CustomElementDisplay entries carries a header name, a
 * CanDisplay flag, one of four group Guids and an ordered list of ElementDescription items. Each
 * item names either an element/attribute pair or a literal text. Nothing here computes: the class
 * only exposes the four Guids and the list that refers to them. The Guid fields have to be
 * initialized before the list, because the list initializer reads them, and C# runs static field
 * initializers in textual order.
 */
using System;
using System.Collections.Generic;
using PrilaDex.Payroll.Common.Interfaces.CustomDisplayElement;
using PrilaDex.Payroll.Common.BusinessLayer.CustomDisplayElement;
using PrilaDex.Payroll.Common.Interfaces.CustomDisplayElement.Enum;

namespace PrilaDex.Payroll.Common.ApplicationLayer.CustomDisplayElement.Resource
{
    /// <summary>
    /// A static holder with no methods, whose state is fixed at first use and kept for the rest of
    /// the run. The fields are public and the list is a plain List, so readonly only stops the
    /// field from being reassigned. Code holding the list can still add, remove or change entries,
    /// and every later reader sees that change, since all readers share these same instances.
    /// </summary>
    public static class DefaultElementsFoCustomView
    {
        /// <summary>
        /// Group key for the first 11 entries, "Stanowisko" through "Kod pocztowy, poczta". Keeping
        /// it above the list matters: static initializers run top to bottom, so if the Guid fields
        /// moved below the list, the list would capture Guid.Empty instead of these values.
        /// </summary>
        public static readonly Guid DanePodstawoweGuid = new Guid("8D69E14F-4A3A-4186-B38B-66DA29DA434B");
		/// <summary>
		/// Group key shared by the nine entries after the address block, from "Urlop należny w roku
		/// kalendarzowym" to the art. 188 entry; one of the nine starts with CanDisplay false.
		/// </summary>
		public static readonly Guid BilanseGuid = new Guid("C9C384EF-DE64-4601-B2E0-39EE3856C267");
		/// <summary>
		/// Group key for the largest block, 16 entries from "PPK" to "Ekwiwalent za używanie
		/// narzędzi", all of which set CanDisplay to true.
		/// </summary>
		public static readonly Guid BenefityGuid = new Guid("A53C1791-8071-4103-B45D-948DE8F61FBD");
		/// <summary>
		/// Group key for the last two entries. Group Guids repeat across entries, so a GuidId alone
		/// never picks out one entry; HeaderName differs for every entry in this list and is what
		/// tells them apart.
		/// </summary>
		public static readonly Guid WazneDatyGuid = new Guid("0DB0CA99-4768-4AA3-8682-F86E5D2849CB");

        /// <summary>
        /// Entries of one group sit next to each other, in the order DanePodstawoweGuid,
        /// BilanseGuid, BenefityGuid, WazneDatyGuid, so walking the list yields the groups in that
        /// sequence without sorting. Every entry uses CustomElementTypeEnum.CustomHeader. Four
        /// entries set CanDisplay to false but stay in the list: "Dobowwa norma czasu pracy", "ID
        /// FK", "ID systemu" and "Urlop należny w roku prac. tymczasowy". They are therefore
        /// present but flagged off, not absent.
        /// </summary>
        public static readonly List<ICustomElementDisplay> DefaultElementsForPERSONAL_DATA = new List<ICustomElementDisplay>
        {
            new CustomElementDisplay
            {
                // CanDisplay is set per entry, not derived from anything, so flipping it here
                // changes the default for this header only and leaves its Elements list untouched.
                CanDisplay = true,
                ElementType = CustomElementTypeEnum.CustomHeader,
                GuidId = DanePodstawoweGuid,
                HeaderName = "Stanowisko",
                Elements = new List<IElementDescription>
                {
                    new ElementDescription
                    {
                        // A description with IsElement true is addressed by its
                        // IdElement/IdAtrybutu pair, not by IdElement alone. Element 8489 is
                        // reused by "Rodzaj umowy" (8488) and "Wymiar etatu" (8490), and only the
                        // attribute id separates those three headers.
                        IdElement = 8489,
                        IdAtrybutu = 8397,
                        IsElement = true
                    }
                }
            },
            new CustomElementDisplay
            {
                CanDisplay = true,
                ElementType = CustomElementTypeEnum.CustomHeader,
                GuidId = DanePodstawoweGuid,
                HeaderName = "Dział",
                Elements = new List<IElementDescription>
                {
                    new ElementDescription
                    {
                        // IdAtrybutu is 0 here while IdElement is set; 17 element descriptions in
                        // this list take this form. Unlike 8489 or 8309, none of those IdElement
                        // values reappears with another attribute, so each maps one-to-one to its
                        // header.
                        IdElement = 8540,
                        IdAtrybutu = 0,
                        IsElement = true
                    }
                }
            },
            new CustomElementDisplay
            {
                CanDisplay = true,
                ElementType = CustomElementTypeEnum.CustomHeader,
                GuidId = DanePodstawoweGuid,
                HeaderName = "Rodzaj umowy",
                Elements = new List<IElementDescription>
                {
                    new ElementDescription
                    {
                        // Same element as "Stanowisko" but a different attribute. Among
                        // descriptions with IsElement true, no IdElement/IdAtrybutu pair repeats
                        // anywhere in this list, and a new 8489 header would keep that so only
                        // with an attribute other than 8397, 8488 and 8490.
                        IdElement = 8489,
                        IdAtrybutu = 8488,
                        IsElement = true
                    }
                }
            },
          new CustomElementDisplay
            {
                CanDisplay = true,
                ElementType = CustomElementTypeEnum.CustomHeader,
                GuidId = DanePodstawoweGuid,
                HeaderName = "Wymiar etatu",
                Elements = new List<IElementDescription>
                {
                    new ElementDescription
                    {
                        // Last of the three 8489 entries. They sit at positions 1, 3 and 4 of the
                        // first group, with "Dział" between them, so code that walks the list in
                        // order will not meet them side by side.
                        IdElement = 8489,
                        IdAtrybutu = 8490,
                        IsElement = true
                    }
                }
            },
            new CustomElementDisplay
            {
                CanDisplay = false,
                ElementType = CustomElementTypeEnum.CustomHeader,
                GuidId = DanePodstawoweGuid,
                HeaderName = "Dobowwa norma czasu pracy",
                Elements = new List<IElementDescription>
                {
                    new ElementDescription
                    {
                        // First of three consecutive entries in the first group with CanDisplay
                        // false; each carries a single description with attribute 0.
                        IdElement = 14516,
                        IdAtrybutu = 0,
                        IsElement = true
                    }
                }
            },
            new CustomElementDisplay
            {
                CanDisplay = false,
                ElementType = CustomElementTypeEnum.CustomHeader,
                GuidId = DanePodstawoweGuid,
                HeaderName = "ID FK",
                Elements = new List<IElementDescription>
                {
                    new ElementDescription
                    {
                        // Flagged off like its neighbours, but still held in the list, so showing
                        // it by default needs only a change to CanDisplay, not a new entry.
                        IdElement = 14537,
                        IdAtrybutu = 0,
                        IsElement = true
                    }
                }
            },
            new CustomElementDisplay
            {
                CanDisplay = false,
                ElementType = CustomElementTypeEnum.CustomHeader,
                GuidId = DanePodstawoweGuid,
                HeaderName = "ID systemu",
                Elements = new List<IElementDescription>
                {
                    new ElementDescription
                    {
                        // Last flagged-off entry of the first group. The next entry returns to
                        // CanDisplay true and begins four headers built on element 8309.
                        IdElement = 16119,
                        IdAtrybutu = 0,
                        IsElement = true
                    }
                }
            },
            new CustomElementDisplay
            {
                CanDisplay = true,
                ElementType = CustomElementTypeEnum.CustomHeader,
                GuidId = DanePodstawoweGuid,
                HeaderName = "Miejscowość",
                Elements = new List<IElementDescription>
                {
                    new ElementDescription
                    {
                        // Element 8309 backs six descriptions across four headers, and attributes
                        // 8300 to 8305 are each used once: 8303 here, 8300 and 8301 under "Ulica,
                        // nr domu", 8302 under "Nr mieszkania", and 8304 and 8305 under "Kod
                        // pocztowy, poczta".
                        IdElement = 8309,
                        IdAtrybutu = 8303,
                        IsElement = true
                    }
                }
            },
            new CustomElementDisplay
            {
                CanDisplay = true,
                ElementType = CustomElementTypeEnum.CustomHeader,
                GuidId = DanePodstawoweGuid,
                HeaderName = "Ulica, nr domu",
                Elements = new List<IElementDescription>
                {
                    new ElementDescription
                    {
                        // A header can hold several descriptions; this one holds 8300 then 8301.
                        // List order is the only ordering they carry, so swapping them changes the
                        // sequence any reader of Elements sees.
                        IdElement = 8309,
                        IdAtrybutu = 8300,
                        IsElement = true
                    },
                    new ElementDescription
                    {
                        IdElement = 8309,
                        IdAtrybutu = 8301,
                        IsElement = true
                    }
                }
            },
            new CustomElementDisplay
            {
                CanDisplay = true,
                ElementType = CustomElementTypeEnum.CustomHeader,
                GuidId = DanePodstawoweGuid,
                HeaderName = "Nr mieszkania",
                Elements = new List<IElementDescription>
                {
                    new ElementDescription
                    {
                        // A single-description header between two two-description ones; it takes
                        // 8302, the value between 8301 and 8304 in the 8309 attribute run.
                        IdElement = 8309,
                        IdAtrybutu = 8302,
                        IsElement = true
                    }
                }
            },
            new CustomElementDisplay
            {
                CanDisplay = true,
                ElementType = CustomElementTypeEnum.CustomHeader,
                GuidId = DanePodstawoweGuid,
                HeaderName = "Kod pocztowy, poczta",
                Elements = new List<IElementDescription>
                {
                    new ElementDescription
                    {
                        // Second two-description header on 8309, with attributes 8304 then 8305;
                        // this closes the 8300–8305 run and the DanePodstawoweGuid group.
                        IdElement = 8309,
                        IdAtrybutu = 8304,
                        IsElement = true
                    },
                    new ElementDescription
                    {
                        IdElement = 8309,
                        IdAtrybutu = 8305,
                        IsElement = true
                    }
                }
            },
             new CustomElementDisplay
            {
                CanDisplay = true,
                ElementType = CustomElementTypeEnum.CustomHeader,
                GuidId = BilanseGuid,
                HeaderName = "Urlop należny w roku kalendarzowym",
                Elements = new List<IElementDescription>
                {
                    new ElementDescription
                    {
                        // First BilanseGuid entry. All nine entries in this group use element
                        // 14211 and differ only by attribute, 14217 here, so the attribute id is
                        // the whole distinction inside the group.
                        IdElement = 14211,
                        IdAtrybutu = 14217,
                        IsElement = true
                    }
                }
            },
            new CustomElementDisplay
            {
                CanDisplay = false,
                ElementType = CustomElementTypeEnum.CustomHeader,
                GuidId = BilanseGuid,
                HeaderName = "Urlop należny w roku prac. tymczasowy",
                Elements = new List<IElementDescription>
                {
                    new ElementDescription
                    {
                        // The only entry outside the first group with CanDisplay false. Its
                        // description still names 14211 with attribute 15100, so it keeps its full
                        // address while flagged off.
                        IdElement = 14211,
                        IdAtrybutu = 15100,
                        IsElement = true
                    }
                }
            },
            new CustomElementDisplay
            {
                CanDisplay = true,
                ElementType = CustomElementTypeEnum.CustomHeader,
                GuidId = BilanseGuid,
                HeaderName = "Urlop zaległy",
                Elements = new List<IElementDescription>
                {
                    new ElementDescription
                    {
                        // 15429 is one of three attributes in this group above 15000, with 15100
                        // and 15619; the other seven lie between 14205 and 14237. List position in
                        // this group therefore says nothing about the attribute value.
                        IdElement = 14211,
                        IdAtrybutu = 15429,
                        IsElement = true
                    }
                }
            },
            new CustomElementDisplay
            {
                CanDisplay = true,
                ElementType = CustomElementTypeEnum.CustomHeader,
                GuidId = BilanseGuid,
                HeaderName = "Urlop dodatkowy",
                Elements = new List<IElementDescription>
                {
                    new ElementDescription
                    {
                        IdElement = 14211,
                        IdAtrybutu = 14231,
                        IsElement = true
                    }
                }
            },
            new CustomElementDisplay
            {
                CanDisplay = true,
                ElementType = CustomElementTypeEnum.CustomHeader,
                GuidId =BilanseGuid,
                HeaderName = "Urlop wykorzystany",
                Elements = new List<IElementDescription>
                {
                    new ElementDescription
                    {
                        IdElement = 14211,
                        IdAtrybutu = 14214,
                        IsElement = true
                    }
                }
            },
            new CustomElementDisplay
            {
                CanDisplay = true,
                ElementType = CustomElementTypeEnum.CustomHeader,
                GuidId = BilanseGuid,
                HeaderName = "Ekwiwalent",
                Elements = new List<IElementDescription>
                {
                    new ElementDescription
                    {
                        IdElement = 14211,
                        IdAtrybutu = 14230,
                        IsElement = true
                    }
                }
            },
            new CustomElementDisplay
            {
                CanDisplay = true,
                ElementType = CustomElementTypeEnum.CustomHeader,
                GuidId = BilanseGuid,
                HeaderName = "Pozostało do wykorzystania",
                Elements = new List<IElementDescription>
                {
                    new ElementDescription
                    {
                        // This entry uses 14206 and the next one, "W tym na żądanie", uses 14205.
                        // They are separate headers with one description each, and neither value
                        // is built from the other in this list.
                        IdElement = 14211,
                        IdAtrybutu = 14206,
                        IsElement = true
                    }
                }
            },
            new CustomElementDisplay
            {
                CanDisplay = true,
                ElementType = CustomElementTypeEnum.CustomHeader,
                GuidId = BilanseGuid,
                HeaderName = "W tym na żądanie",
                Elements = new List<IElementDescription>
                {
                    new ElementDescription
                    {
                        IdElement = 14211,
                        IdAtrybutu = 14205,
                        IsElement = true
                    }
                }
            },
            new CustomElementDisplay
            {
                CanDisplay = true,
                ElementType = CustomElementTypeEnum.CustomHeader,
                GuidId = BilanseGuid,
                HeaderName = "Pozostało opieki nad dzieckiem (art. 188)",
                Elements = new List<IElementDescription>
                {
                    new ElementDescription
                    {
                        // The only entry mixing element values with literal text. Its four
                        // descriptions are, in order: 14211/14237, the text "d", 14211/15619, then
                        // the text "g". The text items set IsElement false, zero both ids and
                        // carry CustomText, while the element items leave CustomText unset. Both
                        // text items share the pair 0/0, so only IsElement, CustomText and list
                        // position tell them apart: "d" follows 14237 and "g" follows 15619.
                        IdElement = 14211,
                        IdAtrybutu = 14237,
                        IsElement = true
                    },
                    new ElementDescription
                    {
                        IdElement = 0,
                        IdAtrybutu = 0,
                        IsElement = false,
                        CustomText = "d"
                    },
                    new ElementDescription
                    {
                        IdElement = 14211,
                        IdAtrybutu = 15619,
                        IsElement = true
                    },
                    new ElementDescription
                    {
                        IdElement = 0,
                        IdAtrybutu = 0,
                        IsElement = false,
                        CustomText = "g"
                    }
                }
            },
            new CustomElementDisplay
            {
                CanDisplay = true,
                ElementType = CustomElementTypeEnum.CustomHeader,
                GuidId = BenefityGuid,
                HeaderName = "PPK",
                Elements = new List<IElementDescription>
                {
                    new ElementDescription
                    {
                        // First of the 16 BenefityGuid entries. Attribute 15833 appears only here.
                        IdElement = 15838,
                        IdAtrybutu = 15833,
                        IsElement = true
                    }
                }
            },
            new CustomElementDisplay
            {
                CanDisplay = true,
                ElementType = CustomElementTypeEnum.CustomHeader,
                GuidId = BenefityGuid,
                HeaderName = "PPK dane w instytucji finansowej",
                Elements = new List<IElementDescription>
                {
                    new ElementDescription
                    {
                        // Two descriptions under element 15929, attributes 15927 then 15928; as
                        // with the 8309 address headers, one header gathers two attributes of one
                        // element.
                        IdElement = 15929,
                        IdAtrybutu = 15927,
                        IsElement = true
                    },
                    new ElementDescription
                    {
                        IdElement = 15929,
                        IdAtrybutu = 15928,
                        IsElement = true
                    }
                }
            },
            new CustomElementDisplay
            {
                CanDisplay = true,
                ElementType = CustomElementTypeEnum.CustomHeader,
                GuidId = BenefityGuid,
                HeaderName = "PPE składka podstawowa",
                Elements = new List<IElementDescription>
                {
                    new ElementDescription
                    {
                        // This header combines two different elements, 15824 and 15828, both with
                        // attribute 0, where most multi-description headers repeat one element;
                        // "Ubezpieczenie" further down does the same with 13042 and 13044.
                        IdElement = 15824,
                        IdAtrybutu = 0,
                        IsElement = true
                    },
                    new ElementDescription
                    {
                        IdElement = 15828,
                        IdAtrybutu = 0,
                        IsElement = true
                    }
                }
            },
            new CustomElementDisplay
            {
                CanDisplay = true,
                ElementType = CustomElementTypeEnum.CustomHeader,
                GuidId = BenefityGuid,
                HeaderName = "PPE składka dodatkowa",
                Elements = new List<IElementDescription>
                {
                    new ElementDescription
                    {
                        // Element 15826 lies numerically between the two used by "PPE składka
                        // podstawowa" (15824 and 15828) but has a header of its own.
                        IdElement = 15826,
                        IdAtrybutu = 0,
                        IsElement = true
                    }
                }
            },
            new CustomElementDisplay
            {
                CanDisplay = true,
                ElementType = CustomElementTypeEnum.CustomHeader,
                GuidId = BenefityGuid,
                HeaderName = "Pakiet medyczny",
                Elements = new List<IElementDescription>
                {
                    new ElementDescription
                    {
                        // Attribute 15686 is shared with "Pakiet sportowy" while the elements
                        // differ (15719 here, 15689 there), so an attribute id alone does not pick
                        // out a description either.
                        IdElement = 15719,
                        IdAtrybutu = 15686,
                        IsElement = true
                    }
                }
            },
            new CustomElementDisplay
            {
                CanDisplay = true,
                ElementType = CustomElementTypeEnum.CustomHeader,
                GuidId = BenefityGuid,
                HeaderName = "Pakiet sportowy",
                Elements = new List<IElementDescription>
                {
                    new ElementDescription
                    {
                        IdElement = 15689,
                        IdAtrybutu = 15686,
                        IsElement = true
                    }
                }
            },
            new CustomElementDisplay
            {
                CanDisplay = true,
                ElementType = CustomElementTypeEnum.CustomHeader,
                GuidId = BenefityGuid,
                HeaderName = "Samochód do celów prywatnych",
                Elements = new List<IElementDescription>
                {
                    new ElementDescription
                    {
                        // Two attributes of element 15591, listed as 15587 then 15588.
                        IdElement = 15591,
                        IdAtrybutu = 15587,
                        IsElement = true
                    },
                    new ElementDescription
                    {
                        IdElement = 15591,
                        IdAtrybutu = 15588,
                        IsElement = true
                    }
                }
            },
            new CustomElementDisplay
            {
                CanDisplay = true,
                ElementType = CustomElementTypeEnum.CustomHeader,
                GuidId = BenefityGuid,
                HeaderName = "Ryczałt za używanie samochodu do celów służbowych",
                Elements = new List<IElementDescription>
                {
                    new ElementDescription
                    {
                        // From here to the end of the BenefityGuid group, every description uses
                        // attribute 0 and no element repeats: 14096, 13032, 13195, 15677, 13042,
                        // 13044, 13011, 13189, 13190, 13191.
                        IdElement = 14096,
                        IdAtrybutu = 0,
                        IsElement = true
                    }
                }
            },
            new CustomElementDisplay
            {
                CanDisplay = true,
                ElementType = CustomElementTypeEnum.CustomHeader,
                GuidId = BenefityGuid,
                HeaderName = "Ryczałt",
                Elements = new List<IElementDescription>
                {
                    new ElementDescription
                    {
                        IdElement = 13032,
                        IdAtrybutu = 0,
                        IsElement = true
                    }
                }
            },
             new CustomElementDisplay
            {
                CanDisplay = true,
                ElementType = CustomElementTypeEnum.CustomHeader,
                GuidId = BenefityGuid,
                HeaderName = "Świadczenia w naturze",
                Elements = new List<IElementDescription>
                {
                    new ElementDescription
                    {
                        IdElement = 13195,
                        IdAtrybutu = 0,
                        IsElement = true
                    }
                }
            },
             new CustomElementDisplay
            {
                CanDisplay = true,
                ElementType = CustomElementTypeEnum.CustomHeader,
                GuidId = BenefityGuid,
                HeaderName = "Polisa ubezpieczeniowa",
                Elements = new List<IElementDescription>
                {
                    new ElementDescription
                    {
                        IdElement = 15677,
                        IdAtrybutu = 0,
                        IsElement = true
                    }
                }
            },
            new CustomElementDisplay
            {
                CanDisplay = true,
                ElementType = CustomElementTypeEnum.CustomHeader,
                GuidId = BenefityGuid,
                HeaderName = "Ubezpieczenie",
                Elements = new List<IElementDescription>
                {
                    new ElementDescription
                    {
                        IdElement = 13042,
                        IdAtrybutu = 0,
                        IsElement = true
                    },
                    new ElementDescription
                    {
                        IdElement = 13044,
                        IdAtrybutu = 0,
                        IsElement = true
                    }
                }
            },
             new CustomElementDisplay
            {
                CanDisplay = true,
                ElementType = CustomElementTypeEnum.CustomHeader,
                GuidId = BenefityGuid,
                HeaderName = "Dodatek BHP",
                Elements = new List<IElementDescription>
                {
                    new ElementDescription
                    {
                        IdElement = 13011,
                        IdAtrybutu = 0,
                        IsElement = true
                    }
                }
            },
             new CustomElementDisplay
            {
                CanDisplay = true,
                ElementType = CustomElementTypeEnum.CustomHeader,
                GuidId = BenefityGuid,
                HeaderName = "Ekwiwalent za odzież",
                Elements = new List<IElementDescription>
                {
                    new ElementDescription
                    {
                        // Elements 13189, 13190 and 13191 back three consecutive headers, one
                        // each, in ascending order matching their list position.
                        IdElement = 13189,
                        IdAtrybutu = 0,
                        IsElement = true
                    }
                }
            },
            new CustomElementDisplay
            {
                CanDisplay = true,
                ElementType = CustomElementTypeEnum.CustomHeader,
                GuidId = BenefityGuid,
                HeaderName = "Ekwiwalent za pranie odzieży",
                Elements = new List<IElementDescription>
                {
                    new ElementDescription
                    {
                        IdElement = 13190,
                        IdAtrybutu = 0,
                        IsElement = true
                    }
                }
            },
            new CustomElementDisplay
            {
                CanDisplay = true,
                ElementType = CustomElementTypeEnum.CustomHeader,
                GuidId = BenefityGuid,
                HeaderName = "Ekwiwalent za używanie narzędzi",
                Elements = new List<IElementDescription>
                {
                    new ElementDescription
                    {
                        IdElement = 13191,
                        IdAtrybutu = 0,
                        IsElement = true
                    }
                }
            },
                    new CustomElementDisplay
            {
                CanDisplay = true,
                ElementType = CustomElementTypeEnum.CustomHeader,
                GuidId = WazneDatyGuid,
                HeaderName = "Badania lekarskie",
                Elements = new List<IElementDescription>
                {
                    new ElementDescription
                    {
                        // Start of the WazneDatyGuid group, which closes the list. Both of its
                        // entries are single-description headers with a non-zero attribute, 15658
                        // here.
                        IdElement = 15656,
                        IdAtrybutu = 15658,
                        IsElement = true
                    }
                }
            },
                    new CustomElementDisplay
            {
                CanDisplay = true,
                ElementType = CustomElementTypeEnum.CustomHeader,
                GuidId = WazneDatyGuid,
                HeaderName = "Szkolenie BHP",
                Elements = new List<IElementDescription>
                {
                    new ElementDescription
                    {
                        // Last entry in the list. A header appended after it joins whichever group
                        // it names through GuidId; reusing one of the four Guid fields above is
                        // all it takes to place it in that group.
                        IdElement = 14651,
                        IdAtrybutu = 14648,
                        IsElement = true
                    }
                }
            }
        };   
    }
}
