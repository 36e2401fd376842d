/*
 * Keeps an in-memory cache of one employee's template assignments and mirrors every change through
 * the template manager. Read sets the employee and loads the cache when the employee id changes.
 * Assign, Remove and UpdateBeginDateForSpecified then change both the manager and the cache, and
 * touch the cache only after the manager reports success. Read must come first, because the
 * mutating methods return false or an empty array while no employee id is set. For template ids
 * passed to the constructor, a failed assignment is retried from the first day of the next month.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PrilaDex.Payroll.ApplicationLayer;
using PrilaDex.Payroll.Interfaces.Business;
using Enums = PrilaDex.Payroll.Interfaces.Business.Enums;

namespace PrilaDex.Payroll.Common.ApplicationLayer.NewEmployeeWizard {
    public class EmployeeTemplates : IEmployeeTemplates {
        private readonly ITemplateMgr tempMgr;
        private List<ITemplEmpl> templates = new List<ITemplEmpl>();
        private int empId;
        /// <summary>
        /// Template ids that may retry a failed assignment from the first day of the following
        /// month.
        /// </summary>
        private readonly int[] idsWithAssignSecondTry;

        public EmployeeTemplates(ITemplateMgr tempMgr, int[] tempIdsWithAssignSecondTry) {
            this.tempMgr = tempMgr;
            idsWithAssignSecondTry = tempIdsWithAssignSecondTry;
        }

        public bool Assign(int templateId, DateTime begin, DateTime end) {
            if (templateId < 1) return false;

            var saved = AssignTemplate(templateId, begin, end);

            if (saved == false && idsWithAssignSecondTry.Contains(templateId)) {
                // A begin on the 15th retries on the 1st of the next month; AddMonths also rolls
                // December into January of the next year.
                begin = new DateTime(begin.AddMonths(1).Year, begin.AddMonths(1).Month, 1);
                saved = AssignTemplate(templateId, begin, end);
            }

            return saved;
        }

        public bool Remove(int templateId) {
            if (empId < 1 || templateId < 1) return false;

            var t = templates.FirstOrDefault(x => x.IdTempl == templateId);
            // A template that is not in the cache counts as already removed.
            if (t == null) return true;

            var removed = tempMgr.RemoveAssignedTemlateToEmployess(t);
            if (removed) {
                templates.Remove(t);
                return true;
            }
            return false;
        }

        public int[] UpdateBeginDateForSpecified(DateTime newBegin) {
            if (empId < 1) return Array.Empty<int>();
            var newFromDate = newBegin.Date;

            // Only assignments whose begin differs from the new date are removed; ToList runs each
            // removal once, and entries whose removal fails stay cached with their old begin.
            var temps = templates.Where(x => x.BeginDate != newFromDate).Select(x => new {Temp = x, Removed = tempMgr.RemoveAssignedTemlateToEmployess(x)}).Where(x => x.Removed).Select(x => x.Temp).ToList();
            templates = templates.Except(temps).ToList();

            // The new records carry only the employee, template and new begin date.
            var savedTemp = temps.Select(x => new TemplEmpl() {IdEmpl = x.IdEmpl, IdTempl = x.IdTempl, BeginDate = newFromDate}).Select(x => new {Temp = x, Saved = tempMgr.AssignedTemplateToEmployess(x)}).ToList();

            newBegin = new DateTime(newBegin.AddMonths(1).Year, newBegin.AddMonths(1).Month, 1);
            // Only failed reassignments of retry-listed templates get a second call, dated the
            // first of the next month.
            var savedDays = savedTemp.Where(x => !x.Saved && idsWithAssignSecondTry.Any(y => y == x.Temp.IdTempl)).Select(x => new TemplEmpl() {IdEmpl = x.Temp.IdEmpl, IdTempl = x.Temp.IdTempl, BeginDate = newBegin.Date})
                .Select(x => new {Temp = x, Saved = tempMgr.AssignedTemplateToEmployess(x)}).Where(x => x.Saved).ToList();

            // Both sources are already lists, so enumerating this query again does not call the
            // manager again.
            var saved = savedTemp.Where(x => x.Saved).Concat(savedDays).Select(x => x.Temp);
            templates.AddRange(saved);
            // Templates that were removed but failed both assignment tries leave the cache and are
            // not returned.
            return saved.Select(x => x.IdTempl).ToArray();
        }

        public EmpTemplate[] Read(int empId, DateTime empDate) {
            if (empId < 1 || empDate == DateTime.MinValue) return Array.Empty<EmpTemplate>();
            // The cache reloads only on a change of employee, so a new date for the same employee
            // returns the cached entries.
            if (this.empId != empId) {
                this.empId = empId;
                templates.Clear();
                LoadTemplates(empDate);
            }

            // From never throws, because LoadTemplates and the assign paths always set BeginDate.
            return templates.Select(x => new EmpTemplate {
                TemplateId = x.IdTempl,
                From = x.BeginDate.Value,
                SetEndDate = x.EndDate != null && x.EndDate.Value != DateTime.MaxValue
            }).ToArray();
        }

        public bool HasTemplateCorrespondingData(int tempId) {
            return GetCorrespondingDataId(tempId).CompId > 0;
        }

        public HrDataId GetCorrespondingDataId(int tempId) {
            // Only the last default record counts.
            var hrData = tempMgr.GetDefConstHrDataForTemplate(tempId).LastOrDefault();
            int compId = hrData?.HrComponentId ?? 0;
            int attrId = hrData?.HrAtributeId ?? compId;
            // A component with no attribute uses the component id for both, so component 5 with
            // attribute 0 gives (5, 5).
            if (compId > 0 && attrId == 0) attrId = compId;

            // Component 0 with attribute 3 still yields an id, yet HasTemplateCorrespondingData
            // reports false for it.
            if (compId >= 1 || attrId >= 1) {
                return new HrDataId(compId, attrId, Enums.HrValueType.NumericDictionaryId);
            }
            return new HrDataId();
        }

        public int GetCorrecpondingEventId(int tempId) {
            var hrData = tempMgr.GetDefConstHrDataForTemplate(tempId).LastOrDefault();
            int eventId = hrData?.EventDefId ?? 0;
            return eventId;
        }

        private void LoadTemplates(DateTime empDate) {
            foreach (var tmp in (tempMgr.GetTemplateForEmployees(empId) ?? new List<ITemplEmpl>()).GroupBy(x => x.IdTempl)) {
                // Null begin dates sort first; closed assignments qualify only if they begin
                // exactly at empDate, time included.
                var el = tmp.OrderBy(x => x.BeginDate).LastOrDefault(x => CheckIfTemplateIsOpenOrBeginDateIsValid(x, empDate));
                if (el == null) continue;

                el.BeginDate = (el.BeginDate ?? DateTime.MinValue).Date;
                templates.Add(el);
            }
        }

        private bool CheckIfTemplateIsOpenOrBeginDateIsValid(ITemplEmpl template, DateTime empDate) {
            if (template.EndDate != null) {
                return empDate > DateTime.MinValue && template.BeginDate == empDate;
            }
            return true;
        }

        private bool AssignTemplate(int templateId, DateTime begin, DateTime end) {
            if (empId < 1 || templateId < 1) return false;
            var from = begin.Date;

            var templ = templates.FirstOrDefault(x => x.IdTempl == templateId);

            // The same template at a new begin is removed and added again; if adding fails, it
            // stays removed and leaves the cache.
            if (templ != null && templ.BeginDate != from) {
                var removed = tempMgr.RemoveAssignedTemlateToEmployess(templ);
                if (removed) {
                    templates.Remove(templ);
                    templ.BeginDate = from;
                    // DateTime.MaxValue as end means open-ended, stored as null.
                    templ.EndDate = end != DateTime.MaxValue ? end : (DateTime?)null;
                    var saved = tempMgr.AssignedTemplateToEmployess(templ);
                    if (saved) templates.Add(templ);
                    return saved;
                }
                return false;
            }

            if (templ == null) {
                var newTempl = new TemplEmpl() { IdEmpl = empId, IdTempl = templateId, BeginDate = from };
                if (end != DateTime.MaxValue) newTempl.EndDate = end;
                var asigned = tempMgr.AssignedTemplateToEmployess(newTempl);
                if (asigned) templates.Add(newTempl);
                return asigned;
            }
            // An assignment with the same begin is left unchanged, its end date included.
            return true;
        }
    }
}
