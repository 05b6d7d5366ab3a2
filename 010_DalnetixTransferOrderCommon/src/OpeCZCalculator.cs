/*
 * Rounds item quantities down to a per-product multiple for configured FSM types, then runs the
 * base calculation. Depending on the FSM type, either Pieces2 or Amount is rounded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalnetix.Core.Dao;
using Dalnetix.ModuleSettings;
using Dalnetix.TOrder.Service.Contract.Dto;

namespace Dalnetix.TransferOrder.Common
{
    public class OpeCZCalculator : BaseCalculator
    {
        public ISettingsProvider<ModuloAmountSettings> ModuloSettingsProvider { get; set; }

        /// <summary>
        /// FSM types for which Pieces2 is rounded instead of Amount; only consulted for types also
        /// in ModuloFSMTypes.
        /// </summary>
        public List<string> ModuloAffectingPieces2FSMTypes { get; set; }
        public List<string> ModuloFSMTypes { get; set; }

        public override TransferOrderDto Calculate(TransferOrderDto order)
        {
            // With no template there is no FSM type to check, so even the base calculation is
            // skipped.
            if (order.Template == null)
                return order;

            if (ModuloFSMTypes != null && ModuloFSMTypes.Contains(order.Template.FSMTypeKey))
            {
                bool modAffectsPieces2 = ModuloAffectingPieces2FSMTypes != null && ModuloAffectingPieces2FSMTypes.Contains(order.Template.FSMTypeKey);

                foreach (var item in order.Items)
                {
                    // Picks the first modulo entry for the product whose validity range admits the
                    // order's date part. Products without one are left as they are.
                    var modulo = ModuloSettingsProvider.Settings.ModuloList.FirstOrDefault(x => x.ProductId == item.ProductId && x.ValidFrom.IsFromOrEmpty(order.Date.Date) && x.ValidTo.IsToOrEmpty(order.Date.Date));
                    if (modulo != null)
                    {
                        if (modAffectsPieces2)
                        {
                            // A null Pieces2 is left null; Amount is not changed in this branch.
                            if (item.Pieces2 != null)
                            {
                                item.Pieces2 = (item.Pieces2 / modulo.Modulo) * modulo.Modulo;
                            }
                        }
                        else
                        {
                            // Truncation rounds toward zero. For example, Amount 7.5 with modulo 2
                            // gives 7.5 / 2 = 3.75, truncated to 3, so the result is 6.
                            item.Amount = Math.Round(Math.Truncate(item.Amount / modulo.Modulo) * modulo.Modulo, 2);
                        }
                    }
                }
            }

            // Runs for every order with a template, whether or not any quantity was rounded.
            base.Calculate(order);
            return order;
        }
    }
}
