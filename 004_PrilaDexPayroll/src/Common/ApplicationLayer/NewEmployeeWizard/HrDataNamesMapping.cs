using System;
using System.Collections.Generic;

namespace PrilaDex.Payroll.Common.ApplicationLayer.NewEmployeeWizard
{
    using PrilaDex.Payroll.Interfaces.Business;
    using PrilaDex.Payroll.Interfaces.Business.Enums;

    /// <summary>
    /// Ids of business entities used in wizard to create new employee basing on personal files DC.
    /// Wizard 'uses' first standard PrN entities e.g. HrDataName.NazwiskoRodowe based on standard PrN id.
    /// Next wizard 'maps' standard PrN id to fitted new DC id e.g. HrDataName.NazwiskoRodowe is mapped to id 8317.
    /// </summary>
    internal static class HrDataNamesMapping
    {
        /// <summary>
        /// Custom data ids used in the dialog views and viewmodels.
        /// </summary>
        public static readonly Dictionary<HrDataName, HrDataId> DataIds = new Dictionary<HrDataName, HrDataId>
        {
            [HrDataName.NazwiskoRodowe] = new HrDataId(8316, 8317, HrValueType.Text),
            [HrDataName.Plec] = new HrDataId(8316, 8331, HrValueType.List),
            [HrDataName.TelefonPrywatny] = new HrDataId(8324, 8324, HrValueType.Text),
            [HrDataName.EmailPrywatny] = new HrDataId(14513, 14513, HrValueType.Text),
            [HrDataName.DataUrodzenia] = new HrDataId(8319, 8318, HrValueType.DateYmd),
            [HrDataName.Obywatelstwo] = new HrDataId(8381, 8381, HrValueType.List),
            [HrDataName.DokumentRodzaj] = new HrDataId(8312, 8330, HrValueType.List),
            [HrDataName.DokumentNr] = new HrDataId(8312, 8310, HrValueType.Text),
            [HrDataName.Imie] = new HrDataId(8316, 8313, HrValueType.Text),
            [HrDataName.DrugieImie] = new HrDataId(8316, 8314, HrValueType.Text),
            [HrDataName.Pesel] = new HrDataId(8322, 8322, HrValueType.Text),
            [HrDataName.Nazwisko] = new HrDataId(8316, 8315, HrValueType.Text),
            [HrDataName.KartaPobytu] = new HrDataId(16084, 16084, HrValueType.Text),
            [HrDataName.ZezwolenieNaPraceNr] = new HrDataId(16087, 16086, HrValueType.Text),
            [HrDataName.ZezwolenieNaPraceData] = new HrDataId(16087, 16085, HrValueType.DateYmd),
            [HrDataName.Rezydent] = new HrDataId(15574, 15665, HrValueType.List),
            [HrDataName.KodPocztowyTymczasowy] = new HrDataId(8328, 8304, HrValueType.Text),
            [HrDataName.PocztaTymczasowy] = new HrDataId(8328, 8305, HrValueType.List),
            [HrDataName.MiejscowoscTymczasowy] = new HrDataId(8328, 8303, HrValueType.List),
            [HrDataName.GminaTymczasowy] = new HrDataId(8328, 8306, HrValueType.List),
            [HrDataName.PowiatTymczasowy] = new HrDataId(8328, 8332, HrValueType.List),
            [HrDataName.UlicaTymczasowy] = new HrDataId(8328, 8300, HrValueType.Text),
            [HrDataName.NrDomuTymczasowy] = new HrDataId(8328, 8301, HrValueType.Text),
            [HrDataName.NrMieszkaniaTymczasowy] = new HrDataId(8328, 8302, HrValueType.Text),
            [HrDataName.WojewodztwoTymczasowy] = new HrDataId(8328, 8307, HrValueType.List),
            [HrDataName.KrajTymczasowy] = new HrDataId(8328, 8308, HrValueType.List),
            [HrDataName.KodPocztowyZameldowania] = new HrDataId(8309, 8304, HrValueType.Text),
            [HrDataName.PocztaZameldowania] = new HrDataId(8309, 8305, HrValueType.List),
            [HrDataName.MiejscowoscZameldowania] = new HrDataId(8309, 8303, HrValueType.List),
            [HrDataName.GminaZameldowania] = new HrDataId(8309, 8306, HrValueType.List),
            [HrDataName.PowiatZameldowania] = new HrDataId(8309, 8332, HrValueType.List),
            [HrDataName.UlicaZameldowania] = new HrDataId(8309, 8300, HrValueType.Text),
            [HrDataName.NrDomuZameldowania] = new HrDataId(8309, 8301, HrValueType.Text),
            [HrDataName.NrMieszkaniaZameldowania] = new HrDataId(8309, 8302, HrValueType.Text),
            [HrDataName.WojewodztwoZameldowania] = new HrDataId(8309, 8307, HrValueType.List),
            [HrDataName.KrajZameldowania] = new HrDataId(8309, 8308, HrValueType.List),
            [HrDataName.KodPocztowyKorespondencyjny] = new HrDataId(8495, 8304, HrValueType.Text),
            [HrDataName.PocztaKorespondencyjny] = new HrDataId(8495, 8305, HrValueType.List),
            [HrDataName.MiejscowoscKorespondencyjny] = new HrDataId(8495, 8303, HrValueType.List),
            [HrDataName.GminaKorespondencyjny] = new HrDataId(8495, 8306, HrValueType.List),
            [HrDataName.PowiatKorespondencyjny] = new HrDataId(8495, 8332, HrValueType.List),
            [HrDataName.UlicaKorespondencyjny] = new HrDataId(8495, 8300, HrValueType.Text),
            [HrDataName.NrDomuKorespondencyjny] = new HrDataId(8495, 8301, HrValueType.Text),
            [HrDataName.NrMieszkaniaKorespondencyjny] = new HrDataId(8495, 8302, HrValueType.Text),
            [HrDataName.WojewodztwoKorespondencyjny] = new HrDataId(8495, 8307, HrValueType.List),
            [HrDataName.KrajKorespondencyjny] = new HrDataId(8495, 8308, HrValueType.List),
            [HrDataName.UmowaRodzaj] = new HrDataId(8489, 8488, HrValueType.List),
            [HrDataName.Stanowisko] = new HrDataId(8489, 8397, HrValueType.List),
            [HrDataName.MiejsceWykonywanejPracy] = new HrDataId(8489, 8472, HrValueType.List),
            [HrDataName.PrzyczynyZawarciaUmowy] = new HrDataId(8489, 15633, HrValueType.Text),
            [HrDataName.OsobaZastepowana] = new HrDataId(8489, 14000, HrValueType.Text),
            [HrDataName.GlowneMiejscePracy] = new HrDataId(13942, 13942, HrValueType.List),
            [HrDataName.DataRozpoczeciaStosunkuPracy] = new HrDataId(8489, 8512, HrValueType.DateYmd),
            [HrDataName.DataZakonczeniaStosunkuPracy] = new HrDataId(8489, 8513, HrValueType.DateYmd),
            [HrDataName.DataZawarciaUmowy] = new HrDataId(8489, 8469, HrValueType.DateYmd),
            [HrDataName.FirmaReprezentowanaPrzez] = new HrDataId(8489, 8470, HrValueType.List),
            [HrDataName.DopuszczalnaLiczbaGodzin] = new HrDataId(8489, 16089, HrValueType.List),
            [HrDataName.WymiarCzasuPracy] = new HrDataId(8489, 8490, HrValueType.Int32),
            [HrDataName.DobowaNormaCzasuPracy] = new HrDataId(14516, 14516, HrValueType.Int32),
            [HrDataName.TygodniowaNormaCzasuPracy] = new HrDataId(14527, 14527, HrValueType.Int32),
            [HrDataName.KwotaWynagrodzeniaZasadniczego] = new HrDataId(8489, 13465, HrValueType.Int32),
            [HrDataName.KwotaWynagrodzeniaZaGodzine] = new HrDataId(8489, 8528, HrValueType.Int32),
            [HrDataName.PrawaAutorskie] = new HrDataId(13112, 13112, HrValueType.Int32),
            [HrDataName.SposobWyplatyWynagrodzenia] = new HrDataId(14528, 14528, HrValueType.List),
            [HrDataName.AdresDoDeklaracji] = new HrDataId(15667, 15667, HrValueType.List),

            // Legal Data info tab
            [HrDataName.Nip] = new HrDataId(8323, 8323, HrValueType.Text),
            [HrDataName.CzyPracownikProwadziDzialalnosc] = new HrDataId(15481, 15481, HrValueType.List),
            [HrDataName.ZerowyPodatekDlaMlodszychNiz26] = new HrDataId(15907, 15907, HrValueType.List),
            [HrDataName.UrzadSkarbowy] = new HrDataId(8337, 8337, HrValueType.List),

            [HrDataName.IdentyfikatorZagrNr] = new HrDataId(15574, 14809, HrValueType.Text),
            [HrDataName.RodzajIdentyfikatoraZagr] = new HrDataId(15574, 15575, HrValueType.List),
            [HrDataName.Kraj] = new HrDataId(15574, 8308, HrValueType.List),
            [HrDataName.KwotaPodstawyOpodatkowaniaNiezarejestrowanaWprogramie] = new HrDataId(14681, 14681, HrValueType.Int32),
            [HrDataName.PodstawaWymSkladekZUSNiezarejestrowanaWprogramie] = new HrDataId(13801, 13801, HrValueType.Int32),
            [HrDataName.KontoBankoweNr] = new HrDataId(8334, 8336, HrValueType.Text),
            [HrDataName.StawkaPodatku] = new HrDataId(13145, 13455, HrValueType.Int32),
            [HrDataName.TytulUbezpieczenia] = new HrDataId(13323, 13333, HrValueType.List),
            [HrDataName.KasaChorychNFZ] = new HrDataId(13351, 13375, HrValueType.List),
            [HrDataName.WykonywanyZawod] = new HrDataId(13399, 13399, HrValueType.List),
            [HrDataName.UstalonePrawoDoEmeryturyRenty] = new HrDataId(13521, 13521, HrValueType.List),
            [HrDataName.StopienNiepelnosprawnosciKod] = new HrDataId(8525, 8398, HrValueType.List),
            [HrDataName.StopienNiepelnosprawnosciOd] = new HrDataId(8525, 13331, HrValueType.DateYmd),
            [HrDataName.StopienNiepelnosprawnosciDo] = new HrDataId(8525, 13330, HrValueType.DateYmd),
            [HrDataName.SzczegolneWarunkiKod] = new HrDataId(8522, 13395, HrValueType.List),
            [HrDataName.SzczegolneWarunkiOd] = new HrDataId(8522, 8325, HrValueType.DateYmd),
            [HrDataName.SzczegolneWarunkiDo] = new HrDataId(8522, 8326, HrValueType.DateYmd),
            [HrDataName.DataNastepnegoBadania] = new HrDataId(15656, 15658, HrValueType.DateYmd),
            [HrDataName.UprawnionyDoPobieraniaZasilku] = new HrDataId(14302, 14302, HrValueType.List),

            [HrDataName.KorektaChoroby] = new HrDataId(14321, 14380, HrValueType.Int32),
            [HrDataName.KorektaOpiekiNadChorymCzlonkiem] = new HrDataId(14321, 14381, HrValueType.Int32),
            [HrDataName.KorektaOpiekiNadDzieckiem] = new HrDataId(14321, 14382, HrValueType.Int32),
            [HrDataName.StazDoPrawaDoUrlopu] = new HrDataId(14211, 14222, HrValueType.MonthsWithDays),
        };
    }
}
