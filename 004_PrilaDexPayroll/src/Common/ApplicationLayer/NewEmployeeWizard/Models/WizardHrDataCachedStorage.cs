/*
 * A caching layer over another IWizardHrDataStorage that keeps component values already read,
 * split into single-value and multi-value dictionaries keyed by component id, so that reads only
 * go to the inner storage for ids not yet held. InitializeForEmployee decides whether the cache
 * survives a new employee setup. Saves and date updates are first compared against the cached
 * values, so only changed components are passed down. Every save, removal or date update then
 * evicts the ids it touched, so the next read fetches them fresh. Reads always evict
 * WizardConfiguration.CompsToRemoveBeforeHire first, so those ids are never served from the cache.
 */
using PrilaDex.Payroll.BusinessLayer;
using PrilaDex.Payroll.Interfaces.Business;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PrilaDex.Payroll.Common.ApplicationLayer.NewEmployeeWizard.Models
{
    public class WizardHrDataCachedStorage : IWizardHrDataStorage
    {
        private readonly IWizardHrDataStorage wizardHrData;

        /// <summary>
        /// An id held in either dictionary counts as cached, and ReadWizardHrData will not fetch it
        /// again.
        /// </summary>
        private IEnumerable<int> allCachedIds => singleValuesCached.Keys.Concat(multipleValuesCached.Keys);

        private Dictionary<int, HrDataComponentValue> singleValuesCached = new Dictionary<int, HrDataComponentValue>();

        private Dictionary<int, HrDataComponentValue[]> multipleValuesCached = new Dictionary<int, HrDataComponentValue[]>();

        private DateRange cachedRange;

        /// <summary>
        /// Starts empty, so the first initialization with at least one id always reaches the inner
        /// storage.
        /// </summary>
        private int[] cachedAllUsedCompIds = new int[0];

        public WizardHrDataCachedStorage(IWizardHrDataStorage wizardHrData)
        {
            this.wizardHrData = wizardHrData;
        }

        public DateRange EmploymentDates => this.wizardHrData.EmploymentDates;

        public EmplData EmployeeIdData => throw new NotSupportedException();

        public string GetDataName(int compId)
        {
            return wizardHrData.GetDataName(compId);
        }

        public void InitializeForEmployee(int[] allUsedCompIds, DateRange range)
        {
            // The cache is reset only if some requested id was not in the previous set or the
            // range differs. A subset still counts as a match: previous {1,2,3} and now {1,2} with
            // the same range keeps the cache, evicts only 1 and 2, and leaves the remembered set
            // as {1,2,3}.
            if (!allUsedCompIds.All(x => cachedAllUsedCompIds.Contains(x)) || !cachedRange.Equals(range))
            {
                cachedAllUsedCompIds = allUsedCompIds;
                cachedRange = range;
                this.wizardHrData.InitializeForEmployee(allUsedCompIds, range);
                singleValuesCached.Clear();
                multipleValuesCached.Clear();
            }
            else
            {
                ClearCache(allUsedCompIds);
            }
        }

        public WizardHrData ReadWizardHrData(int[] compIds)
        {
            ClearCache(WizardConfiguration.CompsToRemoveBeforeHire);
            // Except also drops duplicate ids, so each missing component is requested once.
            var compsToRead = compIds.Except(allCachedIds).ToArray();
            // If everything is already cached, the inner storage is not called at all.
            var uncached = compsToRead.Any() ? this.wizardHrData.ReadWizardHrData(compsToRead) : new WizardHrData();
            // The merged dictionaries are rebuilt rather than updated in place.
            singleValuesCached = singleValuesCached.Concat(uncached.SingleValues).ToDictionary(x => x.Key, x => x.Value);
            multipleValuesCached = multipleValuesCached.Concat(uncached.MultipleValues).ToDictionary(x => x.Key, x => x.Value);

            // Only the requested ids are returned, even though the cache may hold more. Ids the
            // inner storage did not return are simply absent.
            return new WizardHrData
            {
                SingleValues = singleValuesCached.Where(x => compIds.Contains(x.Key)).ToDictionary(x => x.Key, x => x.Value),
                MultipleValues = multipleValuesCached.Where(x => compIds.Contains(x.Key)).ToDictionary(x => x.Key, x => x.Value)
            };
        }


        public bool SaveWizardHrData(WizardHrData wizardHrData)
        {
            // Reading first gives every incoming key a cached baseline, and the cache indexers
            // below depend on it.
            ReadWizardHrData(wizardHrData.AllIds);
            // Substract produces the difference against the stored value. That difference is sent
            // only if it is valid for update and either the stored or the new value has
            // attributes, so a component empty before and after is dropped.
            var single = wizardHrData.SingleValues.Select(x => new { x.Key, Value = x.Value.Substract(singleValuesCached[x.Key]) })
                                                  .Where(x => x.Value.IsValidForUpdate() && (singleValuesCached[x.Key].HasAnyAttributes || x.Value.HasAnyAttributes))
                                                  .ToDictionary(x => x.Key, x => x.Value);

            // Arrays are compared element by element; any difference sends the whole new array.
            var multiple = wizardHrData.MultipleValues.Select(x => new { x.Key, x.Value, AreEqual = x.Value.SequenceEqual(multipleValuesCached[x.Key]) })
                                                      .Where(x => !x.AreEqual)
                                                      .ToDictionary(x => x.Key, x => x.Value);

            var data = new WizardHrData { SingleValues = single, MultipleValues = multiple };
            var result = this.wizardHrData.SaveWizardHrData(data);
            // Evicting the sent ids makes the next read reload what the inner storage actually
            // saved.
            ClearCache(data.AllIds);
            return result;
        }

        public bool UpdateEmploymentRelatedDates(int[] compIdsToUpdate, DateTime date)
        {
            ReadWizardHrData(compIdsToUpdate);
            var compsToUpdate = new List<HrDataComponentValue>();
            // Single values are wrapped as one-element arrays so both kinds can be searched the
            // same way.
            var allComps = multipleValuesCached.Concat(singleValuesCached.ToDictionary(x => x.Key, x => new[] { x.Value }));
            foreach (var compId in compIdsToUpdate)
            {
                var updatedComp = WizardHrDataStorage.CreateUpdateComp(compId, date);
                // First requires each id to be present after the read above.
                var existingComp = allComps.First(x => x.Key == compId);
                // Components with no attributes are skipped, and a component whose first stored
                // value already equals the one built from the date is not updated.
                if (existingComp.Value.Any(x => x.HasAnyAttributes))
                {
                    if (!updatedComp.Equals(existingComp.Value.FirstOrDefault()))
                    {
                        compsToUpdate.Add(updatedComp);
                    }
                }
            }

            var ids = compsToUpdate.Select(x => x.CompId).ToArray();
            // Only the ids that differ are passed on; when none differ, the inner storage is still
            // called, with an empty array.
            var result = wizardHrData.UpdateEmploymentRelatedDates(ids, date);
            ClearCache(ids);
            return result;
        }

        public bool RemoveAllValues(int[] compIds)
        {            
            // The cache is evicted only when the inner removal reports success.
            if (wizardHrData.RemoveAllValues(compIds))
            {
                ClearCache(compIds);
                return true;
            }

            return false;
        }

        /// <summary>
        /// The matches are collected into lists before removal, because removing keys while
        /// enumerating a dictionary would throw.
        /// </summary>
        private void ClearCache(int[] idsToClear)
        {
            var toRemoveSingle = singleValuesCached.Where(x => idsToClear.Contains(x.Key)).ToList();
            var toRemoveMultiple = multipleValuesCached.Where(x => idsToClear.Contains(x.Key)).ToList();
            toRemoveSingle.ForEach(x => singleValuesCached.Remove(x.Key));
            toRemoveMultiple.ForEach(x => multipleValuesCached.Remove(x.Key));
        }
    }
}
