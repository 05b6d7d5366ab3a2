/*
 * Turns state-machine transitions into ActionDto objects and translates their labels through an
 * optional ResourceManager for the current thread's culture. Localize runs lazily: nothing is read
 * or translated until the result is enumerated. Each translation falls back to the untranslated
 * description when the manager is missing or returns null or empty. A transition described as
 * "__SAVE__" keeps that marker as its id.
 */
using System.Collections.Generic;
using System.Threading;
using Welvolor.StateMachine;
using Dalnetix.Core.Dto;
using Dalnetix.Resources;

namespace Dalnetix.StateMachine.Helper;

/// <summary>
/// Fordítási segéd osztály
/// </summary>
public class LocalizationHelper
{
    /// <summary>
    /// Fordítást végző osztály lekérdezése
    /// </summary>
    protected ResourceManager ResourceManager { get; set; }

    /// <summary>
    /// Alap konstruktor
    /// </summary>
    public LocalizationHelper()
    {
    }

    /// <summary>
    /// Paraméteres konstruktor
    /// </summary>
    /// <param name="resourceManager">A fordítást végző ResourceManager</param>
    public LocalizationHelper(ResourceManager resourceManager)
    {
        // Without this constructor ResourceManager stays null, and every ?. call below then yields
        // null, so the untranslated descriptions are used.
        ResourceManager = resourceManager;
    }

    /// <summary>
    /// Fordítja a felhasznált tranzíciókat
    /// </summary>
    /// <param name="list">A tranzíciók</param>
    /// <param name="saveKey">A mentés felirata</param>
    /// <returns></returns>
    public IEnumerable<ActionDto> Localize(IEnumerable<ITransition> list, string saveKey = null)
    {
        foreach (var t in list)
        {
            // When saveKey is given, a "__SAVE__" transition is looked up by saveKey instead. For
            // example, saveKey "Save.Label" is translated in place of "__SAVE__".
            string localized = ResourceManager?.Localize(saveKey != null && t.Description == "__SAVE__" ? saveKey : t.Description, Thread.CurrentThread.CurrentCulture);
            var r = new ActionDto
            {
                Id = t.Description == "__SAVE__" ? "__SAVE__" : t.Id,
                Description = string.IsNullOrEmpty(localized)
                    ? t.Description
                    : localized,
                IsVirtual = t.IsVirtual
            };

            // Only DalnetixTransition carries Code, Order and IconName. Other transitions keep the
            // DTO defaults.
            if (t is DalnetixTransition transition)
            {
                r.Code = transition.Code;
                r.Order = transition.Order;
                r.IconName = transition.IconName;
            }

            if (t.From != null)
            {
                // The lookup key falls back to the transition's Id when the state has no
                // description, but the fallback text is still the state description. For example,
                // with a null From.Description and Id "t1", "t1" is looked up, and if it has no
                // translation, Description stays null.
                var statename = t.From.Description ?? t.Id;
                string localizedFrom = ResourceManager?.Localize(statename, Thread.CurrentThread.CurrentCulture);
                r.From = new StateDto
                {
                    Id = t.From.Id,
                    Description = string.IsNullOrEmpty(localizedFrom)
                        ? t.From.Description
                        : localizedFrom
                };
            }

            if (t.To != null)
            {
                // Same key and fallback rule as for From.
                string statename = t.To.Description ?? t.Id;
                string localizedTo = ResourceManager?.Localize(statename, Thread.CurrentThread.CurrentCulture);
                r.To = new StateDto
                {
                    Id = t.To.Id,
                    Description = string.IsNullOrEmpty(localizedTo)
                        ? t.To.Description
                        : localizedTo
                };
            }

            yield return r;
        }
    }
}
