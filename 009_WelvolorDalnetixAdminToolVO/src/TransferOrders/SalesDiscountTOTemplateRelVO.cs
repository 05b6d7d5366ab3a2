/*
 * Links a sales discount to a transfer-order template and flattens the discount's terms, such as
 * amounts, piece counts, thresholds, validity and owning ids, into read-only properties for
 * display or binding. Every pass-through reads SalesDiscount and yields null when it is unset,
 * except SalesDiscountName and SalesDiscountActionCode, which yield an empty string. DiscountType
 * is the one plain settable value and is not derived from the discount. Clone creates a new
 * relation and deep-clones both the template and the discount.
 */
using System;
using Welvolor.Dalnetix.AdminTool.VO.SalesData;
using Welvolor.Dalnetix.AdminTool.RPE.Attributes;
using Welvolor.Dalnetix.AdminTool.VO.Common;

namespace Welvolor.Dalnetix.AdminTool.VO.TransferOrders
{
    [Serializable()]
    [SynchronizationId("Id")]
    [RequestNameProperty("Name")]
    [EntityLocalizableKey("TO Sales Discount")]
    public class SalesDiscountTOTemplateRelVO : BEVO
    {
        //Constructor
        public SalesDiscountTOTemplateRelVO()
        {
            this.Id = Guid.NewGuid();
        }

        public SalesDiscountTOTemplateRelVO(Guid Id)
        {
            this.Id = Id;
        }

        /// <summary>
        /// SalesDiscount and TOTemplate are the only synchronized properties here; the rest are
        /// computed from SalesDiscount on each read.
        /// </summary>
        [Synchronization]
        public SalesDiscountVO SalesDiscount { get; set; }

        /// <summary>
        /// Nullable Guid so an unset discount reads as null; when a discount is attached its
        /// ProductGroupId is returned as it is.
        /// </summary>
        public Guid? SalesDiscountProductGroupId
        {
            get
            {
                if (SalesDiscount == null)
                {
                    return null;
                }
                else
                {
                    return SalesDiscount.ProductGroupId;
                }
            }
        }

        public Guid? SalesDiscountInstitutionId
        {
            get
            {
                if (SalesDiscount == null)
                {
                    return null;
                }
                else
                {
                    return SalesDiscount.InstitutionId;
                }
            }
        }

        /// <summary>
        /// Passes through the discount's DFItemID under the name SalesDiscountDFItemId; its
        /// companion SalesDiscountDFItemValue below reads DFItemValue the same way.
        /// </summary>
        public Guid? SalesDiscountDFItemId
        {
            get
            {
                if (SalesDiscount == null)
                {
                    return null;
                }
                else
                {
                    return SalesDiscount.DFItemID;
                }
            }
        }


        public string SalesDiscountDFItemValue
        {
            get
            {
                if (SalesDiscount == null)
                {
                    return null;
                }
                else
                {
                    return SalesDiscount.DFItemValue;
                }
            }
        }

        public string SalesDiscountName
        {
            get
            {
                // Unlike the nullable pass-throughs, a missing discount gives string.Empty here; a
                // null Name on an attached discount is still returned as null.
                if (SalesDiscount == null)
                {
                    return string.Empty;
                }
                else
                {
                    return SalesDiscount.Name;
                }
            }
        }

        public decimal? Percentage
        {
            get
            {
                // Percentage, Price, FreePieces and PaidPieces each mirror the discount's value
                // and read null when no discount is attached.
                if (SalesDiscount == null)
                {
                    return null;
                }
                else
                {
                    return SalesDiscount.Percentage;
                }
            }
        }

        public decimal? Price
        {
            get
            {
                if (SalesDiscount == null)
                {
                    return null;
                }
                else
                {
                    return SalesDiscount.Price;
                }
            }
        }

        public int? FreePieces
        {
            get
            {
                if (SalesDiscount == null)
                {
                    return null;
                }
                else
                {
                    return SalesDiscount.FreePieces;
                }
            }
        }

        public int? PaidPieces
        {
            get
            {
                if (SalesDiscount == null)
                {
                    return null;
                }
                else
                {
                    return SalesDiscount.PaidPieces;
                }
            }
        }

        public decimal? ValueFrom
        {
            // The null-conditional form gives the same result as the explicit checks above: null
            // when SalesDiscount is unset, otherwise the discount's value lifted to the nullable
            // type.
            get { return SalesDiscount?.ValueFrom; }
        }

        public int? PiecesFrom
        {
            get { return SalesDiscount?.PiecesFrom; }
        }

        public Guid? DiscountTypeId{
            get { return SalesDiscount?.DiscountTypeId; }
        }

        /// <summary>
        /// Plain stored string, unlike the pass-throughs around it; nothing in this class fills it
        /// from SalesDiscount and Clone does not copy it, so a clone starts with it null.
        /// </summary>
        public string DiscountType{ get; set; }

        public bool? IsCumulative
        {
            get { return SalesDiscount?.IsCumulative; }
        }

        public string SalesDiscountActionCode
        {
            get
            {
                // Like SalesDiscountName, a missing discount gives string.Empty rather than null.
                if (SalesDiscount == null)
                {
                    return string.Empty;
                }
                else
                {
                    return SalesDiscount.ActionCode;
                }
            }
        }

        public DateTime? SalesDiscountValidFrom
        {
            get
            {
                // This validity window is the discount's own, read from DateValidFrom and
                // DateValidTo, not the template's.
                if (SalesDiscount == null)
                {
                    return null;
                }
                else
                {
                    return SalesDiscount.DateValidFrom;
                }
            }
        }

        public DateTime? SalesDiscountValidTo
        {
            get
            {
                if (SalesDiscount == null)
                {
                    return null;
                }
                else
                {
                    return SalesDiscount.DateValidTo;
                }
            }
        }

        public Guid? SalesDiscountDistributorId {
            get 
            {
                // The discount's distributor id, null when no discount is attached.
                if (SalesDiscount == null)
                {
                    return null;
                }
                else
                {
                    return SalesDiscount.DistributorId;
                }
            }
        }

        [Synchronization]
        public TOTemplateVO TOTemplate { get; set; }

        public override AtVO Clone(bool pCloneId)
        {
            SalesDiscountTOTemplateRelVO clone = new SalesDiscountTOTemplateRelVO();
            // With pCloneId true the clone reuses this id; otherwise it keeps the fresh id from
            // the parameterless constructor.
            if (pCloneId)
                clone.Id = this.Id;
            // Template and discount are cloned with the same pCloneId, and a null reference stays
            // null in the clone.
            if (this.TOTemplate != null)
            {
                clone.TOTemplate = (TOTemplateVO)TOTemplate.Clone(pCloneId);
            }
            if (this.SalesDiscount != null)
            {
                clone.SalesDiscount = (SalesDiscountVO)SalesDiscount.Clone(pCloneId);
            }
            return clone;
        }

    }
}
