/*
 * Seeds a user's employee-panel display with default elements. It takes the built-in default
 * element list and binds each element that has a GuidId to the matching entry of the panel-groups
 * dictionary. It then saves the result through the repository resolved from the Unity container.
 * The typed overload filters on panel type and passes the user to the user-only overload, which
 * does all the work.
 */
using Microsoft.Practices.Unity;
using PrilaDex.Payroll.Common.Interfaces.CustomDisplayElement;
using PrilaDex.Payroll.Common.Interfaces.CustomDisplayElement.Enum;
using Lorvomex.Common.Defs.Tracing;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PrilaDex.Payroll.Common.ApplicationLayer.CustomDisplayElement.Services
{
    public class DefaultDataForCustomDisplay
    {
        IUnityContainer container;

        public DefaultDataForCustomDisplay(IUnityContainer container)
        {
            this.container = container;
        }

        /// <summary>
        /// Only the employee panel (type 0) has default elements; other types save nothing.
        /// </summary>
        public void AddDefaultDataForUser(int userId, int type)
        {
            // Other panel types fall through silently, so a call for them does nothing.
            if ((CustomElementTypeEnum)type == CustomElementTypeEnum.PanelPracownika)
            {
                AddDefaultDataForUser(userId);
            }
        }

        public void AddDefaultDataForUser(int userId)
        {
            // Zero or negative ids skip everything, including resolving the repository.
            if (userId > 0)
            {
                try
                {
                    List<ICustomElementDisplay> elementsToImport = Resource.DefaultElementsFoCustomView.DefaultElementsForPERSONAL_DATA;
                    List<ICustomElementDisplay> existingElements = new List<ICustomElementDisplay>();
                    ICustomDisplayElementRepository ustomDisplayElementRepository = container.Resolve<ICustomDisplayElementRepository>();

                    List<DictionaryElement> dictionary = ((IKipDictionaryStorage) new KipDictionaryDbStorage(null, null)).Read(DictionaryName.GrupyPanelPracownika).Elements.ToList<DictionaryElement>();
                    if (elementsToImport != null && elementsToImport.Count > 0)
                    {
                        // An element with a GuidId is kept only when the dictionary has an entry
                        // with the same GuidId, and its IdElementDictionary is then overwritten
                        // with that entry's ValueId. Elements without a GuidId are kept unchanged.
                        // A default whose group is missing from the dictionary is therefore
                        // dropped rather than saved with a stale id.
                        foreach (var item in elementsToImport)
                        {
                            if (item.GuidId != null)
                            {
                                var di = dictionary.FirstOrDefault(x => x.GuidId == item.GuidId);
                                if (di != null)
                                {
                                    item.IdElementDictionary = di.ValueId;
                                    existingElements.Add(item);

                                }
                            }
                            else
                                existingElements.Add(item);
                        }
                    }

                    // Nothing is saved when every element was dropped or the default list was
                    // empty.
                    if (existingElements?.Count > 0)
                        ustomDisplayElementRepository.SaveElements(existingElements, CustomElementTypeEnum.PanelPracownika, userId);
                }
                catch (Exception ex)
                {
                    // Failures are only traced, stack trace first and then message, and never
                    // reach the caller.
                    FTrace.TraceEvent(SCTTraceEventType.Error, "AddDefaultDataForUser", ex.StackTrace);
                    FTrace.TraceEvent(SCTTraceEventType.Error, "AddDefaultDataForUser", ex.Message);
                }
            }
        }
    }
}
