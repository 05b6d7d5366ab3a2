/*
 * Links one distributor to one transfer-order template and exposes the distributor's id, name,
 * identifier and date ranges, plus the template's id, as flat read-only properties, so a reader
 * never has to walk into the nested objects. Each pass-through getter checks its link first and
 * yields Guid.Empty or null while that link is unset, so an unlinked relation reads as empty
 * instead of throwing. Clone builds a fresh relation and deep-copies both linked objects through
 * their own Clone methods.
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
    [EntityLocalizableKey("TO distributor")]
    public class DistributorTOTemplateRelVO : BEVO
    {
        //Constructor
        public DistributorTOTemplateRelVO()
        {
            // Each new relation gets a fresh random id; the Guid overload below lets a loader
            // restore a known one instead.
            this.Id = Guid.NewGuid();
        }

        public DistributorTOTemplateRelVO(Guid Id)
        {
            this.Id = Id;
        }

        /// <summary>
        /// Distributor and Template are the only synchronized properties in this class; every other
        /// property here is derived from them on each read.
        /// </summary>
        [Synchronization]
        public DistributorVO Distributor { get; set; }

        [Synchronization]
        public TOTemplateVO Template { get; set; }

        public Guid DistributorId
        {
            get
            {
                // A missing distributor reads as Guid.Empty rather than null because the property
                // type is a non-nullable Guid.
                if (Distributor == null)
                {
                    return Guid.Empty;
                }
                else
                {
                    return Distributor.Id;
                }
            }
        }

        public string DistributorName
        {
            get
            {
                if (Distributor == null)
                {
                    return null;
                }
                else
                {
                    return Distributor.Name;
                }
            }
        }

        public DateTime? DistributorValdiFromTO
        {
            get
            {
                // Null here means no distributor is attached; otherwise the distributor's
                // ValidFromTO value is passed through unchanged.
                if (Distributor == null)
                {
                    return null;
                }
                else
                {
                    return Distributor.ValidFromTO;
                }
            }
        }

        public DateTime? DistributorValdiToTO
        {
            get
            {
                if (Distributor == null)
                {
                    return null;
                }
                else
                {
                    return Distributor.ValidToTO;
                }
            }
        }

        //a tohle jsou sales datumy
        public DateTime? ValidFromDS
        {
            get
            {
                // Reads the distributor's ValidFromSD value, which is paired with ValidToSD below;
                // null when no distributor is attached.
                if (Distributor == null)
                {
                    return null;
                }
                else
                {
                    return Distributor.ValidFromSD;
                }
            }
        }

        public DateTime? ValidToSD
        {
            get
            {
                if (Distributor == null)
                {
                    return null;
                }
                else
                {
                    return Distributor.ValidToSD;
                }
            }
        }

        public string DistributorIdno
        {
            get
            {
                // Surfaces the distributor's Idno1 field under the name DistributorIdno, or null
                // without a distributor.
                if (Distributor == null)
                {
                    return null;
                }
                else
                {
                    return Distributor.Idno1;
                }
            }
        }

        public Guid TemplateID
        {
            get
            {
                // Mirrors DistributorId: no template gives Guid.Empty rather than null.
                if (Template == null)
                {
                    return Guid.Empty;
                }
                else
                {
                    return Template.Id;
                }
            }
        }

        public override AtVO Clone(bool pCloneId)
        {
            DistributorTOTemplateRelVO clone = new DistributorTOTemplateRelVO();
            // With pCloneId false the clone keeps the new random id from the parameterless
            // constructor; with true it takes this relation's id.
            if (pCloneId)
                clone.Id = this.Id;
            if (this.Template != null)
            {
                // Template and distributor are cloned with the same pCloneId, so keeping or
                // renewing ids applies to the nested objects too; a null link stays null in the
                // clone.
                clone.Template = (TOTemplateVO)Template.Clone(pCloneId);
            }
            if (this.Distributor != null)
            {
                clone.Distributor = (DistributorVO)Distributor.Clone(pCloneId);
            }
            return clone;
        }

    }
}
