/*
 * Holds discount tiers by brutto value, molecule count and pieces count, plus per-distributor
 * special offer codes. Each tier is a LevelFrom–LevelTo range with a Discount and an FSM type key.
 * Only brutto and pieces tiers carry a template id, and only the brutto tier's upper bound may be
 * null.
 */
using System;
using System.Collections.Generic;
using Dalnetix.TOrder.Service.Contract.Dto;

namespace Dalnetix.TransferOrder.Common
{
    public class DiscountByLevelSettings
    {
        public IEnumerable<DiscountByBruttoLevel> DiscountByBruttoLevels { get; set; }

        public IEnumerable<DiscountByMoleculeLevel> DiscountByMoleculeLevels { get; set; }

        public IEnumerable<DiscountByPiecesCountLevel> DiscountByPiecesCountLevels { get; set; }

        public IList<SpecialOfferCodeForDistributor> SpecialOfferCodeForDistributors { get; set; }
    }

    public class DiscountByBruttoLevel
    {
        public decimal LevelFrom { get; set; }

        public decimal? LevelTo { get; set; }

        public decimal Discount { get; set; }

        public string FSMTypeKey { get; set; }

        public Guid TemplateId { get; set; }
    }

    public class DiscountByMoleculeLevel
    {
        public decimal LevelFrom { get; set; }

        public decimal LevelTo { get; set; }

        public int MaxMolecules { get; set; }

        public decimal Discount { get; set; }

        public string FSMTypeKey { get; set; }
    }

    public class DiscountByPiecesCountLevel
    {
        public int LevelFrom { get; set; }

        public int LevelTo { get; set; }

        public decimal Discount { get; set; }

        public string FSMTypeKey { get; set; }

        public Guid TemplateId { get; set; }
    }
}
