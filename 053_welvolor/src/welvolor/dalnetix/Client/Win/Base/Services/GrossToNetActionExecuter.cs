/*
 * Runs gross-to-net discount commands for a state machine transition: Execute splits the
 * transition's action key on '|' and handles each command in order. SET_TYPE stores a discount
 * type in a local variable that later CREATE_NEW and CREATE_NEW_CHILD commands use, so it must
 * come first. Create and clone commands stamp the discount with the transition's target state,
 * raise a request flag and ask GuiRequestor to show the detail form.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using welvolor.dalnetix.Core.Objects.G2NDiscount;
using welvolor.dalnetix.Core.Objects.StateMachine;
using welvolor.dalnetix.Core.Objects.StaticLists;
using welvolor.dalnetix.Core.Values.G2NDiscount;
using welvolor.dalnetix.Core.Values.StateMachine;
using Dalnetix.Core.ServiceLocator;
using Dalnetix.GrossToNet.Contract;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Core.Values;
using Serilog;

namespace welvolor.dalnetix.Client.Win.Base.Services;

public class GrossToNetActionExecuter : IStateMachineAction
{
    private static readonly ILogger log = Serilog.Log.ForContext<GrossToNetActionExecuter>();
    /// <summary>
    /// Creates a fresh value object when none exists; the distributor pairs are assigned only when
    /// a list is given, pType is set and its TypeKey appears in the module settings list.
    /// </summary>
    private void CreateNewG2NDiscount(G2NDiscountBO g2n,  StateShiftVO pShift, G2NDiscountTypeVO pType, List<Tuple<Guid, string>> distribInstList = null)
    {
        if (g2n.Values == null)
        { g2n.Values = new G2NDiscountVO();}

        g2n.Values.State = DramerexTypeSL<G2NDiscountStateTypeVO>.Instance.GetItemById(pShift.StateTo.Id);
        g2n.Values.Type = pType;
        g2n.RequestedNew = true;

        if (distribInstList != null)
        {
            var moduleSettings = Locator.Get<IG2NLocal>("G2NLocal").GetG2NModuleSettings();

            if (pType != null && moduleSettings.UseSelectedDistribInstForG2NTypeList.Contains(pType.TypeKey))
            {
                g2n.Values.DistributorInstitutionCodesToAdd = distribInstList;
            }
        }

        GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.GrossToNetDetail, g2n);
    }

    private void CreateNewG2NDiscountKeepDistInstNum(G2NDiscountBO g2n)
    {
        if (g2n.Values != null)
        { g2n.RequestedKeepDistrInst = true; }
    }

    /// <summary>
    /// The selected discount's values act as the parent, so without them it shows a warning and
    /// returns, leaving the discount unchanged.
    /// </summary>
    private void CreateNewG2NDiscountChild(G2NDiscountBO g2n, StateShiftVO pShift, G2NDiscountTypeVO pType)
    {
        if (g2n.Values == null)
        {
            MessageDialog.Show("Nemáte vybranou žádnou nadřazenou slevu.", "Pozor");
            return;
        }
        g2n.Values.State = DramerexTypeSL<G2NDiscountStateTypeVO>.Instance.GetItemById(pShift.StateTo.Id);
        g2n.Values.Type = pType;
        g2n.RequestedNewChild = true;
        GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.GrossToNetDetail, g2n);
    }

    /// <summary>
    /// Unlike the create paths, expects g2n.Values to be set already and assigns no type.
    /// </summary>
    private void CloneSelectedG2NDiscount(G2NDiscountBO g2n, StateShiftVO pShift)
    {
        g2n.Values.State = DramerexTypeSL<G2NDiscountStateTypeVO>.Instance.GetItemById(pShift.StateTo.Id);
        g2n.RequestedClone = true;
        GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.GrossToNetDetail, g2n);
    }

    // Metoda, kterou zavolá kontext State Machine v případě, že je nalezen odpovídající přechod
    public Welvolor.StateMachine.IActionResult Execute(StateShiftVO shift, object bo)
    {
        var param = bo as G2NExecuterParameter;
        G2NDiscountBO g2n = param?.Discount;

        if (shift == null)
        {
            return null;
        }

        var result = true; //at start assume everything is fine

        // Kept across iterations: for "SET_TYPE:<id>|CREATE_NEW" the new discount gets the
        // looked-up type, while "CREATE_NEW|SET_TYPE:<id>" creates it with a null type.
        G2NDiscountTypeVO lType = null;

        string[] commands = shift.ShiftActionKey.Split('|');
        for (int i = 0; i < commands.Length; i++)
        {
            // Matching is exact and case-sensitive; unrecognised commands fall to the default
            // branch and are ignored unless they contain SET_TYPE:.
            switch (commands[i])
            {
                case "CREATE_NEW":
                    CreateNewG2NDiscount(g2n, shift, lType, param?.DistributorInstitutionIds);
                    break;
                case "CREATE_NEW_CHILD":
                    CreateNewG2NDiscountChild(g2n, shift, lType);
                    break;
                case "CLONE_SELECTED":
                    CloneSelectedG2NDiscount(g2n, shift);
                    break;
                case "KEEP_DISTINSTNUM":
                    CreateNewG2NDiscountKeepDistInstNum(g2n);
                    break;
                default:
                    #region set type command
                    // Contains and Replace act anywhere in the command text; a remainder that is
                    // not a Guid makes the constructor throw, which is logged and ends the loop.
                    if (commands[i].Contains("SET_TYPE:"))
                    {
                        try
                        {
                            string idType = commands[i].Replace("SET_TYPE:", "");
                            lType = DramerexTypeSL<G2NDiscountTypeVO>.Instance.GetItemById(new Guid(idType));
                        }
                        catch (Exception ex)
                        {
                            log.Error(ex, "Cannot execute command. {0}", ex.Message);
                            result = false;
                        }
                    }
                    #endregion
                    break;
            }

            // Commands already run stay in effect; only those after a failed SET_TYPE are skipped.
            if (!result) { break; }
        }

        // Returns null whether or not a command failed; result only decides whether the loop
        // continues.
        return null;
    }

    public Welvolor.StateMachine.IActionResult Execute(Welvolor.StateMachine.IProcess context)
    {
        return null;
    }

    public string Id { get { return string.Empty; } set { } }
}
