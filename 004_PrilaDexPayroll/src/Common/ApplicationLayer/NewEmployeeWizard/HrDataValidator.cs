/*
 * Checks that the stored HR data components of an existing employee lie in the date range the new
 * employment requires. Values are read from the lazily resolved storage, filtered, merged into one
 * map keyed by component id and compared with the expected range. Mismatches are shown in an
 * information box, and the check returns false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PrilaDex.Common.Styles.Generic.Services;
using PrilaDex.Payroll.Interfaces.Business;

namespace PrilaDex.Payroll.Common.ApplicationLayer.NewEmployeeWizard
{
  public partial class HrDataValidator : IHrDataValidator
  {
    private readonly Lazy<IWizardHrDataStorage> dataStorage;
    private readonly ISageMessageBoxService msgService;

    public HrDataValidator(Lazy<IWizardHrDataStorage> dataStorage, ISageMessageBoxService msgService)
    {
      this.dataStorage = dataStorage;
      this.msgService = msgService;
    }

    /// <summary>
    /// Returns true at once for a new person. For an existing one it reads the components to be
    /// closed or set in ZUA/ZZA, removes duplicate ids and checks their ranges.
    /// </summary>
    public bool ChecDataForEmployment(bool existing, DateTime firstOperationDate, FirstPosibleDateSource dateSrc)
    {
      if (!existing)
        return true;

      var compIds = WizardConfiguration.CompIdsWhichShouldBeClosedForExistingEmployee.Concat(WizardConfiguration.CompIdsInZUAZZASet).Distinct().ToArray();
      var hrData = dataStorage.Value.ReadWizardHrData(compIds);
      // DateTime.MinValue is read as meaning that no employment has been entered yet, and it
      // selects the branch below.
      var empDate = dataStorage.Value.EmploymentDates.Begin;
      // Global or non-updatable single values are dropped, and each kept value is wrapped in a
      // one-element array to match the multi-value shape.
      var singleParts = hrData.SingleValues.Where(x => !x.Value.IsGlobal && x.Value.IsValidForUpdate()).ToDictionary(x => x.Key, x => new[] { x.Value });
      // Multi-value components flagged in ComponentsWithAllValuesEdited are skipped, and so are
      // empty ones.
      var multiParts = hrData.MultipleValues.Where(x => !WizardConfiguration.ComponentsWithAllValuesEdited[x.Key] && x.Value.Any()).ToDictionary(x => x.Key, x => x.Value);

      // ToDictionary throws if an id is in both maps, so the two sets must not overlap.
      var components = multiParts.Concat(singleParts).ToDictionary(x => x.Key, y => y.Value);
      if (empDate != DateTime.MinValue)
        return CheckAfterNewEmploymentAdded(components, empDate, firstOperationDate, dateSrc);
      return CheckBeforeNewEmploymentAdded(components, firstOperationDate, dateSrc);
    }

    private bool CheckAfterNewEmploymentAdded(Dictionary<int, HrDataComponentValue[]> components, DateTime empDate, DateTime firstPossibleDate, FirstPosibleDateSource dateSrc)
    {
      // Each component reports only its first value whose range differs from the expected one, and
      // components with no such value drop out.
      var expectedRanges = components.ToDictionary(x => x.Key, x => GetExpectedRange(x.Key, empDate));
      var invalidComponentRanges = components.Select(x => new
      {
        DataComponent = x.Key,
        InvalidRange = x.Value.FirstOrDefault(comp => !comp.Range.Equals(expectedRanges[x.Key]))?.Range
      }).Where(x => x.InvalidRange is object);
      if (!invalidComponentRanges.Any())
        return true;

      var invalidRngStrs = string.Join(Environment.NewLine, invalidComponentRanges.Select(x => $"- {dataStorage.Value.GetDataName(x.DataComponent)}" + Environment.NewLine +
        $"        obecny zakres: [{x.InvalidRange.ToString("...")}]" + Environment.NewLine +
        $"        oczekiwany zakres: [{expectedRanges[x.DataComponent].ToString("...")}]"));
      // Lists each mismatched component with its current and expected range, then returns false.
      msgService.ShowInformation("Zakres obowiązywania danych kadrowych jest niezgodny z datą zatrudnienia " + empDate.ToString("yyyy-MM-dd") + "." + Environment.NewLine +
        "Ustaw dane kadrowe zgodnie z datą zatrudnienia." + Environment.NewLine + invalidRngStrs);
      return false;
    }

    private DateRange GetExpectedRange(int compId, DateTime empDate)
    {
      // A component without a date-update definition is expected to run from the employment begin
      // with no end, so begin D gives [D, MaxValue]. A definition supplies the begin and, when
      // UpdateEnd is set, the end.
      if (!WizardConfiguration.CompIdToDateUpdateDefinition.TryGetValue(compId, out var def))
        return new DateRange(empDate, DateTime.MaxValue);
      return new DateRange(def.UpdateBegin(empDate), def.UpdateEnd?.Invoke(empDate) ?? DateTime.MaxValue);
    }

    private string CreateCloseDateDesricption(DateTime firstPossibleDate, FirstPosibleDateSource dateSrc)
    {
      switch (dateSrc)
      {
        case FirstPosibleDateSource.LastEmployment:
        case FirstPosibleDateSource.FirstPossibleOperation:
          return $"niż {firstPossibleDate.ToString("yyyy-MM-dd")} i ponownie uruchom proces zatrudniania.";
        case FirstPosibleDateSource.TemplateEmpFired:
          return $"lub równą dacie zakończenia wzorca ‘Pracownik zwolniony’ ({MinusDay(firstPossibleDate)}) i ponownie uruchom proces zatrudniania.";
        case FirstPosibleDateSource.ZzaZuaClosed:
          return $"lub równą dacie zamknięcia elementów ZUA/ZZA ({MinusDay(firstPossibleDate)}) i ponownie uruchom proces zatrudniania.";
        default:
          throw new NotImplementedException($"Przypadek '{dateSrc.ToString()}' jest nieposługiwany.");
      }
    }

    private string MinusDay(DateTime date)
    {
      // AddDays(-1) on DateTime.MinValue would throw ArgumentOutOfRangeException, so MinValue is
      // formatted unchanged.
      if (date != DateTime.MinValue)
        return date.AddDays(-1).ToString("yyyy-MM-dd");
      return date.ToString("yyyy-MM-dd");
    }

    private string FormatComponentName(int x) => $"- {dataStorage.Value.GetDataName(x)}";
    private string FormatComponentRange(KeyValuePair<int, HrDataComponentValue[]> x) => $"- {dataStorage.Value.GetDataName(x.Key)}: [{x.Value.First().Range.ToString("...")}]";
  }
}
