/*
 * Holds one assignment of a user to a homepage link as two Guids under its own Id, which is new
 * unless passed to the constructor.
 */
using System;
using Welvolor.Dalnetix.AdminTool.RPE.Attributes;
using Welvolor.Dalnetix.AdminTool.VO;

namespace Welvolor.Dalnetix.AdminTool.VO.HPManager
{
  [SynchronizationId("Id")]
  [Serializable()]
  public class HPLinkUserVO : BEVO
  {
    #region Constructor

	  public HPLinkUserVO() {
			Id = Guid.NewGuid();
		}

	  public HPLinkUserVO(Guid pId) {
			Id = pId;
		}

    #endregion

	  [SynchronizationAttribute] public Guid LinkId { get; set; }
	  [SynchronizationAttribute] public Guid UserId { get; set; }

    #region Clone methods

	  /// <summary>
	  /// With pCloneId false the copy keeps the fresh Id from its constructor; LinkId always comes
	  /// from pLinkId, so a link copy can re-point this entry.
	  /// </summary>
	  public HPLinkUserVO Clone(bool pCloneId, Guid pLinkId) {
			HPLinkUserVO hplu = new HPLinkUserVO();
			if(pCloneId) {
				hplu.Id = Id;
			}
      hplu.LinkId = pLinkId;
			hplu.UserId = UserId;
			return hplu;
		}

    public override Common.AtVO Clone(bool pCloneId) {
      return Clone(pCloneId, LinkId);
    }

    #endregion

  }
}
