/*
 * Builds the placeholder map for a printed consulting report and hands it, with a Word template,
 * to WordUtil.Print, which writes the output file. BuildDictionaryForReplacements drives every
 * step and fixes their order: it refreshes the household profile from RiskAndPensionsService, then
 * each Fill method writes keys into one shared dictionary. Some sections read that profile, others
 * a flat key-to-text map of the institution's dynamic fields, and the risk, pension and
 * adult-income parts read the RiskAndPensions singleton. Repeating sections fill numbered slots
 * from 1 and pad unused slots up to a fixed count with empty strings.
 */
using Dalnetix.Consulting.Business;
using Dalnetix.Consulting.Business.RisksAndPensions;
using Dalnetix.Consulting.Presentation.RisksAndPensions;
using TelsaVio.Core.Objects;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using welvolor.dalnetix.Client.Win.Base.Services;
using static Dalnetix.Consulting.Presentation.RisksAndPensions.RiskAndPensions;

namespace Dalnetix.Consulting.Presentation.Print
{
    public partial class PrintConsulting
    {
        /// <summary>
        /// Writes the report for one consulting view model to filePath, as PDF when pdf is true,
        /// using the template bytes or path held by printTemplateModel.
        /// </summary>
        public void Print(PrintTemplateModel printTemplateModel, ConsultingViewModel model, bool pdf,
            string filePath, bool includeSeed = false)
        {
            var replacements = BuildDictionaryForReplacements(model);

            // The final flag is true only when the target path ends in ".docx", compared
            // case-insensitively, so "Report.DOCX" also sets it.
            WordUtil.Print(true, pdf, replacements, printTemplateModel.Template, filePath, null, null,
                filePath.EndsWith(".docx", StringComparison.InvariantCultureIgnoreCase));
        }

        /// <summary>
        /// Returns template key to value; values are mostly strings, and a few are ints or nullable
        /// ints. The order of the calls matters: profiles are refreshed before any section reads
        /// them, and the investment total is built up across three steps before it is written.
        /// </summary>
        private Dictionary<string, object> BuildDictionaryForReplacements(ConsultingViewModel model)
        {
            var result = new Dictionary<string, object>();

            result["CLIENT_PRINTNAME"] = model.HouseholdMember.Person.PrintName;
            PhoneAndEmail(result, "CLIENT", model.HouseholdMember.Person);
            this.FillConsultantData(result, model.Household);
            this.FillClients(model, result);

            // One profile object for the whole household, keyed by the institution id; the adult,
            // household and children sections all read from it.
            var hhp = RiskAndPensionsService.Instance.GetHouseholdProfile(model.Household.Institution.Id);


            // Reloads the household profile and each person's profile so the sections below print
            // current values rather than cached ones.
            RefreshProfiles(hhp);

            FillAdultsProfiles(hhp, model, result);
            FillHouseholdData(hhp, model, result);
            FillHouseholdRisks(hhp, model, result);
            FillChildrenRisks(hhp, model, result);

            // A flat map from dynamic field key to its raw text. It feeds the property,
            // investment, vehicle and liability sections; a key missing from it reads as an empty
            // string.
            var profiles = DynFldItemBO.ListValuesForOwner(model.Household.Institution.Id);

            FillRealities(profiles, hhp, model, result);

            // The running investment total starts from the reserve amount. For example, reserve
            // 100000, one child goal of 200000 and one linked goal of 50000 give INV_TOTAL 350000,
            // formatted with N0.
            double totalInv = this.GetMoney(this.GetString(profiles, "SPORINV_ZR_VYSE"));

            // Formatted before the child and goal amounts are added, so INV_RESERVE shows the
            // reserve alone.
            result["INV_RESERVE"] = this.GetMoney(totalInv);
            result["INV_SAVINGACCOUNT"] = this.GetString(profiles, "SPORINV_ZR_SPOR_UCET");

            // Adds the capital of each child who wants saving to totalInv through the ref
            // parameter.
            FillChildrenInv(result, hhp, ref totalInv);

            // Adds the capital of each non-empty linked goal to totalInv, after the children's
            // capital.
            FllInv(result, hhp, profiles, ref totalInv);

            result["INV_TOTAL"] = this.GetMoney(totalInv);

            FillHouseholdPensions(hhp, model, result);

            FillRealityProtection(profiles, hhp, model, result);
            FillVehicleProtection(profiles, hhp, model, result);
            FilPersonalProtection(profiles, hhp, model, result);

            return result;
        }

        /// <summary>
        /// Refreshes the household-level profile first and then every person's own profile.
        /// </summary>
        private static void RefreshProfiles(HouseholdDfProfile hhp)
        {
            hhp.RefreshProfile();

            foreach (var p in hhp.Persons)
            {
                p.Profile.RefreshProfile();
            }
        }

        /// <summary>
        /// Copies four liability answers through unchanged under keys with the same names; a field
        /// absent from the map prints as an empty string.
        /// </summary>
        private void FilPersonalProtection(Dictionary<string, string> profiles, HouseholdDfProfile hhp,
            ConsultingViewModel model, Dictionary<string, object> result)
        {
            result["OCHRANA_ODPOVEDNOST_OBCAN"] = GetString(profiles, "OCHRANA_ODPOVEDNOST_OBCAN");
            result["OCHRANA_ODPOVEDNOST_DRZBA"] = GetString(profiles, "OCHRANA_ODPOVEDNOST_DRZBA");
            result["OCHRANA_ODPOVEDNOST_ZAMZAM"] = GetString(profiles, "OCHRANA_ODPOVEDNOST_ZAMZAM");
            result["OCHRANA_ODPOVEDNOST_PRAVNIOCHR"] = GetString(profiles, "OCHRANA_ODPOVEDNOST_PRAVNIOCHR");
        }

        /// <summary>
        /// Fills up to three vehicle rows (VPR1..VPR3), with cars before motorcycles, and then
        /// clears the rows left unused.
        /// </summary>
        private void FillVehicleProtection(Dictionary<string, string> profiles, HouseholdDfProfile hhp,
            ConsultingViewModel model, Dictionary<string, object> result)
        {
            int i = 1;
            double total = 0;

            FillVehicleProtection(profiles, result, "AUTO", "Auto", ref i, ref total);
            FillVehicleProtection(profiles, result, "MOTORKA", "Motocykl", ref i, ref total);

            // Clears every slot from the next free index up to 3. With one car and no motorcycle,
            // i is 2, so rows 2 and 3 get empty strings.
            for (int j = i; j <= 3; j++)
            {
                result[$"VPR{j}_TYPE"] = result[$"VPR{j}_VTYPE"] = result[$"VPR{j}_PLATE"] =
                result[$"VPR{j}_FOREIGN"] = result[$"VPR{j}_MANDATORY"] = result[$"VPR{j}_VALUE"] =
                    result[$"VPR{j}_INSURE"] = string.Empty;
            }
        }

        /// <summary>
        /// Checks the three numbered source slots for one vehicle kind. A slot counts only when its
        /// plate field is non-blank, and rows are written at outIndex, which is shared across
        /// kinds, so output rows stay packed.
        /// </summary>
        private void FillVehicleProtection(Dictionary<string, string> profiles, Dictionary<string, object> result, string key, string type, ref int outIndex, ref double total)
        {
            for (int i = 1; i <= 3; i++)
            {
                var plate = this.GetString(profiles, $"OSOBA_{key}{i}_ZNACKA");

                // A blank plate means the slot is unused, so the remaining fields of that slot are
                // not read.
                if (string.IsNullOrWhiteSpace(plate))
                {
                    continue;
                }

                // Rows beyond the third are dropped. Two cars and two motorcycles print the two
                // cars and then only the first motorcycle.
                if(outIndex <= 3 ) {
                  result[$"VPR{outIndex}_TYPE"] = type;
                  result[$"VPR{outIndex}_VALUE"] = this.GetMoney(this.GetString(profiles, $"OCHRANA_{key}{i}_HODNOTA"));
                  result[$"VPR{outIndex}_PLATE"] = plate;
                  result[$"VPR{outIndex}_VTYPE"] = this.GetString(profiles, $"OSOBA_{key}{i}_TYP");
                  result[$"VPR{outIndex}_FOREIGN"] = this.GetString(profiles, $"OCHRANA_{key}{i}_ZAHRANICI");
                  result[$"VPR{outIndex}_MANDATORY"] = this.GetString(profiles, $"OCHRANA_{key}{i}_ZAKPOV");
                  // The risks field holds pipe-separated choices; "a|b" prints as "a, b".
                  result[$"VPR{outIndex}_INSURE"] = this.GetString(profiles, $"OCHRANA_{key}{i}_RIZIKA").Replace("|", ", ");
                  outIndex++;
                }
            }
        }

        /// <summary>
        /// Writes one column per child in hhp.Children, in that order, up to five columns. A child
        /// counts toward the total only when SPORINV_PD_CHCI trims and lowercases to "ano".
        /// </summary>
        private void FillChildrenInv(Dictionary<string, object> result, HouseholdDfProfile hhp, ref double totalInv)
        {
            int i = 1;
            double targetCapital;

            // i advances for every child, including children who do not want saving, so the column
            // positions follow the child's position in the list.
            foreach (var p in hhp.Children)
            {
                // The null-conditional lets a missing answer fall through to the "-" branch
                // instead of throwing.
                if (p.Profile.GetString("SPORINV_PD_CHCI")?.Trim().ToLowerInvariant() == "ano")
                {
                    targetCapital = this.GetMoney(p.Profile.GetString("SPORINV_PD_CIL_KAPITAL"));

                    // The parsed amount is formatted again, so unparseable text prints as 0.
                    result[$"CH{i}_TARGETCAPITAL"] = this.GetMoney(targetCapital);
                    result[$"CH{i}_TARGETAGE"] = p.Profile.GetInt("SPORINV_PD_V_KOLIKA_LETECH");

                    totalInv += targetCapital;
                }
                else
                {
                    // A child without a saving goal prints a dash in both of its columns, unlike
                    // the padded columns after the last child, which stay empty.
                    result[$"CH{i}_TARGETCAPITAL"] = result[$"CH{i}_TARGETAGE"] = "-";
                }

                i++;
            }

            // Padding only adds columns up to five. With two children, columns 3 to 5 get empty
            // strings.
            for (int j = i; j <= 5; j++)
            {
                result[$"CH{j}_TARGETCAPITAL"] = result[$"CH{j}_TARGETAGE"] = string.Empty;
            }
        }

        /// <summary>
        /// Packs the three linked-goal source slots into output slots without gaps. If slot 1 is
        /// blank and slot 2 names a goal, that goal prints as SPORINV_VAZCIL1.
        /// </summary>
        private void FllInv(Dictionary<string, object> result, HouseholdDfProfile hhp, Dictionary<string, string> profiles, ref double totalInv)
        {
            int outIndex = 1;

            for (int i = 1; i <= 3; i++)
            {
                var target = this.GetString(profiles, $"SPORINV_VAZCIL{i}_CO");

                // A slot is used only when its description is non-blank; its capital and date are
                // ignored otherwise.
                if (!string.IsNullOrWhiteSpace(target))
                {
                    result[$"SPORINV_VAZCIL{outIndex}_CO"] = target;

                    var targetCapital = this.GetString(profiles, $"SPORINV_VAZCIL{i}_KAPITAL");

                    // Falls back to the _KAPITAL_1 field when the main capital field is blank.
                    if (string.IsNullOrWhiteSpace(targetCapital))
                    {
                        targetCapital = this.GetString(profiles, $"SPORINV_VAZCIL{i}_KAPITAL_1");
                    }

                    var capital = this.GetMoney(targetCapital);
                    result[$"SPORINV_VAZCIL{outIndex}_KAPITAL"] = this.GetMoney(capital);
                    // The date text is parsed with the current culture; empty or unparseable text
                    // prints as "-".
                    result[$"SPORINV_VAZCIL{outIndex}_KDY"] =
                        this.GetDate(GetString(profiles, $"SPORINV_VAZCIL{i}_KDY"));

                    // The parsed capital, which is 0 when unparseable, adds to the running
                    // investment total.
                    totalInv += capital;

                    outIndex++;
                }
            }

            // Clears the output slots after the last packed goal, up to 3.
            for (int j = outIndex; j <= 3; j++)
            {
                result[$"SPORINV_VAZCIL{j}_CO"] = result[$"SPORINV_VAZCIL{j}_KAPITAL"] = result[$"SPORINV_VAZCIL{j}_KDY"] =
                    string.Empty;
            }

            result["SHRNUTI_POZNAMKA_INVESTICE_SPORENI"] = GetString(profiles, "SHRNUTI_POZNAMKA_INVESTICE_SPORENI");
        }

        /// <summary>
        /// Fills up to three property-protection rows from flats, then houses, then recreational
        /// buildings, and clears the rest. The total is accumulated by the row writer and is not
        /// written to the result here.
        /// </summary>
        private void FillRealityProtection(Dictionary<string, string> profiles, HouseholdDfProfile hhp, ConsultingViewModel model,
            Dictionary<string, object> result)
        {
            int outIndex = 1;

            double total = 0;

            FillRealityProtection(profiles, result, "BYT", "Byt", ref outIndex, ref total);
            FillRealityProtection(profiles, result, "RD", "Rodinný dům", ref outIndex, ref total);
            FillRealityProtection(profiles, result, "REKROBJEKT", "Rekreační objekt", ref outIndex, ref total);

            // The padding covers every RPR column the row writer sets, so the template never shows
            // values left over for an unused row.
            for (int j = outIndex; j <= 3 ; j++)
            {
                result[$"RPR{j}_TYPE"] = result[$"RPR{j}_VALUE"] =
                    result[$"RPR{j}_STREET"] = result[$"RPR{j}_CITY"] = result[$"RPR{j}_OTHER"] =
                    result[$"RPR{j}_BASEMENT"] = result[$"RPR{j}_1FLOOR"] = result[$"RPR{j}_2FLOOR"] =
                    result[$"RPR{j}_AREA"] = result[$"RPR{j}_ATTIC"] = result[$"RPR{j}_HOUSEHOLDVALUE"] =
                    result[$"RPR{j}_OTHERVALUE"] = result[$"RPR{j}_INSURED"] = result[$"RPR{j}_INSUREDHOUSEHOLD"] =
                        string.Empty;
            }
            result["RPR_NOTE"] = GetString(profiles, "SHRNUTI_POZNAMKA_OCHRANA_MAJETKU");
        }

        /// <summary>
        /// One row per owned property of the kind (the same "ano" answer FillReality reads), at most
        /// three rows in all; its value is the property's value, and the address, floor areas,
        /// household value and insured amounts are read from the kind's OCHRANA_ fields, named like
        /// the vehicle rows' (OCHRANA_{key}{i}_...). Every value counts toward the total, printed
        /// row or not.
        /// </summary>
        private void FillRealityProtection(Dictionary<string, string> profiles, Dictionary<string, object> result,
            string key, string type, ref int outIndex, ref double total)
        {
            for (int i = 1; i <= 3; i++)
            {
                if (this.GetString(profiles, $"BYDLENI_MAM_{key}{i}").Trim().ToLowerInvariant() != "ano")
                {
                    continue;
                }

                var value = this.GetMoney(this.GetString(profiles, $"BYDLENI_MAM_{key}{i}_HODNOTA_NEM"));
                total += value;

                if (outIndex <= 3)
                {
                    result[$"RPR{outIndex}_TYPE"] = type;
                    result[$"RPR{outIndex}_VALUE"] = this.GetMoney(value);
                    result[$"RPR{outIndex}_STREET"] = this.GetString(profiles, $"OCHRANA_{key}{i}_ULICE");
                    result[$"RPR{outIndex}_CITY"] = this.GetString(profiles, $"OCHRANA_{key}{i}_OBEC");
                    result[$"RPR{outIndex}_OTHER"] = this.GetString(profiles, $"OCHRANA_{key}{i}_OSTATNI");
                    result[$"RPR{outIndex}_BASEMENT"] = this.GetString(profiles, $"OCHRANA_{key}{i}_SUTEREN");
                    result[$"RPR{outIndex}_1FLOOR"] = this.GetString(profiles, $"OCHRANA_{key}{i}_1NP");
                    result[$"RPR{outIndex}_2FLOOR"] = this.GetString(profiles, $"OCHRANA_{key}{i}_2NP");
                    result[$"RPR{outIndex}_AREA"] = this.GetString(profiles, $"OCHRANA_{key}{i}_PLOCHA");
                    result[$"RPR{outIndex}_ATTIC"] = this.GetString(profiles, $"OCHRANA_{key}{i}_PODKROVI");
                    // The field is parsed to a number and formatted again, so "12345.6" prints
                    // rounded with grouping, and text that does not parse prints as 0.
                    result[$"RPR{outIndex}_HOUSEHOLDVALUE"] = this.GetMoney(this.GetMoney(this.GetString(profiles, $"OCHRANA_{key}{i}_HODNOTA_DOMACNOST")));
                    result[$"RPR{outIndex}_OTHERVALUE"] = this.GetMoney(this.GetMoney(this.GetString(profiles, $"OCHRANA_{key}{i}_HODNOTA_OSTATNI")));
                    result[$"RPR{outIndex}_INSURED"] = this.GetString(profiles, $"OCHRANA_{key}{i}_POJISTENO");
                    result[$"RPR{outIndex}_INSUREDHOUSEHOLD"] = this.GetString(profiles, $"OCHRANA_{key}{i}_POJISTENA_DOMACNOST");

                    outIndex++;
                }
            }
        }

        /// <summary>
        /// Fills two tables from the dynamic fields: owned property (REAL1..5, with REAL_TOTAL) and
        /// planned property (RPL1..5, with RPL_TOTAL). Each table reuses the same index and total
        /// variables, which are reset in between.
        /// </summary>
        private void FillRealities(Dictionary<string, string> profiles, HouseholdDfProfile hhp, ConsultingViewModel model,
            Dictionary<string, object> result)
        {
            int outIndex = 1;

            double total = 0;

            FillReality(profiles, result, "BYT", "Byt", ref outIndex, ref total);
            FillReality(profiles, result, "POZEMEK", "Pozemek", ref outIndex, ref total);
            FillReality(profiles, result, "RD", "Rodinný dům", ref outIndex, ref total);
            FillReality(profiles, result, "BYTDUM", "Bytový dům", ref outIndex, ref total);
            FillReality(profiles, result, "KOMEROBJEKT", "Komerční objekt", ref outIndex, ref total);
            FillReality(profiles, result, "REKROBJEKT", "Rekreační objekt", ref outIndex, ref total);

            // Clears the owned-property rows that were not filled, up to 5.
            for (int i = outIndex; i <= 5; i++)
            {
                result[$"REAL{i}_TYPE"] = result[$"REAL{i}_VALUE"] = result[$"REAL{i}_USAGE"] =
                    result[$"REAL{i}_FINANCE"] = string.Empty;
            }

            // The total includes every owned property marked "ano", even those past the fifth row
            // that are not printed.
            result["REAL_TOTAL"] = this.GetMoney(total);

            // The reset makes the plan table start at row 1 and keeps owned values out of
            // RPL_TOTAL.
            outIndex = 1;
            total = 0;

            FillRealityPlan(profiles, result, "BYT", "Byt", ref outIndex, ref total);
            FillRealityPlan(profiles, result, "BYTDUM", "Bytový dům", ref outIndex, ref total);
            FillRealityPlan(profiles, result, "KOMEROBJEKT", "Komerční objekt", ref outIndex, ref total);
            FillRealityPlan(profiles, result, "POZEMEK", "Pozemek", ref outIndex, ref total);
            FillRealityPlan(profiles, result, "RD", "Rodinný dům", ref outIndex, ref total);
            FillRealityPlan(profiles, result, "REKMODER", "Rekonstrukce / modernizace", ref outIndex, ref total);
            FillRealityPlan(profiles, result, "REKROBJEKT", "Rekreační objekt", ref outIndex, ref total);

            for (int i = outIndex; i <= 5; i++)
            {
                result[$"RPL{i}_TYPE"] = result[$"RPL{i}_VALUE"] = result[$"RPL{i}_WHEN"] =
                    result[$"RPL{i}_USAGE"] = result[$"RPL{i}_FINANCE"] = string.Empty;
            }
            result["RPL_TOTAL"] = this.GetMoney(total);

            // INV_NOTE is taken from the SHRNUTI_POZNAMKA_UVERY field.
            result["INV_NOTE"] = GetString(profiles, "SHRNUTI_POZNAMKA_UVERY");
        }

        /// <summary>
        /// Scans the three numbered slots of one property kind. Each slot marked "ano", after
        /// trimming and lowercasing, adds its value to total, and gets a row while rows 1 to 5 are
        /// still free.
        /// </summary>
        private void FillReality(Dictionary<string, string> profiles, Dictionary<string, object> result,
            string key, string type, ref int outIndex, ref double total)
        {
            for (int i = 1; i <= 3; i++)
            {
                if (this.GetString(profiles, $"BYDLENI_MAM_{key}{i}").Trim().ToLowerInvariant() == "ano")
                {
                    var value = this.GetMoney(this.GetString(profiles, $"BYDLENI_MAM_{key}{i}_HODNOTA_NEM"));

                    // The total is added before the row limit is checked, so a sixth property
                    // still counts in REAL_TOTAL.
                    total += value;

                    // Kinds are called in a fixed order, so with six owned flats and houses the
                    // flats fill the rows first and a house may be left out.
                    if (outIndex <= 5) {
                      result[$"REAL{outIndex}_TYPE"] = type;
                      result[$"REAL{outIndex}_VALUE"] = this.GetMoney(value);
                      result[$"REAL{outIndex}_USAGE"] = this.GetString(profiles, $"BYDLENI_MAM_{key}{i}_VYUZITI_NEM");
                      // Pipe-separated loan types print comma-separated.
                      result[$"REAL{outIndex}_FINANCE"] = this.GetString(profiles, $"BYDLENI_MAM_{key}{i}_TYP_UVERU").Replace("|", ", ");

                      outIndex++;
                    }
                }
            }
        }

        /// <summary>
        /// Same pattern as FillReality, but it reads the BYDLENI_PLAN_ fields: the total
        /// investment, date, use and financing of each planned property marked "ano".
        /// </summary>
        private void FillRealityPlan(Dictionary<string, string> profiles, Dictionary<string, object> result,
            string key, string type, ref int outIndex, ref double total)
        {
            for (int i = 1; i <= 3; i++)
            {
                if (this.GetString(profiles, $"BYDLENI_PLAN_{key}{i}").Trim().ToLowerInvariant() == "ano")
                {
                    // A plan whose investment text does not parse contributes 0 to RPL_TOTAL but
                    // still gets a row.
                    var value = this.GetMoney(this.GetString(profiles, $"BYDLENI_PLAN_{key}{i}_CELK_INV"));

                    total += value;

                    if (outIndex <= 5) {
                      result[$"RPL{outIndex}_TYPE"] = type;
                      // Goes through GetDate(string), so an empty or unparseable date prints as
                      // "-".
                      result[$"RPL{outIndex}_WHEN"] = this.GetDate(GetString(profiles, $"BYDLENI_PLAN_{key}{i}_KDY"));
                      result[$"RPL{outIndex}_USAGE"] = this.GetString(profiles, $"BYDLENI_PLAN_{key}{i}_VYUZITI_INV").Replace("|", ", ");
                      result[$"RPL{outIndex}_VALUE"] = this.GetMoney(value);
                      result[$"RPL{outIndex}_FINANCE"] = this.GetString(profiles, $"BYDLENI_PLAN_{key}{i}_ZPUSOB_FIN").Replace("|", ", ");

                      outIndex++;
                    }
                }
            }
        }

        /// <summary>
        /// Parses with the current culture and prints the short date form of that culture; any
        /// failure, including empty text, gives "-".
        /// </summary>
        private string GetDate(string v)
        {
            if (DateTime.TryParse(v, out var result))
            {
                return result.ToShortDateString();
            }

            return "-";
        }

        /// <summary>
        /// Same output form for an already typed date; a missing date prints as "-".
        /// </summary>
        private string GetDate(DateTime? date)
        {
            if (date.HasValue)
            {
                return date.Value.ToShortDateString();
            }
            return "-";
        }

        /// <summary>
        /// Missing keys read as an empty string, so callers can call Trim and Replace on the result
        /// without checking it.
        /// </summary>
        private string GetString(Dictionary<string, string> profiles, string key)
        {
            if (profiles.TryGetValue(key, out var result))
            {
                return result;
            }
            return string.Empty;
        }

        /// <summary>
        /// Writes up to five child risk columns in the order of the singleton's RiskChildren list,
        /// and pads the remaining columns through the null branch.
        /// </summary>
        private void FillChildrenRisks(HouseholdDfProfile hhp, ConsultingViewModel model, Dictionary<string, object> result)
        {
            var i = 1;

            foreach (var child in RiskAndPensions.Instance.RiskChildren)
            {
                FillChildRisks(child, result, i++);
            }

            // Padding passes null, which makes every key for that index an empty string instead of
            // "Ne".
            for (int j = i; j <= 5; j++)
            {
                FillChildRisks(null, result, j);
            }
        }

        /// <summary>
        /// Writes the child's name and five yes/no risk answers under CH{index}_ and CR{index}_
        /// keys; a null child blanks all of them.
        /// </summary>
        private void FillChildRisks(RiskChild risk, Dictionary<string, object> result, int index)
        {
            result[$"CH{index}_PRINTNAME"] = risk != null ? risk.Person.PrintName : String.Empty;

            FillChildRisk(risk, result, index, "RIZIKA_URAZ_TRVALE_NASLEDKY");
            FillChildRisk(risk, result, index, "RIZIKA_URAZ_DROBNY_URAZ");
            FillChildRisk(risk, result, index, "RIZIKA_URAZ_DELSI_DOBA_LECENI");
            FillChildRisk(risk, result, index, "RIZIKA_VAZNA_ONEMOCNENI");
            FillChildRisk(risk, result, index, "RIZIKA_POBYT_V_NEMOCNICI");
        }

        private void FillChildRisk(RiskChild risk, Dictionary<string, object> result, int index, string key)
        {
            // Keys look like CR2_RIZIKA_VAZNA_ONEMOCNENI, with the profile key embedded, and print
            // "Ano" or "Ne".
            result[$"CR{index}_{key}"] = risk != null ? this.GetYesNo(risk.PersonWithProfile.Profile.GetBool(key)) : String.Empty;
        }

        /// <summary>
        /// Chooses which pensions fill slots 1 and 2, then writes the pension note and the summed
        /// shortfall.
        /// </summary>
        private void FillHouseholdPensions(HouseholdDfProfile hhp, ConsultingViewModel model, Dictionary<string, object> result)
        {
            Pension p1 = null, p2 = null;

            // When Pension1 is absent, Pension2 moves into slot 1 and slot 2 is cleared, so a lone
            // pension always prints in the first slot.
            if (RiskAndPensions.Instance.Pension1 != null)
            {
                p1 = RiskAndPensions.Instance.Pension1;
                p2 = RiskAndPensions.Instance.Pension2;
            }
            else
            {
                p1 = RiskAndPensions.Instance.Pension2;
            }

            double totalLacks = 0;

            FillPersonPension(p1, result, 1, ref totalLacks);
            FillPersonPension(p2, result, 2, ref totalLacks);

            result["SHRNUTI_POZNAMKA_PENZE"] = hhp.GetString("SHRNUTI_POZNAMKA_PENZE");

            // Sums LacksPension over the pensions that are present. For example, shortfalls of
            // 3000 and 1500 print as 4500 with grouping.
            result["P_REQCAPITAL"] = this.GetMoney(totalLacks);

        }

        /// <summary>
        /// Writes one person's pension columns under P{index}_ keys and adds their shortfall to the
        /// caller's running total.
        /// </summary>
        private void FillPersonPension(Pension pension, Dictionary<string, object> result, int index, ref double totalLacks)
        {
            if (pension != null)
            {
                result[$"P{index}_INCOME"] = GetMoney(pension.Income1);
                result[$"P{index}_PENSIONAGE"] = pension.PensionAge;
                result[$"P{index}_PENSION"] = GetMoney(pension.PensionValue);
                result[$"P{index}_PREPENSION"] = GetMoney(pension.EarlyPensionValue);
                result[$"P{index}_PREPENSIONYEARS"] = pension.EarlyPensionYears;
                result[$"P{index}_PENSIONREQ"] = GetMoney(pension.RequiredPensionValue);
                result[$"P{index}_LACKSPENSION"] = GetMoney(pension.LacksPension);

                // Only present pensions add to the total; a null slot adds nothing.
                totalLacks += pension.LacksPension;
            }
            else
            {
                result[$"P{index}_PENSIONREQ"] = result[$"P{index}_LACKSPENSION"] = result[$"P{index}_PENSION"] =
                    result[$"P{index}_PREPENSION"] = result[$"P{index}_PENSIONAGE"] = result[$"P{index}_INCOME"] =
                        string.Empty;
            }
        }

        /// <summary>
        /// Chooses the adult risk models for slots 1 and 2 and the household expense figure.
        /// Two-person data from Risk2 is used when its first person is set; otherwise the
        /// single-person Risk1 fills slot 1 alone.
        /// </summary>
        private void FillHouseholdRisks(HouseholdDfProfile hhp, ConsultingViewModel model, Dictionary<string, object> result)
        {
            Risk1 p1 = null;
            Risk1 p2 = null;

            // Instance is RiskAndPensions.Instance through the static import; Risk2 and its
            // PersonRisk1 are dereferenced without null checks.
            if (Instance.Risk2.PersonRisk1.Person != null)
            {
                p1 = RiskAndPensions.Instance.Risk2.PersonRisk1;
                p2 = RiskAndPensions.Instance.Risk2.PersonRisk2;

                // In the two-person case, expenses are taken from the first person's risk model
                // only.
                result["R_EXPENSE"] = GetMoney(p1.Expenses);
            }
            else
            {
                p1 = RiskAndPensions.Instance.Risk1;

                result["R_EXPENSE"] = GetMoney(RiskAndPensions.Instance.Risk1.Expenses);
            }

            FillPersonRisks(p1, result, 1);
            FillPersonRisks(p2, result, 2);
        }

        /// <summary>
        /// Writes numeric risk figures, formatted with N0 where they are money, under R{index}_
        /// keys, followed by one yes/no per listed risk key and the disability degree text. A null
        /// risk blanks every key.
        /// </summary>
        private void FillPersonRisks(Risk1 risk, Dictionary<string, object> result, int index)
        {
            if (risk != null)
            {
                result[$"R{index}_INCOME"] = GetMoney(risk.Income1);
                result[$"R{index}_INCOMETOSECURE"] = GetMoney(risk.IncomeToSecure);
                result[$"R{index}_LACKSINCASEOFDEATH"] = GetMoney(risk.LacksInCaseOfDeath);
                result[$"R{index}_ORPHANPENSION"] = GetMoney(risk.OrphanPensionByState);
                result[$"R{index}_DISABILITYPENSION"] = GetMoney(risk.DisabilityPensionByState);
                result[$"R{index}_LACKMONTHLY"] = GetMoney(risk.LacksMonthly);
                result[$"R{index}_LACKSYEARLYTILLPENSION"] = GetMoney(risk.LacksYearlyTillPension);
                result[$"R{index}_INCAPACITY"] = GetMoney(risk.IncapacityByState);
                result[$"R{index}_LACKSDAILY"] = GetMoney(risk.LacksDaily);
                result[$"R{index}_LACKSDAILYHOSP"] = GetMoney(risk.LacksIncludingHospitalization);
                result[$"R{index}_LACKSYEARLY2"] = GetMoney(risk.LacksYearly2);
                result[$"R{index}_YEARSOFLACKINCASEOFDEATH"] = risk.YearsOfLackInCaseOfDeath;
                result[$"R{index}_DISABILITYDEGREE"] = risk.DisabilityDegree;
                result[$"R{index}_CONSIDERRENT"] = this.GetYesNo(risk.IsRentIncomeConsidered);
            }
            else
            {
                result[$"R{index}_INCOME"] = result[$"R{index}_INCOMETOSECURE"] =
                    result[$"R{index}_LACKSINCASEOFDEATH"] = result[$"R{index}_ORPHANPENSION"] =
                    result[$"R{index}_DISABILITYPENSION"] = result[$"R{index}_LACKMONTHLY"] =
                    result[$"R{index}_LACKSYEARLYTILLPENSION"] = result[$"R{index}_INCAPACITY"] =
                    result[$"R{index}_LACKSDAILY"] = result[$"R{index}_LACKSDAILYHOSP"] =
                    result[$"R{index}_LACKSYEARLY2"] = result[$"R{index}_YEARSOFLACKINCASEOFDEATH"] =
                    result[$"R{index}_DISABILITYDEGREE"] = result[$"R{index}_CONSIDERRENT"] = String.Empty;
            }

            // Each call writes R{index}_{key}, for example R1_RIZIKA_SMRT_NEMOC, from the person's
            // profile boolean.
            FillAdultRisk(risk, result, index, "RIZIKA_SMRT_NEMOC");
            FillAdultRisk(risk, result, index, "RIZIKA_SMRT_ÚRAZ");
            FillAdultRisk(risk, result, index, "RIZIKA_SMRT_DOPRAVNI_NEHODA");
            FillAdultRisk(risk, result, index, "RIZIKA_INVALIDITA_NEMOC");
            FillAdultRisk(risk, result, index, "RIZIKA_INVALIDITA_URAZ");
            FillAdultRisk(risk, result, index, "RIZIKA_PRACNESCH_3TYDEN");
            FillAdultRisk(risk, result, index, "RIZIKA_PRACNESCH_1MESIC");
            FillAdultRisk(risk, result, index, "RIZIKA_PRACNESCH_2MESIC");
            FillAdultRisk(risk, result, index, "RIZIKA_PRACNESCH_RIZIKTEHU");
            FillAdultRisk(risk, result, index, "RIZIKA_URAZ_TRVALE_NASLEDKY");
            FillAdultRisk(risk, result, index, "RIZIKA_URAZ_DROBNY_URAZ");
            FillAdultRisk(risk, result, index, "RIZIKA_URAZ_DELSI_DOBA_LECENI");
            FillAdultRisk(risk, result, index, "RIZIKA_VAZNA_ONEMOCNENI");
            FillAdultRisk(risk, result, index, "RIZIKA_POBYT_V_NEMOCNICI");

            FillAdultRisk(risk, result, index, "SHRNUTI_POZNAMKA_ZDRAVOTNI_RIZIKA");

            // Printed as the raw profile text, not as yes/no.
            result["R" + index + "_" + "RIZIKA_INVALIDITA_STUPEN"] =
                risk != null ? risk.PersonWithProfile.Profile.GetString("RIZIKA_INVALIDITA_STUPEN") : string.Empty;
        }
        private void FillAdultRisk(Risk1 risk, Dictionary<string, object> result, int index, string key)
        {
            // Keys are built by concatenation rather than interpolation, which gives the same
            // R{index}_{key} form as the other risk keys.
            result["R" + index + "_" + key] = risk != null ? this.GetYesNo(risk.PersonWithProfile.Profile.GetBool(key)) : String.Empty;
        }

        /// <summary>
        /// Writes household expense lines as H_ keys together with the derived totals.
        /// </summary>
        private void FillHouseholdData(HouseholdDfProfile hhp, ConsultingViewModel model, Dictionary<string, object> result)
        {
            SetSum(hhp, model, result, "OSOBY_VYZIVNE");
            SetSum(hhp, model, result, "OSOBY_AUTO");
            SetSum(hhp, model, result, "OSOBY_SKOLNE");
            SetSum(hhp, model, result, "OSOBY_JIDLO");
            SetSum(hhp, model, result, "OSOBY_BYDLENI");
            SetSum(hhp, model, result, "OSOBY_SPLATKY_UVERU");
            SetSum(hhp, model, result, "OSOBY_OSTATNI");
            SetSum(hhp, model, result, "OSOBY_TEL");
            SetSum(hhp, model, result, "OSOBY_KOURENI");

            result["H_OSOBY_VANOCE"] = GetMoney(hhp.Christmas);
            result["H_EXPENSES"] = GetMoney(hhp.TotalExpenses);
            result["H_OUTSTANDINGLOANANDCREDIT"] = GetMoney(hhp.OutstandingLoanAndCredit);
            // The monthly surplus is income minus total expenses; 50000 income and 42000 expenses
            // print as 8000 with grouping, and a deficit prints as negative.
            result["H_MONTHLYRES"] = GetMoney(hhp.Income - hhp.TotalExpenses);
        }

        /// <summary>
        /// Prefixes the profile key with "H_"; a missing integer becomes 0 and prints "0", not an
        /// empty string.
        /// </summary>
        private void SetSum(HouseholdDfProfile hhp, ConsultingViewModel model, Dictionary<string, object> result, string key)
        {
            result["H_" + key] = GetMoney(hhp.GetInt(key) ?? 0);
        }

        /// <summary>
        /// Writes the adult columns A1 and A2 together with the combined reserves and income, but
        /// only when the household has one or two adults; otherwise no A keys are written at all.
        /// </summary>
        private void FillAdultsProfiles(HouseholdDfProfile hhp, ConsultingViewModel model,
            Dictionary<string, object> result)
        {
            if (hhp.Adults.Count <= 2 && hhp.Adults.Count >= 1)
            {
                var i = 1;
                foreach (var p in hhp.Adults)
                {
                    var profile = new UserDfProfile(p.PersonVO.Id, model.Household.Institution.Id);

                    result[$"A{i}_PRINTNAME"] = p.PersonVO.PrintName;
                    result[$"A{i}_OCCUPATION"] = p.Profile.Occupation;
                    result[$"A{i}_ISEMPLOYEE"] = GetYesNo(p.Profile.GetBool("OSOBY_ZAM"));
                    result[$"A{i}_ISFREELANCER"] = GetYesNo(p.Profile.GetBool("OSOBY_OSVC"));
                    result[$"A{i}_PAYSSICKNESSINSURANCE"] = GetYesNo(p.Profile.GetBool("OSOBY_PLATCE_NEM"));
                    result[$"A{i}_INCOMEMAIN"] = GetMoney(p.Profile.IncomeMain);
                    result[$"A{i}_INCOMEAUX"] = GetMoney(p.Profile.IncomeAux);
                    result[$"A{i}_INCOMEOTHER"] = GetMoney(p.Profile.IncomeOther);
                    result[$"A{i}_INCOMEMATERNITY"] = GetMoney(p.Profile.IncomeMaternity);
                    result[$"A{i}_INCOMERENT"] = GetMoney(p.Profile.IncomeRent);
                    result[$"A{i}_BIRTHDATE"] = GetDate(p.PersonVO.BirthDate);
                    i++;
                }

                // With a single adult this clears the second adult's columns.
                for (int j = i; j <= 2; j++)
                {
                    result[$"A{j}_PRINTNAME"] = result[$"A{j}_OCCUPATION"] = result[$"A{i}_BIRTHDATE"] =
                        result[$"A{j}_ISEMPLOYEE"] = result[$"A{j}_ISFREELANCER"] = result[$"A{j}_PAYSSICKNESSINSURANCE"] =
                            result[$"A{j}_INCOMEMAIN"] = result[$"A{j}_INCOMEAUX"] = result[$"A{j}_INCOMEOTHER"] =
                                result[$"A{j}_INCOMEMATERNITY"] = result[$"A{j}_INCOMERENT"] = string.Empty;
                }

                // Reserves are summed over all adults in the profile.
                result["A_RESERVES"] = GetMoney(hhp.Adults.Sum(a => a.Profile.Reserves));
                double income1, income2;
                income1 = income2 = 0;
                // Uses the same two-person test as FillHouseholdRisks, so the printed combined
                // income matches the persons used in the risk section.
                if ( Instance.Risk2.PersonRisk1.Person != null) {
                  income1 = Instance.Risk2.PersonRisk1.Income1;
                  if (Instance.Risk2.PersonRisk2 != null)
                  {
                    income2 = Instance.Risk2.PersonRisk2.Income1;
                  }
                }
                else
                {
                  income1 = RiskAndPensions.Instance.Risk1.Income1;
                }

                result["A_INCOME"] = GetMoney(income1 + income2);

            }

        }

        /// <summary>
        /// Yes/no labels used by the risk and adult sections.
        /// </summary>
        private string GetYesNo(bool value)
        {
            return value ? "Ano" : "Ne";
        }


        // String into money
        private double GetMoney(string value)
        {
            double result = 0;

            // Parsing uses the current culture; a failed parse leaves 0, so empty or non-numeric
            // text counts as zero in totals.
            double.TryParse(value, out result);

            return result;
        }

        /// <summary>
        /// Money as printed: whole units with thousands grouping in the current culture, e.g.
        /// 12345.6 gives "12 346" in Czech; no value prints as an empty string.
        /// </summary>
        private string GetMoney(double? value)
        {
            return value.HasValue ? value.Value.ToString("N0") : string.Empty;
        }

        /// <summary>
        /// Writes prefix_PHONE and prefix_EMAIL from the person's workplace address. When no
        /// workplace is found, both are set to empty strings so the keys always exist.
        /// </summary>
        private void PhoneAndEmail(Dictionary<string, object> result, string prefix, TelsaVio.Core.Values.PersonVO person)
        {
            var pw = new PersonBO(person);

            // Looks up the person's workplace; Workplace is checked afterwards because it can be
            // null.
            pw.findWithWorkplace(true, false);

            if (pw.Workplace != null)
            {
                var address = new AddressBO(pw.Workplace.Values.Address.Id);

                // The address is loaded explicitly before its Values are read.
                address.ensureLoaded();

                result[prefix + "_PHONE"] = GetPhone(address.Values);
                result[prefix + "_EMAIL"] = GetEmail(address.Values);
            }
            else
            {
                result[prefix + "_PHONE"] = result[prefix + "_EMAIL"] = string.Empty;
            }
        }


        /// <summary>
        /// Writes client slots C1..C7 with the oldest household member first, then pads the slots
        /// after the last member.
        /// </summary>
        private void FillClients(ConsultingViewModel model, Dictionary<string, object> result)
        {
            int i = 1;

            // Sorting is descending by age, so ages 40, 38 and 10 fill C1, C2 and C3, and C4 to C7
            // are blanked.
            foreach (var person in model.Persons.OrderByDescending(prop => prop.AgeYears))
            {
                FillClient(result, i++, person);
            }

            // Padding only reaches 7; more members still get C8 and higher keys from the loop
            // above.
            for (int starting = i; starting <= 7; starting++)
            {
                FillClient(result, starting, null);
            }
        }

        /// <summary>
        /// Fills one client slot with name, birth number, phone and email; a null member blanks all
        /// five keys.
        /// </summary>
        private void FillClient(Dictionary<string, object> result, int i, HouseholdMember person)
        {
            if (person != null)
            {
                result[$"C{i}_LASTNAME"] = person.Person.LastName;
                result[$"C{i}_FIRSTNAME"] = person.Person.FirstName;
                result[$"C{i}_RC"] = person.Person.BirthNumber;

                PhoneAndEmail(result, $"C{i}", person.Person);
            }
            else
            {
                result[$"C{i}_LASTNAME"] = result[$"C{i}_FIRSTNAME"] = result[$"C{i}_RC"] = result[$"C{i}_PHONE"] =
                    result[$"C{i}_EMAIL"] = string.Empty;
            }

        }

        /// <summary>
        /// Writes the consultant's name, position, phone and email, taking the name from the
        /// consultant record and the phone and email from the user account.
        /// </summary>
        private void FillConsultantData(Dictionary<string, object> result, Household household)
        {
            result["CONSULTANT_NAME"] = household.ConsultantOwner.PrintName;

            var position = string.Empty;

            if (household.ConsultantOwner.Type != null)
            {
                position = household.ConsultantOwner.Type.DisplayName;
                // Keeps only the text after the first " - ", so "Level - Title" prints "Title"; a
                // name without the separator prints whole, and a missing type prints empty.
                var separator = position.IndexOf(" - ");
                if (separator >= 0)
                {
                    position = position.Substring(separator + 3);
                }
            }

            result["CONSULTANT_POSITION"] = position;
            result["CONSULTANT_PHONE"] = household.ConsultantOwnerUser.Phone;
            result["CONSULTANT_EMAIL"] = household.ConsultantOwnerUser.Email;
        }

        /// <summary>
        /// Prefers the home email and falls back to the work email, which may itself be empty.
        /// </summary>
        private object GetEmail(TelsaVio.Core.Values.AddressVO address)
        {
            if (!string.IsNullOrEmpty(address.EmailHome))
            {
                return address.EmailHome;
            }

            return address.EmailWork;
        }

        /// <summary>
        /// Prefers the home phone and falls back to the cell phone.
        /// </summary>
        private object GetPhone(TelsaVio.Core.Values.AddressVO address)
        {
            if (!string.IsNullOrEmpty(address.PhoneHome))
            {
                return address.PhoneHome;
            }

            return address.PhoneCell;
        }
    }
}
