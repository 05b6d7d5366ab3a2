/*
 * Holds one assignment of a user to a homepage layout as two Guids under its own Id, which is new
 * unless passed to the constructor.
 */
using System;
using Welvolor.Dalnetix.AdminTool.RPE.Attributes;
using Welvolor.Dalnetix.AdminTool.VO;

namespace Welvolor.Dalnetix.AdminTool.VO.HPManager
{
  [SynchronizationId("Id")]
  [Serializable()]
  public class HPLayoutUserVO : BEVO
  {
    #region Constructor

	  public HPLayoutUserVO() {
			Id = Guid.NewGuid();
		}

	  public HPLayoutUserVO(Guid pId) {
			Id = pId;
		}

    #endregion


	  [SynchronizationAttribute] public Guid LayoutId { get; set; }
	  [SynchronizationAttribute] public Guid UserId { get; set; }

    #region Clone methods

    /// <summary>
    /// With pCloneId false the copy keeps the fresh Id from its constructor; LayoutId always comes
    /// from pLayoutId, so a layout copy can re-point this entry at itself.
    /// </summary>
    public HPLayoutUserVO Clone(bool pCloneId, Guid pLayoutId) {
			HPLayoutUserVO hplu = new HPLayoutUserVO();
			if(pCloneId) {
				hplu.Id = Id;
			}
      hplu.LayoutId = pLayoutId;
			hplu.UserId = UserId;
			return hplu;
		}

    public override Common.AtVO Clone(bool pCloneId) {
      return Clone(pCloneId, LayoutId);
    }

    #endregion

  }
}
