/*
 * Assembles the main figures of the Z06 annual report for one date into a fresh Z06MainData.
 * GetData keeps one zeroed local per figure and wraps each getter call in a cold Task that writes
 * only that local. It then starts every task and blocks on all of them, with the optional token
 * bounding the wait. Once the wait returns, each local is copied into the matching result
 * property. The hires and departures totals, and their Kobiety counterparts, are then summed from
 * those copied properties before the result is returned.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PrilaDex.Administration.Interfaces;
using PrilaDex.App.Interfaces;
using PrilaDex.Common.Interfaces;
using PrilaDex.Payroll.GUS;
using PrilaDex.Payroll.GUS.ApplicationLayer;
using PrilaDex.Payroll.GUS.ApplicationLayer.Items;
using PrilaDex.Payroll.GUS.BusinessLayer;
using PrilaDex.Payroll.GUS.Interfaces;
using PrilaDex.Payroll.GUS.Interfaces.Enums;
using PrilaDex.Reports.Interfaces.ApplicationLayer;
using PrilaDex.Reports.Interfaces.EventArgs;
using PrilaDex.Users.Interfaces;
using Lorvomex;

namespace PrilaDex.Payroll.GUS.ApplicationLayer {
    public partial class Z06Report : IZ06Report {
        /// <summary>
        /// Gathers every figure of the annual return for the given date. Each figure comes from its
        /// own getter, run in parallel. Afterwards the hire and departure totals are built from the
        /// per-reason figures. The token, when given, is passed to every getter and also bounds the
        /// wait; when null, the wait only ends once every getter has returned.
        /// </summary>
        public IZ06MainData GetData(DateTime date, AverageCalcMethod method, CancellationToken? token) {
            // Every figure starts at zero. That value is what result receives if a task never
            // assigns its local, so zero in the output can also mean a task did not complete its
            // assignment.
            double przecietnaLiczbaZatrudnionychOgolem = 0;
            // Gross pay total. Its getter gets only the date and token, so the averaging method
            // the caller picks has no effect on it; the same holds for every local whose getter
            // call below omits method.
            double wynagrodzenieBruttoOgolem = 0;
            // Count fetched with the averaging method. This figure and the pay figure on the next
            // line come from two separate getters, so nothing here ties the pay to the count it
            // goes with.
            double osobyUczaceSie = 0;
            // Although this is an amount, its getter still takes the averaging method, like
            // several of the pay figures further down.
            double osobyUczaceSieWynagrodzenie = 0;
            // The lowercase spelling after Ubezpieczenia is shared with the result property, while
            // the getter's name has a capital E, so a text search for one spelling misses the
            // other. Its getter takes no averaging method.
            double skladkiNaUbezpieczeniaemerytalneRentoweChorobowe = 0;
            // This is the only integer figure. It is a count taken at the end of the year and is
            // stored as a whole number, unlike the averaged counts, which are doubles.
            int liczbaPracownikowPonizejMinimalnegoWynagrodzeniaNaKoniecRoku = 0;
            // Personal pay. This figure and the next two are fetched with the averaging method,
            // unlike the annual extra pay and contract pay figures that follow them.
            double wynagrodzenieOsobowe = 0;
            // Overtime part of personal pay, fetched independently of the figure above. Nothing in
            // this method checks that it stays below that figure.
            double wynagrodzenieOsoboweZaNadgodziny = 0;
            // Personal pay of the PracownikObcy group. The head counts for the matching group
            // appear further down under the local names cudzoziemcy and cudzoziemcyKobiety.
            double wynagrodzenieOsobowePracownikObcy = 0;
            // Annual extra pay. This getter and the next one take no averaging method, so both
            // depend only on the date and token.
            double wynagrodzenieRoczneDodatkoweWBudzetowce = 0;
            // Counterpart of the figure above for the PracownikObcy group. Its getter's name ends
            // in Obcy rather than PracownikObcy, which matters when looking it up by name.
            double wynagrodzenieRoczneDodatkoweWBudzetowcePracownikObcy = 0;
            // Contract pay figure, fetched with the date and token only.
            double wynagrodzenieZUmowyZleceniaLubUmowyODzielo = 0;
            // Declared before honoraria, but its task is listed after that one. Order inside the
            // array has no effect on the result, because every task writes its own local and all
            // of them are awaited.
            double honorariaWynikajaceZUmowyOPrace = 0;
            // Honoraria total. Its getter takes the averaging method, as does the getter for the
            // figure above.
            double honoraria = 0;
            // This is the only nullable figure. Its getter may return null, and that null is
            // copied into result unchanged rather than being turned into zero.
            double? czasFaktyczniePrzepracowanyOgolem = 0;
            // Overtime hours. Unlike the nullable worked-time total above it, this is a plain
            // double, so result always gets a number here.
            double czasFaktyczniePrzepracowanyGodzinyNadliczbowe = 0;
            // Its task comes after the non-worked total's task in the array, the reverse of the
            // declaration order. That changes nothing, since the tasks are independent.
            double czasNieprzepracowanyOplacanyTylkoPrzezZakladPracy = 0;
            // Non-worked time total. Nothing in this method compares it with the part above or
            // derives either one from the other.
            double czasNieprzepracowanyOgolem = 0;
            // From here down, most figures come in pairs: a total and its Kobiety counterpart.
            // Each half of a pair is its own query, so a Kobiety value is never derived from its
            // total.
            double liczbaPracujacyOgolem = 0;
            // Kobiety counterpart of the working total, computed by its own getter from the same
            // date, method and token.
            double liczbaPracujacyOgolemTylkoKobiety = 0;
            // Main-workplace count. Both getters of this pair take no averaging method.
            double pracujacyDlaKtorychSprawozdawcaJestGlownymMiejscemPracy = 0;
            // Kobiety counterpart of the figure above, fetched the same way with the date and
            // token only.
            double pracujacyDlaKtorychSprawozdawcaJestGlownymMiejscemPracyKobiety = 0;
            // Full-time count. This getter and its Kobiety twin take no averaging method, whereas
            // the fixed-term full-time pair below does take it.
            double pracownicyPelnozatrudnieni = 0;
            // Kobiety full-time count, queried on its own like every Kobiety figure.
            double pracownicyPelnozatrudnieniKobiety = 0;
            // Fixed-term full-time count. The getter name ends in NaOkresowej, while the local and
            // the property use NaUmowyOkresowe.
            double pelnozatrudnieniNaUmowyOkresowe = 0;
            // Kobiety counterpart of the fixed-term full-time count.
            double pelnozatrudnieniNaUmowyOkresoweKobiety = 0;
            // Part-time count. This pair and each pair after it, down to the graduate counts, is
            // fetched with the averaging method.
            double pracownicyNiepelnozatrudnieni = 0;
            // Kobiety counterpart of the part-time count.
            double pracownicyNiepelnozatrudnieniKobiety = 0;
            // Fixed-term part-time count. Its getter name ends in NaOkres.
            double niepelnozatrudnieniNaUmowyOkresowe = 0;
            // Its getter puts Kobiety before NaOkres, the reverse of the naming used for the
            // full-time fixed-term pair.
            double niepelnozatrudnieniNaUmowyOkresoweKobiety = 0;
            // This pair is copied into result unchanged and takes part in no derived total.
            double wlascicieleWspolwlasciciele = 0;
            // Kobiety counterpart of the pair above, likewise copied only.
            double wlascicieleWspolwlascicieleKobiety = 0;
            // Night-work pair. Like the previous pair, it is copied only and feeds no total.
            double pracujacyWPorzeNocnej = 0;
            double pracujacyWPorzeNocnejKobiety = 0;
            // This pair is copied into properties of the same name and feeds no total.
            double pracownicyNiepelnosprawni = 0;
            double pracownicyNiepelnosprawniKobiety = 0;
            // This pair is filled by GetPracownicyObcy and GetPracownicyObcyKobiety and copied
            // into the Cudzoziemcy properties, so the local, getter and property names do not
            // match one another.
            double cudzoziemcy = 0;
            double cudzoziemcyKobiety = 0;
            // Filled by GetEmeryci, but copied into EmeryciRenciści and EmeryciRenciściKobiety,
            // whose names carry an extra word.
            double emeryci = 0;
            double emeryciKobiety = 0;
            // First of the four hire groups summed into the hires total after the copy. Its
            // Kobiety twin is the first term of the women's total.
            double liczbaZatrudnionychPoRazPierwszyOgolem = 0;
            double liczbaZatrudnionychPoRazPierwszyTylkoKobiety = 0;
            // Start of the eight per-school graduate locals. Each is fetched with the averaging
            // method and copied into a property of the same name, with no further use in this
            // method.
            double zatrudnieniPoRazPierwszyAbsolwenciSzkolWyzszych = 0;
            double zatrudnieniPoRazPierwszyAbsolwenciSzkolWyzszychKobiety = 0;
            // Second school type, stored as a total and Kobiety pair like the first.
            double zatrudnieniPoRazPierwszyAbsolwenciSzkolPolicealnych = 0;
            double zatrudnieniPoRazPierwszyAbsolwenciSzkolPolicealnychKobiety = 0;
            // Third school type, also copied only.
            double zatrudnieniPoRazPierwszyAbsolwenciLiceowOgolnoksztalcacych = 0;
            double zatrudnieniPoRazPierwszyAbsolwenciLiceowOgolnoksztalcacychKobiety = 0;
            // Last school type of the graduate group.
            double zatrudnieniPoRazPierwszyAbsolwenciSzkolZasadniczych = 0;
            double zatrudnieniPoRazPierwszyAbsolwenciSzkolZasadniczychKobiety = 0;
            // Second hire group. Its getter, and the three getters for the under-a-month-break
            // figures, take no averaging method, unlike the other hire groups.
            double liczbaZatrudnionychPoprzednioPracującychOgolem = 0;
            double liczbaZatrudnionychPoprzednioPracującychTylkoKobiety = 0;
            // Under-a-month-break count. It is copied only and is not a term of either hires
            // total.
            double liczbaZatrudnionychPoprzednioPracującychZMniejNizMiesiecznaPrzerwaOgolem = 0;
            double liczbaZatrudnionychPoprzednioPracującychZMniejNizMiesiecznaPrzerwaTylkoKobiety = 0;
            // Third hire group, fetched with the averaging method. It is the third term of both
            // hires totals.
            double zatrudnieniPowracajacyZUrlopowWychowawczych = 0;
            double zatrudnieniPowracajacyZUrlopowWychowawczychKobiety = 0;
            // Last term of the hires total. Like the other three groups, it enters the sum through
            // its result property.
            double zatrudnieniPozostali = 0;
            double zatrudnieniPozostaliKobiety = 0;
            // First of the eight departure reasons summed into the departures total. Every
            // departure getter in this method takes the averaging method.
            double zwolnieniWCiaguRokuWypowiedzeniePrzezPracodawce = 0;
            double zwolnieniWCiaguRokuWypowiedzeniePrzezPracodawceKobiety = 0;
            // The Kobiety counterpart of this pair is likewise left out of the women's departures
            // total; both are only copied.
            double zwolnieniWCiaguRokuWypowiedzeniePrzezPracodawcePrzyczynyNiezalezne = 0;
            double zwolnieniWCiaguRokuWypowiedzeniePrzezPracodawcePrzyczynyNiezalezneKobiety = 0;
            // Employee-notice pair: the second term of both departures totals.
            double zwolnieniWCiaguRokuWypowiedzeniePrzezPracownika = 0;
            double zwolnieniWCiaguRokuWypowiedzeniePrzezPracownikaKobiety = 0;
            // Incapacity pair: the third term of both totals.
            double zwolnieniWCiaguRokuZPowoduNiezdolnosciDoPracy = 0;
            double zwolnieniWCiaguRokuZPowoduNiezdolnosciDoPracyKobiety = 0;
            // Retirement pair: the fourth term of both totals.
            double zwolnieniWCiaguRokuEmerytura = 0;
            double zwolnieniWCiaguRokuEmeryturaKobiety = 0;
            // Mutual-agreement pair: the fifth term of both totals.
            double zwolnieniWCiaguRokuPorozumienieStron = 0;
            double zwolnieniWCiaguRokuPorozumienieStronKobiety = 0;
            // Although its name does not begin with Zwolnieni, this pair is the sixth term of both
            // departures totals.
            double rozpoczecieUrlopuWychowawczegoWCiaguRoku = 0;
            double rozpoczecieUrlopuWychowawczegoWCiaguRokuKobiety = 0;
            // End-of-contract pair: the seventh term of both totals.
            double zwolnieniWCiaguRokuKoniecUmowy = 0;
            double zwolnieniWCiaguRokuKoniecUmowyKobiety = 0;
            // Eighth and last term of both departures totals. It is filled by the getters whose
            // names contain UrlopuBezplatny.
            double zwolnieniWCiaguRokuInnePrzyczyny = 0;
            double zwolnieniWCiaguRokuInnePrzyczynyKobiety = 0;
            // Working-time change counts. These four getters take no averaging method, and none of
            // the four figures feeds a derived total.
            double zatrudnieniZmieniliWCiaguRokuEtatNiepelnyNaPelny = 0;
            double zatrudnieniZmieniliWCiaguRokuEtatNiepelnyNaPelnyKobiety = 0;
            // Opposite direction of the change above, with its Kobiety counterpart.
            double zatrudnieniZmieniliWCiaguRokuEtatPelnyNaNiepelny = 0;
            double zatrudnieniZmieniliWCiaguRokuEtatPelnyNaNiepelnyKobiety = 0;
            // The result is filled only after the wait below has returned. While queries are
            // running it is never touched from more than one thread.
            var result = new Z06MainData();

            // The tasks are created cold and only started in the loop below, so the array is fully
            // built before any query runs. Each task assigns exactly one distinct local, so no two
            // tasks write the same variable and no locking is needed. The getters run concurrently
            // on the thread pool, so any state they share must tolerate parallel use. Adding a
            // figure means adding a local, a task and a copy into result; a figure left out of the
            // task list stays at zero without any error.
            var tasks = new[] {
                new Task(() => {
                    // The averaging method is passed only to the getters that take it. Getters
                    // called with the date and token alone do not depend on the chosen method.
                    przecietnaLiczbaZatrudnionychOgolem = GetPrzecietnaLiczbaZatrudnionychOgolem(date, method, token);
                }),
                new Task(() => {
                    // A fault in one task does not stop the others. The wait still lets every task
                    // finish and then reports all the faults together.
                    wynagrodzenieBruttoOgolem = GetWynagrodzenieBruttoOgolem(date, token);
                }),
                new Task(() => {
                    osobyUczaceSie = GetOsobyUczaceSie(date, method, token);
                }),
                new Task(() => {
                    osobyUczaceSieWynagrodzenie = GetOsobyUczaceSieWynagrodzenie(date, method, token);
                }),
                new Task(() => {
                    skladkiNaUbezpieczeniaemerytalneRentoweChorobowe = GetSkladkiNaUbezpieczeniaEmerytalneRentoweChorobowe(date, token);
                }),
                new Task(() => {
                    // This task writes an int, so the getter's return type must convert implicitly
                    // to int for the assignment to compile.
                    liczbaPracownikowPonizejMinimalnegoWynagrodzeniaNaKoniecRoku = GetLiczbaPracownikowPonizejMinimalnegoWynagrodzeniaNaKoniecRoku(date, token);
                }),
                new Task(() => {
                    wynagrodzenieOsobowe = GetWynagrodzenieOsobowe(date, method, token);
                }),
                new Task(() => {
                    wynagrodzenieOsoboweZaNadgodziny = GetWynagrodzenieOsoboweZaNadgodziny(date, method, token);
                }),
                new Task(() => {
                    wynagrodzenieOsobowePracownikObcy = GetWynagrodzenieOsobowePracownikObcy(date, method, token);
                }),
                new Task(() => {
                    wynagrodzenieRoczneDodatkoweWBudzetowce = GetWynagrodzenieRoczneDodatkoweWBudzetowce(date, token);
                }),
                new Task(() => {
                    wynagrodzenieRoczneDodatkoweWBudzetowcePracownikObcy = GetWynagrodzenieRoczneDodatkoweWBudzetowceObcy(date, token);
                }),
                new Task(() => {
                    wynagrodzenieZUmowyZleceniaLubUmowyODzielo = GetWynagrodzenieZUmowyZleceniaLubUmowyODzielo(date, token);
                }),
                new Task(() => {
                    honoraria = GetHonoraria(date, method, token);
                }),
                new Task(() => {
                    honorariaWynikajaceZUmowyOPrace = GetHonorariaWynikajaceZUmowyOPrace(date, method, token);
                }),
                new Task(() => {
                    // Because the target is nullable, a null from the getter reaches result; a
                    // getter returning a plain double would also compile here.
                    czasFaktyczniePrzepracowanyOgolem = GetCzasFaktyczniePrzepracowanyOgolem(date, method, token);
                }),
                new Task(() => {
                    czasFaktyczniePrzepracowanyGodzinyNadliczbowe = GetCzasFaktyczniePrzepracowanyGodzinyNadliczbowe(date, method, token);
                }),
                new Task(() => {
                    czasNieprzepracowanyOgolem = GetCzasNieprzepracowanyOgolem(date, method, token);
                }),
                new Task(() => {
                    czasNieprzepracowanyOplacanyTylkoPrzezZakladPracy = GetCzasNieprzepracowanyOplacanyTylkoPrzezZakladPracy(date, method, token);
                }),

                new Task(() => {
                    // The token is passed on as a nullable, so each getter receives either the
                    // caller's token or null and handles it on its own terms.
                    liczbaPracujacyOgolem = GetLiczbaPracujacyOgolem(date, method, token);
                }),
                new Task(() => {
                    liczbaPracujacyOgolemTylkoKobiety = GetLiczbaPracujacyOgolemTylkoKobiety(date, method, token);
                }),
                new Task(() => {
                    pracujacyDlaKtorychSprawozdawcaJestGlownymMiejscemPracy = GetPracujacyDlaKtorychSprawozdawcaJestGlownymMiejscemPracy(date, token);
                }),
                new Task(() => {
                    pracujacyDlaKtorychSprawozdawcaJestGlownymMiejscemPracyKobiety = GetPracujacyDlaKtorychSprawozdawcaJestGlownymMiejscemPracyKobiety(date, token);
                }),
                new Task(() => {
                    // The lambda captures the local variable itself, not a copy of its value,
                    // which is why the write made inside the task is what the copy after the wait
                    // reads.
                    pracownicyPelnozatrudnieni = GetPracownicyPelnozatrudnieni(date, token);
                }),
                new Task(() => {
                    pracownicyPelnozatrudnieniKobiety = GetPracownicyPelnozatrudnieniKobiety(date, token);
                }),
                new Task(() => {
                    pelnozatrudnieniNaUmowyOkresowe = GetPracownicyPelnozatrudnieniNaOkresowej(date, method, token);
                }),
                new Task(() => {
                    pelnozatrudnieniNaUmowyOkresoweKobiety = GetPracownicyPelnozatrudnieniNaOkresowejKobiety(date, method, token);
                }),
                new Task(() => {
                    pracownicyNiepelnozatrudnieni = GetPracownicyNiepelnozatrudnieni(date, method, token);
                }),
                new Task(() => {
                    pracownicyNiepelnozatrudnieniKobiety = GetPracownicyNiepelnozatrudnieniKobiety(date, method, token);
                }),
                new Task(() => {
                    niepelnozatrudnieniNaUmowyOkresowe = GetPracownicyNiepelnozatrudnieniNaOkres(date, method, token);
                }),
                new Task(() => {
                    niepelnozatrudnieniNaUmowyOkresoweKobiety = GetPracownicyNiepelnozatrudnieniKobietyNaOkres(date, method, token);
                }),
                new Task(() => {
                    wlascicieleWspolwlasciciele = GetWlascicieleWspolwlasciciele(date, method, token);
                }),
                new Task(() => {
                    wlascicieleWspolwlascicieleKobiety = GetWlascicieleWspolwlascicieleKobiety(date, method, token);
                }),
                new Task(() => {
                    pracujacyWPorzeNocnej = GetPracujacyWPorzeNocnej(date, method, token);
                }),
                new Task(() => {
                    pracujacyWPorzeNocnejKobiety = GetPracujacyWPorzeNocnejKobiety(date, method, token);
                }),
                new Task(() => {
                    pracownicyNiepelnosprawni = GetPracownicyNiepelnosprawni(date, method, token);
                }),
                new Task(() => {
                    pracownicyNiepelnosprawniKobiety = GetPracownicyNiepelnosprawniKobiety(date, method, token);
                }),
                new Task(() => {
                    cudzoziemcy = GetPracownicyObcy(date, method, token);
                }),
                new Task(() => {
                    cudzoziemcyKobiety = GetPracownicyObcyKobiety(date, method, token);
                }),
                new Task(() => {
                    emeryci = GetEmeryci(date, method, token);
                }),
                new Task(() => {
                    emeryciKobiety = GetEmeryciKobiety(date, method, token);
                }),
                new Task(() => {
                    liczbaZatrudnionychPoRazPierwszyOgolem = GetLiczbaZatrudnionychPoRazPierwszyOgolem(date, method, token);
                }),
                new Task(() => {
                    liczbaZatrudnionychPoRazPierwszyTylkoKobiety = GetLiczbaZatrudnionychPoRazPierwszyTylkoKobiety(date, method, token);
                }),
                new Task(() => {
                    zatrudnieniPoRazPierwszyAbsolwenciSzkolWyzszych = GetZatrudnieniPoRazPierwszyAbsolwenciSzkolWyzszych(date, method, token);
                }),
                new Task(() => {
                    zatrudnieniPoRazPierwszyAbsolwenciSzkolWyzszychKobiety = GetZatrudnieniPoRazPierwszyAbsolwenciSzkolWyzszychKobiety(date, method, token);
                }),
                new Task(() => {
                    zatrudnieniPoRazPierwszyAbsolwenciSzkolPolicealnych = GetZatrudnieniPoRazPierwszyAbsolwenciSzkolPolicealnych(date, method, token);
                }),
                new Task(() => {
                    zatrudnieniPoRazPierwszyAbsolwenciSzkolPolicealnychKobiety = GetZatrudnieniPoRazPierwszyAbsolwenciSzkolPolicealnychKobiety(date, method, token);
                }),
                new Task(() => {
                    zatrudnieniPoRazPierwszyAbsolwenciLiceowOgolnoksztalcacych = GetZatrudnieniPoRazPierwszyAbsolwenciLiceowOgolnoksztalcacych(date, method, token);
                }),
                new Task(() => {
                    zatrudnieniPoRazPierwszyAbsolwenciLiceowOgolnoksztalcacychKobiety = GetZatrudnieniPoRazPierwszyAbsolwenciLiceowOgolnoksztalcacychKobiety(date, method, token);
                }),
                new Task(() => {
                    zatrudnieniPoRazPierwszyAbsolwenciSzkolZasadniczych = GetZatrudnieniPoRazPierwszyAbsolwenciSzkolZasadniczych(date, method, token);
                }),
                new Task(() => {
                    zatrudnieniPoRazPierwszyAbsolwenciSzkolZasadniczychKobiety = GetZatrudnieniPoRazPierwszyAbsolwenciSzkolZasadniczychKobiety(date, method, token);
                }),
                new Task(() => {
                    // The four previously-employed tasks starting here are the only hire-related
                    // ones called without the averaging method.
                    liczbaZatrudnionychPoprzednioPracującychOgolem = GetLiczbaZatrudnionychPoprzednioPracującychOgolem(date, token);
                }),
                new Task(() => {
                    liczbaZatrudnionychPoprzednioPracującychTylkoKobiety = GetLiczbaZatrudnionychPoprzednioPracującychTylkoKobiety(date, token);
                }),
                new Task(() => {
                    liczbaZatrudnionychPoprzednioPracującychZMniejNizMiesiecznaPrzerwaOgolem = GetLiczbaZatrudnionychPoprzednioPracującychZMniejNizMiesiecznaPrzerwaOgolem(date, token);
                }),
                new Task(() => {
                    liczbaZatrudnionychPoprzednioPracującychZMniejNizMiesiecznaPrzerwaTylkoKobiety = GetLiczbaZatrudnionychPoprzednioPracującychZMniejNizMiesiecznaPrzerwaTylkoKobiety(date, token);
                }),
                new Task(() => {
                    zatrudnieniPowracajacyZUrlopowWychowawczych = GetZatrudnieniPowracajacyZUrlopowWychowawczych(date, method, token);
                }),
                new Task(() => {
                    zatrudnieniPowracajacyZUrlopowWychowawczychKobiety = GetZatrudnieniPowracajacyZUrlopowWychowawczychKobiety(date, method, token);
                }),
                new Task(() => {
                    // The value of this getter is stored as the remaining hires figure. That
                    // figure is one of the four terms of the hires total.
                    zatrudnieniPozostali = GetZatrudnieniPowracajacyZUrlopBazplatny(date, method, token);
                }),
                new Task(() => {
                    zatrudnieniPozostaliKobiety = GetZatrudnieniPowracajacyZUrlopBazplatnyKobiety(date, method, token);
                }),
                new Task(() => {
                    // Each departure task writes one reason. The totals are not queried; they are
                    // built later from these eight reasons.
                    zwolnieniWCiaguRokuWypowiedzeniePrzezPracodawce = GetZwolnieniWCiaguRokuWypowiedzeniePrzezPracodawce(date, method, token);
                }),
                new Task(() => {
                    zwolnieniWCiaguRokuWypowiedzeniePrzezPracodawceKobiety = GetZwolnieniWCiaguRokuWypowiedzeniePrzezPracodawceKobiety(date, method, token);
                }),
                new Task(() => {
                    zwolnieniWCiaguRokuWypowiedzeniePrzezPracodawcePrzyczynyNiezalezne = GetZwolnieniWCiaguRokuWypowiedzeniePrzezPracodawcePrzyczynyNiezalezne(date, method, token);
                }),
                new Task(() => {
                    zwolnieniWCiaguRokuWypowiedzeniePrzezPracodawcePrzyczynyNiezalezneKobiety = GetZwolnieniWCiaguRokuWypowiedzeniePrzezPracodawcePrzyczynyNiezalezneKobiety(date, method, token);
                }),
                new Task(() => {
                    zwolnieniWCiaguRokuWypowiedzeniePrzezPracownika = GetZwolnieniWCiaguRokuWypowiedzeniePrzezPracownika(date, method, token);
                }),
                new Task(() => {
                    zwolnieniWCiaguRokuWypowiedzeniePrzezPracownikaKobiety = GetZwolnieniWCiaguRokuWypowiedzeniePrzezPracownikaKobiety(date, method, token);
                }),
                new Task(() => {
                    zwolnieniWCiaguRokuZPowoduNiezdolnosciDoPracy = GetZwolnieniWCiaguRokuZPowoduNiezdolnosciDoPracy(date, method, token);
                }),
                new Task(() => {
                    zwolnieniWCiaguRokuZPowoduNiezdolnosciDoPracyKobiety = GetZwolnieniWCiaguRokuZPowoduNiezdolnosciDoPracyKobiety(date, method, token);
                }),
                new Task(() => {
                    zwolnieniWCiaguRokuEmerytura = GetZwolnieniWCiaguRokuEmerytura(date, method, token);
                }),
                new Task(() => {
                    zwolnieniWCiaguRokuEmeryturaKobiety = GetZwolnieniWCiaguRokuEmeryturaKobiety(date, method, token);
                }),
                new Task(() => {
                    zwolnieniWCiaguRokuPorozumienieStron = GetZwolnieniWCiaguRokuPorozumienieStron(date, method, token);
                }),
                new Task(() => {
                    zwolnieniWCiaguRokuPorozumienieStronKobiety = GetZwolnieniWCiaguRokuPorozumienieStronKobiety(date, method, token);
                }),
                new Task(() => {
                    rozpoczecieUrlopuWychowawczegoWCiaguRoku = GetRozpoczecieUrlopuWychowawczegoWCiaguRoku(date, method, token);
                }),
                new Task(() => {
                    rozpoczecieUrlopuWychowawczegoWCiaguRokuKobiety = GetRozpoczecieUrlopuWychowawczegoWCiaguRokuKobiety(date, method, token);
                }),
                new Task(() => {
                    zwolnieniWCiaguRokuKoniecUmowy = GetZwolnieniWCiaguRokuKoniecUmowy(date, method, token);
                }),
                new Task(() => {
                    zwolnieniWCiaguRokuKoniecUmowyKobiety = GetZwolnieniWCiaguRokuKoniecUmowyKobiety(date, method, token);
                }),
                new Task(() => {
                    // The value of this getter is stored as the other-reasons departures figure.
                    // That figure is one of the eight terms of the departures total.
                    zwolnieniWCiaguRokuInnePrzyczyny = GetZwolnieniUrlopuBezplatnyWCiaguRoku(date, method, token);
                }),
                new Task(() => {
                    zwolnieniWCiaguRokuInnePrzyczynyKobiety = GetZwolnieniUrlopuBezplatnyWCiaguRokuKobiety(date, method, token);
                }),
                new Task(() => {
                    // The working-time change tasks run in the same pool as the rest and are
                    // awaited like them, although their results feed no sum.
                    zatrudnieniZmieniliWCiaguRokuEtatNiepelnyNaPelny = GetZatrudnieniZmieniliWCiaguRokuEtatNiepelnyNaPelny(date, token);
                }),
                new Task(() => {
                    zatrudnieniZmieniliWCiaguRokuEtatNiepelnyNaPelnyKobiety = GetZatrudnieniZmieniliWCiaguRokuEtatNiepelnyNaPelnyKobiety(date, token);
                }),
                new Task(() => {
                    zatrudnieniZmieniliWCiaguRokuEtatPelnyNaNiepelny = GetZatrudnieniZmieniliWCiaguRokuEtatPelnyNaNiepelny(date, token);
                }),
                new Task(() => {
                    // Last task. The array holds one task per queried figure, and the four totals
                    // set after the wait have no task of their own.
                    zatrudnieniZmieniliWCiaguRokuEtatPelnyNaNiepelnyKobiety = GetZatrudnieniZmieniliWCiaguRokuEtatPelnyNaNiepelnyKobiety(date, token);
                })
            };

            // Start is called once per task. Calling Start again, or on a task started elsewhere,
            // throws InvalidOperationException.
            foreach(var t in tasks)
                t.Start();

            // Waiting on every task is what makes the captured locals safe to read below. Each
            // lambda writes its own local, and WaitAll returns only after every task has finished,
            // so the copy into result sees the final values. If a query throws, WaitAll raises an
            // AggregateException and no result is returned. A default CancellationToken can never
            // be cancelled, so a null token means an unbounded wait. If the passed token is
            // cancelled, WaitAll throws OperationCanceledException. Tasks still running go on to
            // completion and write into locals that nobody reads any more.
            Task.WaitAll(tasks.ToArray(),  token ?? new CancellationToken());

            // Straight copies of the gathered figures. The derived totals further down read these
            // result properties, so these copies must come before the sums.
            result.PrzecietnaLiczbaZatrudnionychOgolem = przecietnaLiczbaZatrudnionychOgolem;
            // Plain double copy. Any getter result, whether negative, NaN or zero from a skipped
            // write, passes through unchanged, because no step here checks the values.
            result.WynagrodzenieBruttoOgolem = wynagrodzenieBruttoOgolem;
            result.OsobyUczaceSie = osobyUczaceSie;
            result.OsobyUczaceSieWynagrodzenie = osobyUczaceSieWynagrodzenie;
            result.SkladkiNaUbezpieczeniaemerytalneRentoweChorobowe = skladkiNaUbezpieczeniaemerytalneRentoweChorobowe;
            // Int copy of the year-end count, with no conversion.
            result.LiczbaPracownikowPonizejMinimalnegoWynagrodzeniaNaKoniecRoku = liczbaPracownikowPonizejMinimalnegoWynagrodzeniaNaKoniecRoku;
            result.WynagrodzenieOsobowe = wynagrodzenieOsobowe;
            result.WynagrodzenieOsoboweZaNadgodziny = wynagrodzenieOsoboweZaNadgodziny;
            result.WynagrodzenieOsobowePracownikObcy = wynagrodzenieOsobowePracownikObcy;
            result.WynagrodzenieRoczneDodatkoweWBudzetowce = wynagrodzenieRoczneDodatkoweWBudzetowce;
            result.WynagrodzenieRoczneDodatkoweWBudzetowcePracownikObcy = wynagrodzenieRoczneDodatkoweWBudzetowcePracownikObcy;
            result.WynagrodzenieZUmowyZleceniaLubUmowyODzielo = wynagrodzenieZUmowyZleceniaLubUmowyODzielo;
            result.Honoraria = honoraria;
            result.HonorariaWynikajaceZUmowyOPrace = honorariaWynikajaceZUmowyOPrace;
            result.CzasFaktyczniePrzepracowanyOgolem = czasFaktyczniePrzepracowanyOgolem;
            result.CzasFaktyczniePrzepracowanyGodzinyNadliczbowe = czasFaktyczniePrzepracowanyGodzinyNadliczbowe;
            result.CzasNieprzepracowanyOgolem = czasNieprzepracowanyOgolem;
            result.CzasNieprzepracowanyOplacanyTylkoPrzezZakladPracy = czasNieprzepracowanyOplacanyTylkoPrzezZakladPracy;
            // From here on the copies keep each total beside its Kobiety counterpart, in the same
            // order as the locals.
            result.LiczbaPracujacyOgolem = liczbaPracujacyOgolem;
            result.LiczbaPracujacyOgolemTylkoKobiety = liczbaPracujacyOgolemTylkoKobiety;
            result.PracujacyDlaKtorychSprawozdawcaJestGlownymMiejscemPracy = pracujacyDlaKtorychSprawozdawcaJestGlownymMiejscemPracy;
            result.PracujacyDlaKtorychSprawozdawcaJestGlownymMiejscemPracyKobiety = pracujacyDlaKtorychSprawozdawcaJestGlownymMiejscemPracyKobiety;
            result.PracownicyPelnozatrudnieni = pracownicyPelnozatrudnieni;
            result.PracownicyPelnozatrudnieniKobiety = pracownicyPelnozatrudnieniKobiety;
            result.PelnozatrudnieniNaUmowyOkresowe = pelnozatrudnieniNaUmowyOkresowe;
            result.PelnozatrudnieniNaUmowyOkresoweKobiety = pelnozatrudnieniNaUmowyOkresoweKobiety;
            result.PracownicyNiepelnozatrudnieni = pracownicyNiepelnozatrudnieni;
            result.PracownicyNiepelnozatrudnieniKobiety = pracownicyNiepelnozatrudnieniKobiety;
            result.NiepelnozatrudnieniNaUmowyOkresowe = niepelnozatrudnieniNaUmowyOkresowe;
            result.NiepelnozatrudnieniNaUmowyOkresoweKobiety = niepelnozatrudnieniNaUmowyOkresoweKobiety;
            result.WlascicieleWspolwlasciciele = wlascicieleWspolwlasciciele;
            result.WlascicieleWspolwlascicieleKobiety = wlascicieleWspolwlascicieleKobiety;
            result.PracujacyWPorzeNocnej = pracujacyWPorzeNocnej;
            result.PracujacyWPorzeNocnejKobiety = pracujacyWPorzeNocnejKobiety;
            result.PracownicyNiepelnosprawni = pracownicyNiepelnosprawni;
            result.PracownicyNiepelnosprawniKobiety = pracownicyNiepelnosprawniKobiety;
            result.Cudzoziemcy = cudzoziemcy;
            result.CudzoziemcyKobiety = cudzoziemcyKobiety;
            // The local emeryci goes into EmeryciRenciści. Renaming either side means changing
            // this line and the one below it.
            result.EmeryciRenciści = emeryci;
            result.EmeryciRenciściKobiety = emeryciKobiety;
            // If this copy were dropped, the hires total would still compile and would silently
            // use whatever the property held after construction.
            result.LiczbaZatrudnionychPoRazPierwszyOgolem = liczbaZatrudnionychPoRazPierwszyOgolem;
            result.LiczbaZatrudnionychPoRazPierwszyTylkoKobiety = liczbaZatrudnionychPoRazPierwszyTylkoKobiety;
            result.ZatrudnieniPoRazPierwszyAbsolwenciSzkolWyzszych = zatrudnieniPoRazPierwszyAbsolwenciSzkolWyzszych;
            result.ZatrudnieniPoRazPierwszyAbsolwenciSzkolWyzszychKobiety = zatrudnieniPoRazPierwszyAbsolwenciSzkolWyzszychKobiety;
            result.ZatrudnieniPoRazPierwszyAbsolwenciSzkolPolicealnych = zatrudnieniPoRazPierwszyAbsolwenciSzkolPolicealnych;
            result.ZatrudnieniPoRazPierwszyAbsolwenciSzkolPolicealnychKobiety = zatrudnieniPoRazPierwszyAbsolwenciSzkolPolicealnychKobiety;
            result.ZatrudnieniPoRazPierwszyAbsolwenciLiceowOgolnoksztalcacych = zatrudnieniPoRazPierwszyAbsolwenciLiceowOgolnoksztalcacych;
            result.ZatrudnieniPoRazPierwszyAbsolwenciLiceowOgolnoksztalcacychKobiety = zatrudnieniPoRazPierwszyAbsolwenciLiceowOgolnoksztalcacychKobiety;
            result.ZatrudnieniPoRazPierwszyAbsolwenciSzkolZasadniczych = zatrudnieniPoRazPierwszyAbsolwenciSzkolZasadniczych;
            result.ZatrudnieniPoRazPierwszyAbsolwenciSzkolZasadniczychKobiety = zatrudnieniPoRazPierwszyAbsolwenciSzkolZasadniczychKobiety;
            result.LiczbaZatrudnionychPoprzednioPracującychOgolem = liczbaZatrudnionychPoprzednioPracującychOgolem;
            result.LiczbaZatrudnionychPoprzednioPracującychTylkoKobiety = liczbaZatrudnionychPoprzednioPracującychTylkoKobiety;
            result.LiczbaZatrudnionychPoprzednioPracującychZMniejNizMiesiecznaPrzerwaOgolem = liczbaZatrudnionychPoprzednioPracującychZMniejNizMiesiecznaPrzerwaOgolem;
            result.LiczbaZatrudnionychPoprzednioPracującychZMniejNizMiesiecznaPrzerwaTylkoKobiety = liczbaZatrudnionychPoprzednioPracującychZMniejNizMiesiecznaPrzerwaTylkoKobiety;
            result.ZatrudnieniPowracajacyZUrlopowWychowawczych = zatrudnieniPowracajacyZUrlopowWychowawczych;
            result.ZatrudnieniPowracajacyZUrlopowWychowawczychKobiety = zatrudnieniPowracajacyZUrlopowWychowawczychKobiety;
            // The totals read ZatrudnieniPozostali from result, so this copy and the sum must name
            // the same property.
            result.ZatrudnieniPozostali = zatrudnieniPozostali;
            result.ZatrudnieniPozostaliKobiety = zatrudnieniPozostaliKobiety;
            // Departure copies start here. Each property that appears in a total below must be set
            // before that total is computed.
            result.ZwolnieniWCiaguRokuWypowiedzeniePrzezPracodawce = zwolnieniWCiaguRokuWypowiedzeniePrzezPracodawce;
            result.ZwolnieniWCiaguRokuWypowiedzeniePrzezPracodawceKobiety = zwolnieniWCiaguRokuWypowiedzeniePrzezPracodawceKobiety;
            result.ZwolnieniWCiaguRokuWypowiedzeniePrzezPracodawcePrzyczynyNiezalezne = zwolnieniWCiaguRokuWypowiedzeniePrzezPracodawcePrzyczynyNiezalezne;
            result.ZwolnieniWCiaguRokuWypowiedzeniePrzezPracodawcePrzyczynyNiezalezneKobiety = zwolnieniWCiaguRokuWypowiedzeniePrzezPracodawcePrzyczynyNiezalezneKobiety;
            result.ZwolnieniWCiaguRokuWypowiedzeniePrzezPracownika = zwolnieniWCiaguRokuWypowiedzeniePrzezPracownika;
            result.ZwolnieniWCiaguRokuWypowiedzeniePrzezPracownikaKobiety = zwolnieniWCiaguRokuWypowiedzeniePrzezPracownikaKobiety;
            result.ZwolnieniWCiaguRokuZPowoduNiezdolnosciDoPracy = zwolnieniWCiaguRokuZPowoduNiezdolnosciDoPracy;
            result.ZwolnieniWCiaguRokuZPowoduNiezdolnosciDoPracyKobiety = zwolnieniWCiaguRokuZPowoduNiezdolnosciDoPracyKobiety;
            result.ZwolnieniWCiaguRokuEmerytura = zwolnieniWCiaguRokuEmerytura;
            result.ZwolnieniWCiaguRokuEmeryturaKobiety = zwolnieniWCiaguRokuEmeryturaKobiety;
            result.ZwolnieniWCiaguRokuPorozumienieStron = zwolnieniWCiaguRokuPorozumienieStron;
            result.ZwolnieniWCiaguRokuPorozumienieStronKobiety = zwolnieniWCiaguRokuPorozumienieStronKobiety;
            // The pair for the start of childcare leave is copied here, before the totals that
            // include it.
            result.RozpoczecieUrlopuWychowawczegoWCiaguRoku = rozpoczecieUrlopuWychowawczegoWCiaguRoku;
            result.RozpoczecieUrlopuWychowawczegoWCiaguRokuKobiety = rozpoczecieUrlopuWychowawczegoWCiaguRokuKobiety;
            result.ZwolnieniWCiaguRokuKoniecUmowy = zwolnieniWCiaguRokuKoniecUmowy;
            result.ZwolnieniWCiaguRokuKoniecUmowyKobiety = zwolnieniWCiaguRokuKoniecUmowyKobiety;
            // The last departure term is copied here, so after this line every term of both
            // departures totals is in place.
            result.ZwolnieniWCiaguRokuInnePrzyczyny = zwolnieniWCiaguRokuInnePrzyczyny;
            result.ZwolnieniWCiaguRokuInnePrzyczynyKobiety = zwolnieniWCiaguRokuInnePrzyczynyKobiety;
            // The working-time change counts are the last copies, and none of them feeds a total.
            result.ZatrudnieniZmieniliWCiaguRokuEtatNiepelnyNaPelny = zatrudnieniZmieniliWCiaguRokuEtatNiepelnyNaPelny;
            result.ZatrudnieniZmieniliWCiaguRokuEtatNiepelnyNaPelnyKobiety = zatrudnieniZmieniliWCiaguRokuEtatNiepelnyNaPelnyKobiety;
            result.ZatrudnieniZmieniliWCiaguRokuEtatPelnyNaNiepelny = zatrudnieniZmieniliWCiaguRokuEtatPelnyNaNiepelny;
            result.ZatrudnieniZmieniliWCiaguRokuEtatPelnyNaNiepelnyKobiety = zatrudnieniZmieniliWCiaguRokuEtatPelnyNaNiepelnyKobiety;

            // The hires total is derived, not queried. It is the sum of four groups: first-time
            // hires, previously employed, returning from childcare leave, and the remaining hires.
            // For example, 3 + 5 + 1 + 2 gives 11. The per-school graduate counts and the
            // under-a-month-break counts are not added here. Adding them would count the same
            // hires twice next to their parent figure.
            result.PelnozatrudnieniPrzyjeciWCiaguRoku = result.LiczbaZatrudnionychPoRazPierwszyOgolem + result.LiczbaZatrudnionychPoprzednioPracującychOgolem + result.ZatrudnieniPowracajacyZUrlopowWychowawczych + result.ZatrudnieniPozostali;
            // This is the same four-part sum restricted to women. Each term is the Kobiety
            // counterpart of the term in the line above, so both totals must change together when
            // a hire group is added or removed.
            result.PelnozatrudnieniPrzyjeciWCiaguRokuKobiety = result.LiczbaZatrudnionychPoRazPierwszyTylkoKobiety + result.LiczbaZatrudnionychPoprzednioPracującychTylkoKobiety + result.ZatrudnieniPowracajacyZUrlopowWychowawczychKobiety + result.ZatrudnieniPozostaliKobiety;
            // The departures total adds eight reasons: employer notice, employee notice,
            // incapacity, retirement, mutual agreement, start of childcare leave, end of contract
            // and other reasons. The employer-notice independent-reasons figure is not a term of
            // this sum. For example, 4 + 2 + 0 + 1 + 3 + 1 + 5 + 1 gives 17.
            result.ZwolnieniWCiaguRoku = result.ZwolnieniWCiaguRokuWypowiedzeniePrzezPracodawce + result.ZwolnieniWCiaguRokuWypowiedzeniePrzezPracownika + result.ZwolnieniWCiaguRokuZPowoduNiezdolnosciDoPracy + result.ZwolnieniWCiaguRokuEmerytura + result.ZwolnieniWCiaguRokuPorozumienieStron + result.RozpoczecieUrlopuWychowawczegoWCiaguRoku + result.ZwolnieniWCiaguRokuKoniecUmowy + result.ZwolnieniWCiaguRokuInnePrzyczyny;
            // This is the women's departures total, built from the Kobiety counterparts of the
            // same eight terms in the same order as the line above. The two totals must be kept in
            // step.
            result.ZwolnieniWCiaguRokuKobiety = result.ZwolnieniWCiaguRokuWypowiedzeniePrzezPracodawceKobiety + result.ZwolnieniWCiaguRokuWypowiedzeniePrzezPracownikaKobiety + result.ZwolnieniWCiaguRokuZPowoduNiezdolnosciDoPracyKobiety + result.ZwolnieniWCiaguRokuEmeryturaKobiety + result.ZwolnieniWCiaguRokuPorozumienieStronKobiety + result.RozpoczecieUrlopuWychowawczegoWCiaguRokuKobiety + result.ZwolnieniWCiaguRokuKoniecUmowyKobiety + result.ZwolnieniWCiaguRokuInnePrzyczynyKobiety;

            // Each call builds a new Z06MainData and runs every query again. Nothing is kept
            // between calls, so two calls with the same arguments query everything twice.
            return result;
        }
    }

}
