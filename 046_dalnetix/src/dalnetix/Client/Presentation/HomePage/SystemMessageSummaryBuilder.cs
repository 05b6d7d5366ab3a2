/*
 * Turns the home page's key/value system messages into titled groups of display lines for up to
 * six sections. Build walks the messages once and routes each known key either into a section's
 * line list or, for the ED section, into local variables; unknown keys are ignored. After the
 * loop, the ED lines are assembled only if a period was received, and then only non-empty sections
 * are added, in a fixed order. Lines come from resource templates whose "=?=" and "=??="
 * placeholders are replaced. The boolean given to SystemInfoLine is set for old dates, a close
 * date one day away and a present deleted-entries message.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace dalnetix.Client.Presentation.HomePage;

public static class SystemMessageSummaryBuilder
{
    /// <summary>
    /// Lines in the non-ED sections follow the order in which their messages arrive, and a repeated
    /// count or date key adds another line. For ED keys the later message overwrites the earlier
    /// one instead.
    /// </summary>
    public static IReadOnlyList<SystemInfoGroup> Build(IEnumerable<HomeSystemMessage> messages, DateTime today)
    {
        var edLines = new List<SystemInfoLine>();
        var syncLines = new List<SystemInfoLine>();
        var plannerLines = new List<SystemInfoLine>();
        var contractLines = new List<SystemInfoLine>();
        var targetLines = new List<SystemInfoLine>();
        var urLines = new List<SystemInfoLine>();

        // The ED counts start at "0" so that all six fixed ED lines can be printed once a period
        // is known, even if some counts never arrived.
        string? edPeriod = null;
        var entriesAll = "0";
        var entriesOk = "0";
        var entriesMod = "0";
        var entriesDel = "0";
        var entriesAdd = "0";
        string? closeDate = null;
        string? balance = null;
        var entriesErrorDays = false;

        // A null message sequence is treated as empty, which yields an empty group list.
        foreach (var msg in messages ?? Array.Empty<HomeSystemMessage>())
        {
            var value = msg.Value;
            switch (msg.Key)
            {
                case "ED_LASTREV_PERIOD":
                    // A null value keeps any earlier period rather than clearing it. The close
                    // date below behaves the same way.
                    edPeriod = value ?? edPeriod;
                    break;
                case "ED_ENTRIES_ALL_COUNT":
                    // Unlike the period, a null count resets to "0" even after an earlier value
                    // had been set.
                    entriesAll = value ?? "0";
                    break;
                case "ED_ENTRIES_OK_COUNT":
                    entriesOk = value ?? "0";
                    break;
                case "ED_ENTRIES_MOD_COUNT":
                    entriesMod = value ?? "0";
                    break;
                case "ED_ENTRIES_DEL_COUNT":
                    entriesDel = value ?? "0";
                    // the deleted-entries line is flagged whenever the message exists, even empty
                    entriesErrorDays = value != null;
                    break;
                case "ED_ENTRIES_ADD_COUNT":
                    entriesAdd = value ?? "0";
                    break;
                case "ED_CLOSE_DATE_CURRENT_PERIOD":
                    closeDate = value ?? closeDate;
                    break;
                case "ED_BALANCE":
                    // The balance text is prepared here but is shown only if an ED period is also
                    // present.
                    if (value != null) balance = Fill(Client.Win.SharedStrings.Resources.Strings.ED_BALANCE_LBL, value);
                    break;

                case "SYNCHRO_LAST_DAY":
                    // Passing true suppresses the line when the sync date is today or in the
                    // future, because such dates give zero or negative days.
                    AddDaysAgo(syncLines, value, today,
                        Client.Win.SharedStrings.Resources.Strings.SYNCHRO_LAST_DAY_SINGULAR_LBL,
                        Client.Win.SharedStrings.Resources.Strings.SYNCHRO_LAST_DAY_PLURAL_LBL,
                        Client.Win.SharedStrings.Resources.Strings.SYNCHRO_LAST_DAY_PLURAL_2_LBL, true);
                    break;
                case "SYNCHRO_LAST_DAY_PDA":
                    AddDaysAgo(syncLines, value, today,
                        Client.Win.SharedStrings.Resources.Strings.SYNCHRO_LAST_DAY_PDA_SINGULAR_LBL,
                        Client.Win.SharedStrings.Resources.Strings.SYNCHRO_LAST_DAY_PDA_PLURAL_LBL,
                        Client.Win.SharedStrings.Resources.Strings.SYNCHRO_LAST_DAY_PDA_PLURAL_2_LBL, true);
                    break;
                case "SYNCHRO_DOCTOR_COUNT":
                    AddCount(syncLines, Client.Win.SharedStrings.Resources.Strings.SYNCHRO_DOCTOR_LBL, value);
                    break;
                case "SYNCHRO_INSTITUTION_COUNT":
                    AddCount(syncLines, Client.Win.SharedStrings.Resources.Strings.SYNCHRO_INSTITUTION_LBL, value);
                    break;

                case "PLANNER_LAST_CLOSED_DAY":
                    // The planner passes its plural template for the old-date case as well, so
                    // those lines read the same but are still flagged. It also passes false, so a
                    // closed day of today is shown with "0".
                    AddDaysAgo(plannerLines, value, today,
                        Client.Win.SharedStrings.Resources.Strings.PLANNER_LAST_CLOSED_DAY_SINGULAR_LBL,
                        Client.Win.SharedStrings.Resources.Strings.PLANNER_LAST_CLOSED_DAY_PLURAL_LBL,
                        Client.Win.SharedStrings.Resources.Strings.PLANNER_LAST_CLOSED_DAY_PLURAL_LBL, false);
                    break;
                case "PLANNER_ACTIVITIES_ALL_COUNT":
                    AddCount(plannerLines, Client.Win.SharedStrings.Resources.Strings.PLANNER_ACTIVITIES_ALL_LBL, value);
                    break;
                case "PLANNER_ACTIVITIES_VISIT_COUNT":
                    AddCount(plannerLines, Client.Win.SharedStrings.Resources.Strings.PLANNER_ACTIVITIES_VISIT_LBL, value);
                    break;

                case "CONTRACTS_ALL_COUNT":
                    AddCount(contractLines, Client.Win.SharedStrings.Resources.Strings.CONTRACTS_ALL_LBL, value);
                    break;
                case "CONTRACTS_SENT_COUNT":
                    AddCount(contractLines, Client.Win.SharedStrings.Resources.Strings.CONTRACTS_SENT_LBL, value);
                    break;
                case "CONTRACTS_TOBEAPPROVED_COUNT":
                    AddCount(contractLines, Client.Win.SharedStrings.Resources.Strings.CONTRACTS_TOBEAPPROVED_LBL, value);
                    break;
                case "CONTRACTS_RECEIVED_COUNT":
                    AddCount(contractLines, Client.Win.SharedStrings.Resources.Strings.CONTRACTS_RECEIVED_LBL, value);
                    break;
                case "CONTRACTS_DISCARDED_COUNT":
                    AddCount(contractLines, Client.Win.SharedStrings.Resources.Strings.CONTRACTS_DISCARDED_LBL, value);
                    break;
                case "CONTRACTS_PAID_COUNT":
                    AddCount(contractLines, Client.Win.SharedStrings.Resources.Strings.CONTRACTS_PAID_LBL, value);
                    break;
                case "CONTRACTS_APPROVED_COUNT":
                    AddCount(contractLines, Client.Win.SharedStrings.Resources.Strings.CONTRACTS_APPROVED_LBL, value);
                    break;
                case "CONTRACTS_ACCOUNT_COUNT":
                    AddCount(contractLines, Client.Win.SharedStrings.Resources.Strings.CONTRACTS_ACCOUNT_LBL, value);
                    break;
                case "CONTRACTS_CONCEPT_COUNT":
                    AddCount(contractLines, Client.Win.SharedStrings.Resources.Strings.CONTRACTS_CONCEPT_LBL, value);
                    break;
                case "CONTRACTS_NO_PAID_MY_30DAYS_COUNT":
                    AddCount(contractLines, Client.Win.SharedStrings.Resources.Strings.CONTRACTS_NO_PAID_MY_30DAYS_LBL, value);
                    break;
                case "CONTRACTS_NO_PAID_AREA_30DAYS_COUNT":
                    AddCount(contractLines, Client.Win.SharedStrings.Resources.Strings.CONTRACTS_NO_PAID_AREA_30DAYS_LBL, value);
                    break;

                case "TARGET_DOCTOR_COUNT":
                    AddCount(targetLines, Client.Win.SharedStrings.Resources.Strings.TARGET_DOCTOR_LBL, value);
                    break;

                case "UR_SUBMIT_COUNT":
                    AddCount(urLines, Client.Win.SharedStrings.Resources.Strings.UR_SUBMIT_LBL, value);
                    break;
                case "UR_REJECT_COUNT":
                    AddCount(urLines, Client.Win.SharedStrings.Resources.Strings.UR_REJECT_LBL, value);
                    break;
                case "UR_ACCEPT_COUNT":
                    AddCount(urLines, Client.Win.SharedStrings.Resources.Strings.UR_ACCEPT_LBL, value);
                    break;
                case "UR_NEW_COUNT":
                    AddCount(urLines, Client.Win.SharedStrings.Resources.Strings.UR_NEW_LBL, value);
                    break;
            }
        }

        if (edPeriod != null)
        {
            // The label is trimmed before one space is appended, so exactly one separator precedes
            // the period whatever trailing whitespace the resource holds.
            edLines.Add(new SystemInfoLine(Client.Win.SharedStrings.Resources.Strings.ED_LASTREV_PERIOD_LBL.TrimEnd() + " " + edPeriod, false));
            edLines.Add(new SystemInfoLine(Entry(Client.Win.SharedStrings.Resources.Strings.ED_ENTRIES_ALL_LBL, entriesAll), false));
            edLines.Add(new SystemInfoLine(Entry(Client.Win.SharedStrings.Resources.Strings.ED_ENTRIES_OK_LBL, entriesOk), false));
            edLines.Add(new SystemInfoLine(Entry(Client.Win.SharedStrings.Resources.Strings.ED_ENTRIES_MOD_LBL, entriesMod), false));
            edLines.Add(new SystemInfoLine(Entry(Client.Win.SharedStrings.Resources.Strings.ED_ENTRIES_DEL_LBL, entriesDel), entriesErrorDays));
            edLines.Add(new SystemInfoLine(Entry(Client.Win.SharedStrings.Resources.Strings.ED_ENTRIES_ADD_LBL, entriesAdd), false));

            // The close-date line appears only when the close date is 1 to 5 days ahead. For
            // example, with today the 10th, a close on the 11th gives 1 (singular template,
            // flagged), the 12th gives 2 (plural template) and the 15th gives 5 (PLURAL_2
            // template); an unparsable or past date adds nothing.
            if (TryParseDate(closeDate, out var close))
            {
                var daysBetween = (close.Date - today.Date).TotalDays;
                if (daysBetween > 0 && daysBetween < 6)
                {
                    // "=??=" receives the day count and "=?=" receives the close date in the
                    // current culture's short date format.
                    var message = (daysBetween == 1
                            ? Client.Win.SharedStrings.Resources.Strings.ED_CLOSE_DATE_CURRENT_PERIOD_SINGULAR_LBL
                            : daysBetween < 5
                                ? Client.Win.SharedStrings.Resources.Strings.ED_CLOSE_DATE_CURRENT_PERIOD_PLURAL_LBL
                                : Client.Win.SharedStrings.Resources.Strings.ED_CLOSE_DATE_CURRENT_PERIOD_PLURAL_2_LBL)
                        .Replace("=??=", daysBetween.ToString(CultureInfo.CurrentCulture))
                        .Replace("=?=", close.ToShortDateString());
                    edLines.Add(new SystemInfoLine(message, daysBetween == 1));
                }
            }
            if (balance != null) edLines.Add(new SystemInfoLine(balance, false));
        }

        var groups = new List<SystemInfoGroup>();
        AddGroup(groups, Client.Win.SharedStrings.Resources.Strings.ED_LBL, edLines);
        AddGroup(groups, Client.Win.SharedStrings.Resources.Strings.SYNCHRO_LBL, syncLines);
        AddGroup(groups, Client.Win.SharedStrings.Resources.Strings.PLANNER_LBL, plannerLines);
        AddGroup(groups, Client.Win.SharedStrings.Resources.Strings.CONTRACTS_LBL, contractLines);
        AddGroup(groups, Client.Win.SharedStrings.Resources.Strings.TARGET_LBL, targetLines);
        AddGroup(groups, Client.Win.SharedStrings.Resources.Strings.UR_LBL, urLines);
        return groups;
    }

    private static void AddGroup(List<SystemInfoGroup> groups, string title, List<SystemInfoLine> lines)
    {
        // Sections without lines are dropped entirely, so the result can be empty, and group order
        // never depends on message order.
        if (lines.Count > 0) groups.Add(new SystemInfoGroup(title, lines));
    }

    /// <summary>
    /// Every occurrence of "=?=" in the template is replaced, not just the first.
    /// </summary>
    private static string Fill(string template, string value) => template.Replace("=?=", value);

    /// <summary>
    /// Trailing colons and spaces are removed before ": " is appended. For example, "Label :" with
    /// "12" becomes "Label: 12".
    /// </summary>
    private static string Entry(string label, string value) => label.TrimEnd(':', ' ') + ": " + value;

    private static void AddCount(List<SystemInfoLine> lines, string template, string? value)
    {
        // A present key with a null value adds no line.
        if (value != null) lines.Add(new SystemInfoLine(Fill(template, value), false));
    }

    private static void AddDaysAgo(
        List<SystemInfoLine> lines,
        string? value,
        DateTime today,
        string singular,
        string plural,
        string pluralWarning,
        bool skipToday)
    {
        if (!TryParseDate(value, out var date)) return;
        // Only calendar days are compared. For example, with today the 10th, a date on the 9th
        // gives 1 and the singular template, the 7th gives 3 and the plural template, and the 5th
        // gives 5 and the flagged template.
        var daysAgo = (today.Date - date.Date).TotalDays;
        // Because both values are dates, the difference is a whole number, so it formats without a
        // fractional part, such as "3".
        var days = daysAgo.ToString(CultureInfo.CurrentCulture);

        if (daysAgo == 1)
        {
            lines.Add(new SystemInfoLine(Fill(singular, days), false));
        }
        else if (daysAgo > 4)
        {
            lines.Add(new SystemInfoLine(Fill(pluralWarning, days), true));
        }
        else if (daysAgo > 1 || !skipToday)
        {
            lines.Add(new SystemInfoLine(Fill(plural, days), false));
        }
    }

    private static bool TryParseDate(string? value, out DateTime date)
    {
        date = default;
        // The current culture is tried first and the invariant culture second. A null or
        // unparsable value returns false, and date is then the default value.
        return value != null && (DateTime.TryParse(value, CultureInfo.CurrentCulture, DateTimeStyles.None, out date) ||
            DateTime.TryParse(value, CultureInfo.InvariantCulture, DateTimeStyles.None, out date));
    }
}
