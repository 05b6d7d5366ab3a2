/*
 * Holds one assignment of an org unit to a homepage link as two Guids under its own Id, which is
 * new unless passed to the constructor.
 */
using System;
using Welvolor.Dalnetix.AdminTool.RPE.Attributes;
using Welvolor.Dalnetix.AdminTool.VO;

namespace Welvolor.Dalnetix.AdminTool.VO.HPManager
{
  [SynchronizationId("Id")]
  [Serializable()]
  public class HPLinkOrgUnitVO : BEVO
  {
    #region Constructor

	  public HPLinkOrgUnitVO() {
			Id = Guid.NewGuid();
		}

	  public HPLinkOrgUnitVO(Guid pId) {
			Id = pId;
		}

    #endregion

	  [SynchronizationAttribute] public Guid LinkId { get; set; }
	  [SynchronizationAttribute] public Guid OrgUnitId { get; set; }

    #region Clone methods

	  /// <summary>
	  /// With pCloneId false the copy keeps the fresh Id from its constructor; LinkId always comes
	  /// from pLinkId, so HPLinkVO.Clone can point the copy at the new link.
	  /// </summary>
	  public HPLinkOrgUnitVO Clone(bool pCloneId, Guid pLinkId) {
			HPLinkOrgUnitVO hplou = new HPLinkOrgUnitVO();
			if(pCloneId) {
				hplou.Id = Id;
			}
      hplou.LinkId = pLinkId;
			hplou.OrgUnitId = OrgUnitId;
			return hplou;
		}

    public override Common.AtVO Clone(bool pCloneId) {
	    return Clone(pCloneId, LinkId);
    }

    #endregion

  }
}
