/*
 * Links a represented person, given by RepId, to a manager, given by ManagerId, with validity
 * dates. The Manager property builds a new PersonVO from ManagerId on every read, so changes made
 * to that object are not kept.
 */
using System;
using Welvolor.Dalnetix.AdminTool.RPE.Attributes;
using Welvolor.Dalnetix.AdminTool.VO.Common;

namespace Welvolor.Dalnetix.AdminTool.VO.UsrManager
{
    // Summary:
    //     Beziehung zur repraesentive der Person
    [Serializable]
    [SynchronizationIdAttribute("Id")]
    public class BERelationREPMANAGERVO : BEVO
    {
        private Guid _repId = Guid.Empty;

        public PersonVO Manager
        {
            get
            {
                return new PersonVO(ManagerId);
            }
        }

        [SynchronizationAttribute]
        public Guid ManagerId { get; set; }

        public Guid RepId
        {
            get
            {
                return _repId;
            }
            set
            {
                _repId = value;
            }
        }

        public BERelationREPMANAGERVO()
        {
            base.Id = Guid.NewGuid();
        }

        /// <summary>
        /// With pCloneId true, the copy keeps Id, RepId and the dates. With false, it gets a new
        /// Id, pRepId and no dates. ManagerId is copied in both cases.
        /// </summary>
        public BERelationREPMANAGERVO Clone(bool pCloneId, Guid pRepId)
        {
            BERelationREPMANAGERVO beRelationREPMANAGERVO = new BERelationREPMANAGERVO();
            if (pCloneId)
            {
                beRelationREPMANAGERVO.ValidFrom = ValidFrom;
                beRelationREPMANAGERVO.ValidTo = ValidTo;
            }

            if (pCloneId)
            {
                beRelationREPMANAGERVO.RepId = RepId;
                beRelationREPMANAGERVO.Id = Id;
            }
            else
            {
                beRelationREPMANAGERVO.RepId = pRepId;
                beRelationREPMANAGERVO.Id = Guid.NewGuid();
            }

            beRelationREPMANAGERVO.ManagerId = ManagerId;
            return beRelationREPMANAGERVO;
        }

        /// <summary>
        /// Because the own RepId is passed, Clone(false) makes a copy for the same person with a
        /// new Id and no dates.
        /// </summary>
        public override AtVO Clone(bool pCloneId)
        {
            return Clone(pCloneId, RepId);
        }
    }
}
