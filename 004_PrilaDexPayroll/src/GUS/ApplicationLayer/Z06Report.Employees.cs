/*
 * Builds the per-employee rows of the Z-06 report from a table of pairs, each pair holding a query
 * wrapped as a dictionary reader and a setter for one row property. Every reader runs as its own
 * task and writes only its own slot of an array that has the table's order. A separate task fills
 * an int-valued figure, and the method waits for all the tasks before any row is built. Each
 * employee then gets one row: every setter is applied with the value found under that employee's
 * id, and the totals are added from the properties just set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PrilaDex.Payroll.GUS.BusinessLayer;
using PrilaDex.Payroll.GUS.Interfaces;
using PrilaDex.Payroll.GUS.Interfaces.Enums;
using PrilaDex.Payroll.Interfaces.Business;

namespace PrilaDex.Payroll.GUS.ApplicationLayer
{
    public partial class Z06Report : IZ06Report
    {
        /// <summary>
        /// The Z-06 figures of each employee: the per-employee counterpart of every GetData figure,
        /// queried in parallel. Wages are in thousands, every value is rounded to three decimals, an
        /// employee missing from a result gets 0, and the hire and departure totals are summed as in
        /// GetData. One row per employee of empData, sorted by "Surname Name1".
        /// </summary>
        public List<IZ06EmployeeData> GetDataForEmployees(DateTime date, AverageCalcMethod method, List<IEmplData> empData, CancellationToken? token)
        {
            // The ids keep empData's order and any duplicates, and every query gets the same list.
            // A null empData throws in Select. An empty empData still starts every query task and
            // then yields an empty list.
            var empIds = empData.Select(e => e.id).ToList();
            // Item1 is a reader and Item2 the setter that stores its value, and a pair is tied
            // together only by its position in this list. The lambdas are only stored here, so no
            // query runs until its task starts. The wrapper on each line,
            // GetDictionaryFromTabResultList or GetDictionaryInThousand, decides how that query's
            // rows become the dictionary. Some queries also take method and some do not, as each
            // line shows. A figure added as one more entry is queried and applied with no change
            // elsewhere.
            var figures = new List<Tuple<Func<Dictionary<int, double>>, Action<Z06EmployeeData, double>>>
            {
                Figure(() => GetDictionaryFromTabResultList(GetPrzecietnaLiczbaZatrudnionychOgolemDlaPracownikow(date, method, empIds, token)), (e, v) => e.PrzecietnaLiczbaZatrudnionychOgolem = v),
                Figure(() => GetDictionaryFromTabResultList(GetWynagrodzenieBruttoOgolemDlaPracownikow(date, empIds, token)), (e, v) => e.WynagrodzenieBruttoOgolem = v),
                Figure(() => GetDictionaryFromTabResultList(GetOsobyUczaceSieDlaPracownikow(date, method, empIds, token)), (e, v) => e.OsobyUczaceSie = v),
                Figure(() => GetDictionaryFromTabResultList(GetOsobyUczaceSieWynagrodzenieDlaPracownikow(date, method, empIds, token)), (e, v) => e.OsobyUczaceSieWynagrodzenie = v),
                Figure(() => GetDictionaryFromTabResultList(GetSkladkiNaUbezpieczeniaEmerytalneRentoweChoroboweDlaPracownikow(date, empIds, token)), (e, v) => e.SkladkiNaUbezpieczeniaemerytalneRentoweChorobowe = v),
                Figure(() => GetDictionaryInThousand(GetWynagrodzenieOsoboweDlaPracownikow(date, method, empIds, token)), (e, v) => e.WynagrodzenieOsobowe = v),
                Figure(() => GetDictionaryInThousand(GetWynagrodzenieOsoboweZaNadgodzinyDlaPracownikow(date, method, empIds, token)), (e, v) => e.WynagrodzenieOsoboweZaNadgodziny = v),
                Figure(() => GetDictionaryInThousand(GetWynagrodzenieOsobowePracownikObcyDlaPracownikow(date, method, empIds, token)), (e, v) => e.WynagrodzenieOsobowePracownikObcy = v),
                Figure(() => GetDictionaryFromTabResultList(GetWynagrodzenieRoczneDodatkoweWBudzetowceDlaPracownikow(date, empIds, token)), (e, v) => e.WynagrodzenieRoczneDodatkoweWBudzetowce = v),
                Figure(() => GetDictionaryInThousand(GetWynagrodzenieRoczneDodatkoweWBudzetowceObcyDlaPracownikow(date, empIds, token)), (e, v) => e.WynagrodzenieRoczneDodatkoweWBudzetowcePracownikObcy = v),
                Figure(() => GetDictionaryInThousand(GetWynagrodzenieZUmowyZleceniaLubUmowyODzieloDlaPracownikow(date, empIds, token)), (e, v) => e.WynagrodzenieZUmowyZleceniaLubUmowyODzielo = v),
                Figure(() => GetDictionaryInThousand(GetHonorariaDlaPracownikow(date, method, empIds, token)), (e, v) => e.Honoraria = v),
                Figure(() => GetDictionaryInThousand(GetHonorariaWynikajaceZUmowyOPraceDlaPracownikow(date, method, empIds, token)), (e, v) => e.HonorariaWynikajaceZUmowyOPrace = v),
                Figure(() => GetDictionaryFromTabResultList(GetCzasFaktyczniePrzepracowanyOgolemDlaPracownikow(date, method, empIds, token)), (e, v) => e.CzasFaktyczniePrzepracowanyOgolem = v),
                Figure(() => GetDictionaryFromTabResultList(GetCzasFaktyczniePrzepracowanyGodzinyNadliczboweDlaPracownikow(date, method, empIds, token)), (e, v) => e.CzasFaktyczniePrzepracowanyGodzinyNadliczbowe = v),
                Figure(() => GetDictionaryFromTabResultList(GetCzasNieprzepracowanyOgolemDlaPracownikow(date, method, empIds, token)), (e, v) => e.CzasNieprzepracowanyOgolem = v),
                Figure(() => GetDictionaryFromTabResultList(GetCzasNieprzepracowanyOplacanyTylkoPrzezZakladPracyDlaPracownikow(date, method, empIds, token)), (e, v) => e.CzasNieprzepracowanyOplacanyTylkoPrzezZakladPracy = v),
                Figure(() => GetDictionaryFromTabResultList(GetLiczbaPracujacyOgolemDlaPracownikow(date, method, empIds, token)), (e, v) => e.LiczbaPracujacyOgolem = v),
                Figure(() => GetDictionaryFromTabResultList(GetLiczbaPracujacyOgolemTylkoKobietyDlaPracownikow(date, method, empIds, token)), (e, v) => e.LiczbaPracujacyOgolemTylkoKobiety = v),
                Figure(() => GetDictionaryFromTabResultList(GetPracujacyDlaKtorychSprawozdawcaJestGlownymMiejscemPracyDlaPracownikow(date, empIds, token)), (e, v) => e.PracujacyDlaKtorychSprawozdawcaJestGlownymMiejscemPracy = v),
                Figure(() => GetDictionaryFromTabResultList(GetPracujacyDlaKtorychSprawozdawcaJestGlownymMiejscemPracyDlaPracownikowKobiety(date, empIds, token)), (e, v) => e.PracujacyDlaKtorychSprawozdawcaJestGlownymMiejscemPracyKobiety = v),
                Figure(() => GetDictionaryFromTabResultList(GetPracownicyPelnozatrudnieniDlaPracownikow(date, empIds, token)), (e, v) => e.PracownicyPelnozatrudnieni = v),
                Figure(() => GetDictionaryFromTabResultList(GetPracownicyPelnozatrudnieniKobietyDlaPracownikow(date, empIds, token)), (e, v) => e.PracownicyPelnozatrudnieniKobiety = v),
                Figure(() => GetDictionaryFromTabResultList(GetPracownicyPelnozatrudnieniDlaPracownikowNaOkresowej(date, method, empIds, token)), (e, v) => e.PelnozatrudnieniNaUmowyOkresowe = v),
                Figure(() => GetDictionaryFromTabResultList(GetPracownicyPelnozatrudnieniNaOkresowejKobietyDlaPracownikow(date, method, empIds, token)), (e, v) => e.PelnozatrudnieniNaUmowyOkresoweKobiety = v),
                Figure(() => GetDictionaryFromTabResultList(GetPracownicyNiepelnozatrudnieniDlaPracownikow(date, method, empIds, token)), (e, v) => e.PracownicyNiepelnozatrudnieni = v),
                Figure(() => GetDictionaryFromTabResultList(GetPracownicyNiepelnozatrudnieniKobietyDlaPracownikow(date, method, empIds, token)), (e, v) => e.PracownicyNiepelnozatrudnieniKobiety = v),
                Figure(() => GetDictionaryFromTabResultList(GetPracownicyNiepelnozatrudnieniDlaPracownikowNaokres(date, method, empIds, token)), (e, v) => e.NiepelnozatrudnieniNaUmowyOkresowe = v),
                Figure(() => GetDictionaryFromTabResultList(GetPracownicyNiepelnozatrudnieniKobietyDlaPracownikowNaOkres(date, method, empIds, token)), (e, v) => e.NiepelnozatrudnieniNaUmowyOkresoweKobiety = v),
                Figure(() => GetDictionaryFromTabResultList(GetWlascicieleWspolwlasciciele(date, method, empIds, token)), (e, v) => e.WlascicieleWspolwlasciciele = v),
                Figure(() => GetDictionaryFromTabResultList(GetWlascicieleWspolwlascicieleKobiety(date, method, empIds, token)), (e, v) => e.WlascicieleWspolwlascicieleKobiety = v),
                Figure(() => GetDictionaryFromTabResultList(GetPracujacyWPorzeNocnejForEmployees(date, method, empIds, token)), (e, v) => e.PracujacyWPorzeNocnej = v),
                Figure(() => GetDictionaryFromTabResultList(GetPracujacyWPorzeNocnejKobietyForEmployees(date, method, empIds, token)), (e, v) => e.PracujacyWPorzeNocnejKobiety = v),
                Figure(() => GetDictionaryFromTabResultList(GetPracownicyNiepelnosprawniDlaPracownikow(date, method, empIds, token)), (e, v) => e.PracownicyNiepelnosprawni = v),
                Figure(() => GetDictionaryFromTabResultList(GetPracownicyNiepelnosprawniKobietyDlaPracownikow(date, method, empIds, token)), (e, v) => e.PracownicyNiepelnosprawniKobiety = v),
                Figure(() => GetDictionaryFromTabResultList(GetPracownicyObcyDlaPracownikow(date, method, empIds, token)), (e, v) => e.Cudzoziemcy = v),
                Figure(() => GetDictionaryFromTabResultList(GetPracownicyObcyDlaPracownikowKobiety(date, method, empIds, token)), (e, v) => e.CudzoziemcyKobiety = v),
                Figure(() => GetDictionaryFromTabResultList(GetEmeryciDlaPracownikow(date, method, empIds, token)), (e, v) => e.EmeryciRenciści = v),
                Figure(() => GetDictionaryFromTabResultList(GetEmeryciDlaPracownikowKobiety(date, method, empIds, token)), (e, v) => e.EmeryciRenciściKobiety = v),
                Figure(() => GetDictionaryFromTabResultList(GetLiczbaZatrudnionychPoRazPierwszyOgolemDlaPracownikow(date, method, empIds, token)), (e, v) => e.LiczbaZatrudnionychPoRazPierwszyOgolem = v),
                Figure(() => GetDictionaryFromTabResultList(GetLiczbaZatrudnionychPoRazPierwszyTylkoKobietyDlaPracownikow(date, method, empIds, token)), (e, v) => e.LiczbaZatrudnionychPoRazPierwszyTylkoKobiety = v),
                Figure(() => GetDictionaryFromTabResultList(GetZatrudnieniPoRazPierwszyAbsolwenciSzkolWyzszych(date, method, empIds, token)), (e, v) => e.ZatrudnieniPoRazPierwszyAbsolwenciSzkolWyzszych = v),
                Figure(() => GetDictionaryFromTabResultList(GetZatrudnieniPoRazPierwszyAbsolwenciSzkolWyzszychKobiety(date, method, empIds, token)), (e, v) => e.ZatrudnieniPoRazPierwszyAbsolwenciSzkolWyzszychKobiety = v),
                Figure(() => GetDictionaryFromTabResultList(GetZatrudnieniPoRazPierwszyAbsolwenciSzkolPolicealnych(date, method, empIds, token)), (e, v) => e.ZatrudnieniPoRazPierwszyAbsolwenciSzkolPolicealnych = v),
                Figure(() => GetDictionaryFromTabResultList(GetZatrudnieniPoRazPierwszyAbsolwenciSzkolPolicealnychKobiety(date, method, empIds, token)), (e, v) => e.ZatrudnieniPoRazPierwszyAbsolwenciSzkolPolicealnychKobiety = v),
                Figure(() => GetDictionaryFromTabResultList(GetZatrudnieniPoRazPierwszyAbsolwenciLiceowOgolnoksztalcacych(date, method, empIds, token)), (e, v) => e.ZatrudnieniPoRazPierwszyAbsolwenciLiceowOgolnoksztalcacych = v),
                Figure(() => GetDictionaryFromTabResultList(GetZatrudnieniPoRazPierwszyAbsolwenciLiceowOgolnoksztalcacychKobiety(date, method, empIds, token)), (e, v) => e.ZatrudnieniPoRazPierwszyAbsolwenciLiceowOgolnoksztalcacychKobiety = v),
                Figure(() => GetDictionaryFromTabResultList(GetZatrudnieniPoRazPierwszyAbsolwenciSzkolZasadniczych(date, method, empIds, token)), (e, v) => e.ZatrudnieniPoRazPierwszyAbsolwenciSzkolZasadniczych = v),
                Figure(() => GetDictionaryFromTabResultList(GetZatrudnieniPoRazPierwszyAbsolwenciSzkolZasadniczychKobiety(date, method, empIds, token)), (e, v) => e.ZatrudnieniPoRazPierwszyAbsolwenciSzkolZasadniczychKobiety = v),
                Figure(() => GetDictionaryFromTabResultList(GetLiczbaZatrudnionychPoprzednioPracującychOgolemDlaPracownikow(date, empIds, token)), (e, v) => e.LiczbaZatrudnionychPoprzednioPracującychOgolem = v),
                Figure(() => GetDictionaryFromTabResultList(GetLiczbaZatrudnionychPoprzednioPracującychTylkoKobietyDlaPracownikow(date, empIds, token)), (e, v) => e.LiczbaZatrudnionychPoprzednioPracującychTylkoKobiety = v),
                Figure(() => GetDictionaryFromTabResultList(GetLiczbaZatrudnionychPoprzednioPracującychZMniejNizMiesiecznaPrzerwaOgolemDlaPracownikow(date, empIds, token)), (e, v) => e.LiczbaZatrudnionychPoprzednioPracującychZMniejNizMiesiecznaPrzerwaOgolem = v),
                Figure(() => GetDictionaryFromTabResultList(GetLiczbaZatrudnionychPoprzednioPracującychZMniejNizMiesiecznaPrzerwaTylkoKobietyDlaPracownikow(date, empIds, token)), (e, v) => e.LiczbaZatrudnionychPoprzednioPracującychZMniejNizMiesiecznaPrzerwaTylkoKobiety = v),
                Figure(() => GetDictionaryFromTabResultList(GetZatrudnieniPowracajacyZUrlopowWychowawczychDlaPracownikow(date, empIds, token)), (e, v) => e.ZatrudnieniPowracajacyZUrlopowWychowawczych = v),
                Figure(() => GetDictionaryFromTabResultList(GetZatrudnieniPowracajacyZUrlopowWychowawczychKobietyDlaPracownikow(date, empIds, token)), (e, v) => e.ZatrudnieniPowracajacyZUrlopowWychowawczychKobiety = v),
                Figure(() => GetDictionaryFromTabResultList(GetZatrudnieniPowracajacyZUrlopBazplatnyDlaPracownikow(date, empIds, token)), (e, v) => e.ZatrudnieniPozostali = v),
                Figure(() => GetDictionaryFromTabResultList(GetZatrudnieniPowracajacyZUrlopBazplatnyKobietyDlaPracownikow(date, empIds, token)), (e, v) => e.ZatrudnieniPozostaliKobiety = v),
                Figure(() => GetDictionaryFromTabResultList(GetZwolnieniWCiaguRokuWypowiedzeniePrzezPracodawce(date, method, empIds, token)), (e, v) => e.ZwolnieniWCiaguRokuWypowiedzeniePrzezPracodawce = v),
                Figure(() => GetDictionaryFromTabResultList(GetZwolnieniWCiaguRokuWypowiedzeniePrzezPracodawceKobiety(date, method, empIds, token)), (e, v) => e.ZwolnieniWCiaguRokuWypowiedzeniePrzezPracodawceKobiety = v),
                Figure(() => GetDictionaryFromTabResultList(GetZwolnieniWCiaguRokuWypowiedzeniePrzezPracodawcePrzyczynyNiezalezneDlaPracownika(date, method, empIds, token)), (e, v) => e.ZwolnieniWCiaguRokuWypowiedzeniePrzezPracodawcePrzyczynyNiezalezne = v),
                Figure(() => GetDictionaryFromTabResultList(GetZwolnieniWCiaguRokuWypowiedzeniePrzezPracodawcePrzyczynyNiezalezneKobietyDlaPracownika(date, method, empIds, token)), (e, v) => e.ZwolnieniWCiaguRokuWypowiedzeniePrzezPracodawcePrzyczynyNiezalezneKobiety = v),
                Figure(() => GetDictionaryFromTabResultList(GetZwolnieniWCiaguRokuWypowiedzeniePrzezPracownikaDlaPracownika(date, method, empIds, token)), (e, v) => e.ZwolnieniWCiaguRokuWypowiedzeniePrzezPracownika = v),
                Figure(() => GetDictionaryFromTabResultList(GetZwolnieniWCiaguRokuWypowiedzeniePrzezPracownikaKobietyDlaPracownika(date, method, empIds, token)), (e, v) => e.ZwolnieniWCiaguRokuWypowiedzeniePrzezPracownikaKobiety = v),
                Figure(() => GetDictionaryFromTabResultList(GetZwolnieniWCiaguRokuZPowoduNiezdolnosciDoPracyDlaPracownika(date, method, empIds, token)), (e, v) => e.ZwolnieniWCiaguRokuZPowoduNiezdolnosciDoPracy = v),
                Figure(() => GetDictionaryFromTabResultList(GetZwolnieniWCiaguRokuZPowoduNiezdolnosciDoPracyKobietyDlaPracownika(date, method, empIds, token)), (e, v) => e.ZwolnieniWCiaguRokuZPowoduNiezdolnosciDoPracyKobiety = v),
                Figure(() => GetDictionaryFromTabResultList(GetZwolnieniWCiaguRokuEmeryturaDlaPracownika(date, method, empIds, token)), (e, v) => e.ZwolnieniWCiaguRokuEmerytura = v),
                Figure(() => GetDictionaryFromTabResultList(GetZwolnieniWCiaguRokuEmeryturaKobietyDlaPracownika(date, method, empIds, token)), (e, v) => e.ZwolnieniWCiaguRokuEmeryturaKobiety = v),
                Figure(() => GetDictionaryFromTabResultList(GetZwolnieniWCiaguRokuPorozumienieStronDlaPracownika(date, method, empIds, token)), (e, v) => e.ZwolnieniWCiaguRokuPorozumienieStron = v),
                Figure(() => GetDictionaryFromTabResultList(GetZwolnieniWCiaguRokuPorozumienieStronKobietyDlaPracownika(date, method, empIds, token)), (e, v) => e.ZwolnieniWCiaguRokuPorozumienieStronKobiety = v),
                Figure(() => GetDictionaryFromTabResultList(GetRozpoczecieUrlopuWychowawczegoWCiaguRokuDlaPracownika(date, method, empIds, token)), (e, v) => e.RozpoczecieUrlopuWychowawczegoWCiaguRoku = v),
                Figure(() => GetDictionaryFromTabResultList(GetRozpoczecieUrlopuWychowawczegoWCiaguRokuKobietyDlaPracownika(date, method, empIds, token)), (e, v) => e.RozpoczecieUrlopuWychowawczegoWCiaguRokuKobiety = v),
                Figure(() => GetDictionaryFromTabResultList(GetZwolnieniWCiaguRokuKoniecUmowyDlaPracownika(date, method, empIds, token)), (e, v) => e.ZwolnieniWCiaguRokuKoniecUmowy = v),
                Figure(() => GetDictionaryFromTabResultList(GetZwolnieniWCiaguRokuKoniecUmowyKobietyDlaPracownika(date, method, empIds, token)), (e, v) => e.ZwolnieniWCiaguRokuKoniecUmowyKobiety = v),
                Figure(() => GetDictionaryFromTabResultList(GetZwolnieniUrlopuBezplatnyWCiaguRokuDlaPracownika(date, method, empIds, token)), (e, v) => e.ZwolnieniWCiaguRokuInnePrzyczyny = v),
                Figure(() => GetDictionaryFromTabResultList(GetZwolnieniUrlopuBezplatnyWCiaguRokuKobietyDlaPracownika(date, method, empIds, token)), (e, v) => e.ZwolnieniWCiaguRokuInnePrzyczynyKobiety = v),
                Figure(() => GetDictionaryFromTabResultList(GetZatrudnieniZmieniliWCiaguRokuEtatNiepelnyNaPelnyDlaPracownika(date, empIds, token)), (e, v) => e.ZatrudnieniZmieniliWCiaguRokuEtatNiepelnyNaPelny = v),
                Figure(() => GetDictionaryFromTabResultList(GetZatrudnieniZmieniliWCiaguRokuEtatNiepelnyNaPelnyKobietyDlaPracownika(date, empIds, token)), (e, v) => e.ZatrudnieniZmieniliWCiaguRokuEtatNiepelnyNaPelnyKobiety = v),
                Figure(() => GetDictionaryFromTabResultList(GetZatrudnieniZmieniliWCiaguRokuEtatPelnyNaNiepelnyDlaPracownika(date, empIds, token)), (e, v) => e.ZatrudnieniZmieniliWCiaguRokuEtatPelnyNaNiepelny = v),
                Figure(() => GetDictionaryFromTabResultList(GetZatrudnieniZmieniliWCiaguRokuEtatPelnyNaNiepelnyKobietyDlaPracownika(date, empIds, token)), (e, v) => e.ZatrudnieniZmieniliWCiaguRokuEtatPelnyNaNiepelnyKobiety = v),
            };

            // The array is sized to the table so that values[i] belongs to figures[i]. Every task
            // writes a different element, so the tasks never write the same slot and no lock is
            // used. An element stays null until its task has run.
            var values = new Dictionary<int, double>[figures.Count];
            // This figure yields int values, so it cannot sit in the double-valued table and is
            // kept in a local that its own task assigns. It stays null if that task never
            // completes.
            Dictionary<int, int> belowMinimumWage = null;
            // The task lambda captures i from the indexed Select, so each task writes the slot of
            // its own index; with three figures, the tasks write values[0], values[1] and
            // values[2]. new Task only creates the task without starting it. ToList fixes the set
            // of tasks once, because a lazy Select enumerated again would build new, unstarted
            // tasks, and it also gives the Add on the next line a list.
            var tasks = figures.Select((figure, i) => new Task(() => values[i] = figure.Item1())).ToList();
            // Appended after the table's tasks, this task assigns the captured local, which the
            // row loop reads only after the wait below.
            tasks.Add(new Task(() => belowMinimumWage = GetDictionaryFromTabResultListInt(GetLiczbaPracownikowPonizejMinimalnegoWynagrodzeniaNaKoniecRokuDlaPracownikow(date, empIds, token))));
            // Starting happens only after the whole list exists, so the queries run concurrently
            // on the current task scheduler and no task starts while others are still being
            // created.
            tasks.ForEach(t => t.Start());
            // A null token becomes CancellationToken.None, so the wait then cannot be cancelled. A
            // cancelled token makes WaitAll throw OperationCanceledException while the queries may
            // still be running. A query that throws surfaces as an AggregateException once all the
            // tasks have finished, and no rows are built. After a normal return, every slot and
            // belowMinimumWage hold what their tasks wrote.
            Task.WaitAll(tasks.ToArray(), token ?? CancellationToken.None);

            // The list holds the concrete type because the setters take Z06EmployeeData; it is
            // converted to the interface type only at the end.
            var result = new List<Z06EmployeeData>();
            // The loop follows empData's order, and an id listed twice gives two identical rows.
            foreach (var employee in empData)
            {
                // The name is Surname, one space, then Name1; for example, Abc and Def give "Abc
                // Def". A null part formats as empty text, so a null Name1 leaves "Abc " with its
                // trailing space.
                var row = new Z06EmployeeData { EmployeeId = employee.id, EmployeeName = string.Format("{0} {1}", employee.Surname, employee.Name1) };
                // The same index selects the reader's result in values and the setter in figures,
                // because values was filled by position in that list.
                for (int i = 0; i < figures.Count; i++)
                {
                    // Each figure's value is looked up under this employee's id through
                    // GetRoundedValueFromDictionary before its setter stores it on the row.
                    figures[i].Item2(row, GetRoundedValueFromDictionary(values[i], employee.id));
                }
                // The int figure is looked up through GetValueFromDictionary, apart from the
                // table, because its dictionary holds ints.
                row.LiczbaPracownikowPonizejMinimalnegoWynagrodzeniaNaKoniecRoku = GetValueFromDictionary(belowMinimumWage, employee.id);
                // The totals must follow the setter loop because they read properties that it has
                // just set; computed before it, they would add unset values. For example, 1
                // first-time hire, 0 previously working, 0 returning from parental leave and 1
                // other give 2. ZatrudnieniPozostali is the value set by the reader named for
                // returns from unpaid leave. The addends are the rounded values already stored on
                // the row.
                row.PelnozatrudnieniPrzyjeciWCiaguRoku = row.LiczbaZatrudnionychPoRazPierwszyOgolem + row.LiczbaZatrudnionychPoprzednioPracującychOgolem + row.ZatrudnieniPowracajacyZUrlopowWychowawczych + row.ZatrudnieniPozostali;
                // The women's total adds the four matching Kobiety properties in the same way.
                row.PelnozatrudnieniPrzyjeciWCiaguRokuKobiety = row.LiczbaZatrudnionychPoRazPierwszyTylkoKobiety + row.LiczbaZatrudnionychPoprzednioPracującychTylkoKobiety + row.ZatrudnieniPowracajacyZUrlopowWychowawczychKobiety + row.ZatrudnieniPozostaliKobiety;
                // Eight parts are added, including the start of parental leave and
                // ZwolnieniWCiaguRokuInnePrzyczyny, which the reader named for unpaid leave sets.
                // The PrzyczynyNiezalezne figures are not among the addends. For example, one
                // departure by agreement plus one contract end gives 2.
                row.ZwolnieniWCiaguRoku = row.ZwolnieniWCiaguRokuWypowiedzeniePrzezPracodawce + row.ZwolnieniWCiaguRokuWypowiedzeniePrzezPracownika + row.ZwolnieniWCiaguRokuZPowoduNiezdolnosciDoPracy + row.ZwolnieniWCiaguRokuEmerytura + row.ZwolnieniWCiaguRokuPorozumienieStron + row.RozpoczecieUrlopuWychowawczegoWCiaguRoku + row.ZwolnieniWCiaguRokuKoniecUmowy + row.ZwolnieniWCiaguRokuInnePrzyczyny;
                // The women's departures add the eight matching Kobiety properties.
                row.ZwolnieniWCiaguRokuKobiety = row.ZwolnieniWCiaguRokuWypowiedzeniePrzezPracodawceKobiety + row.ZwolnieniWCiaguRokuWypowiedzeniePrzezPracownikaKobiety + row.ZwolnieniWCiaguRokuZPowoduNiezdolnosciDoPracyKobiety + row.ZwolnieniWCiaguRokuEmeryturaKobiety + row.ZwolnieniWCiaguRokuPorozumienieStronKobiety + row.RozpoczecieUrlopuWychowawczegoWCiaguRokuKobiety + row.ZwolnieniWCiaguRokuKoniecUmowyKobiety + row.ZwolnieniWCiaguRokuInnePrzyczynyKobiety;
                result.Add(row);
            }
            // OrderBy uses the default string comparer, which depends on the current culture, and
            // it is stable, so rows with equal names keep empData's order. Cast followed by ToList
            // is needed because a List of Z06EmployeeData does not convert to a List of
            // IZ06EmployeeData.
            return result.OrderBy(x => x.EmployeeName).Cast<IZ06EmployeeData>().ToList();
        }

        /// <summary>
        /// Tuple.Create infers the tuple type from the two delegates, so each table entry avoids
        /// spelling out the long generic type.
        /// </summary>
        private static Tuple<Func<Dictionary<int, double>>, Action<Z06EmployeeData, double>> Figure(Func<Dictionary<int, double>> read, Action<Z06EmployeeData, double> set)
        {
            // Both delegates are stored unchanged, and neither one is invoked here.
            return Tuple.Create(read, set);
        }
    }
}
