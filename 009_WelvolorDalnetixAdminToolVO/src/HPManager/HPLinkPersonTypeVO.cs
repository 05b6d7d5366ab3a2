/*
 * Holds one assignment of a person type to a homepage link as two Guids under its own Id, which is
 * new unless passed to the constructor.
 */
using System;
using Welvolor.Dalnetix.AdminTool.RPE.Attributes;
using Welvolor.Dalnetix.AdminTool.VO;

namespace Welvolor.Dalnetix.AdminTool.VO.HPManager
{
  [SynchronizationId("Id")]
  [Serializable()]
  public class HPLinkPersonTypeVO : BEVO
  {
    #region Constructor

	  public HPLinkPersonTypeVO() {
			Id = Guid.NewGuid();
		}

	  public HPLinkPersonTypeVO(Guid pId) {
			Id = pId;
		}

    #endregion

	  [SynchronizationAttribute] public Guid LinkId { get; set; }
	  [SynchronizationAttribute] public Guid TypeId { get; set; }

    #region Clone methods

	  /// <summary>
	  /// With pCloneId false the copy keeps the fresh Id from its constructor; LinkId always comes
	  /// from pLinkId, so a link copy can take this entry over under its own Id.
	  /// </summary>
	  public HPLinkPersonTypeVO Clone(bool pCloneId, Guid pLinkId) {
			HPLinkPersonTypeVO hplp = new HPLinkPersonTypeVO();
			if(pCloneId) {
				hplp.Id = Id;
			}
      hplp.LinkId = pLinkId;
			hplp.TypeId = TypeId;
			return hplp;
		}

    public override Common.AtVO Clone(bool pCloneId) {
      return Clone(pCloneId, LinkId);
    }

    #endregion

  }
}
