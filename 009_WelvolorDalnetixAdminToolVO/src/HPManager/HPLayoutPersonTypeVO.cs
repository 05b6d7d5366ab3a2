/*
 * Holds one assignment of a person type to a homepage layout as two Guids under its own Id, which
 * is new unless passed to the constructor.
 */
using System;
using Welvolor.Dalnetix.AdminTool.RPE.Attributes;
using Welvolor.Dalnetix.AdminTool.VO;

namespace Welvolor.Dalnetix.AdminTool.VO.HPManager
{
  [SynchronizationId("Id")]
  [Serializable()]
  public class HPLayoutPersonTypeVO : BEVO
  {
    #region Constructor

	  public HPLayoutPersonTypeVO() {
			Id = Guid.NewGuid();
		}

	  public HPLayoutPersonTypeVO(Guid pId) {
			Id = pId;
		}

    #endregion


	  [SynchronizationAttribute] public Guid LayoutId { get; set; }
	  [SynchronizationAttribute] public Guid TypeId { get; set; }

    #region Clone methods

    /// <summary>
    /// With pCloneId false the copy keeps the fresh Id from its constructor; LayoutId always comes
    /// from pLayoutId, so a copied layout can take this entry over under its own Id.
    /// </summary>
    public HPLayoutPersonTypeVO Clone(bool pCloneId, Guid pLayoutId) {
			HPLayoutPersonTypeVO hplp = new HPLayoutPersonTypeVO();
			if(pCloneId) {
				hplp.Id = Id;
			}
      hplp.LayoutId = pLayoutId;
			hplp.TypeId = TypeId;
			return hplp;
		}

    public override Common.AtVO Clone(bool pCloneId) {
	    return Clone(pCloneId, LayoutId);
    }

    #endregion

  }
}
