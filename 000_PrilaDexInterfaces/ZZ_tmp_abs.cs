using System;
namespace PrilaDex.Payroll.Interfaces.Business
{
    public interface IHRMgr { void FreeValues(); void FreeHRComponentsSet(); void SetEmpId(int empId); void AddHRComponent(long compId); void LoadValues(DateTime dateFrom, DateTime dateTo); void GetComponent(out IHRComponent component, long compId); bool SaveValues(); }
    public interface IEventMgr { void SetCalendar(int empId); void AddEventDef(long eventDefId); void LoadEvents(DateTime dateFrom, DateTime dateTo); int GetEventActionCount(int instanceId); IEventAction GetEventAction(int instanceId, int index); }
    public interface ITemplateMgr { ITemplate GetTemplate(long templateId); }
    public interface ITaxOfficeMgr { }
}
namespace PrilaDex.Payroll.Interfaces.Cpp
{
}
namespace PrilaDex.Common.Styles.Generic.Services { public class SageMessageBoxServiceBase : ISageMessageBoxService { public void ShowError(string m){} public void ShowInformation(string m){} public System.Windows.MessageBoxResult ShowQuestion(string m, System.Windows.MessageBoxResult d){return d;} public System.Windows.MessageBoxResult ShowQuestionWarning(string m, System.Windows.MessageBoxResult d){return d;} public void ShowWarning(string m){} } }
