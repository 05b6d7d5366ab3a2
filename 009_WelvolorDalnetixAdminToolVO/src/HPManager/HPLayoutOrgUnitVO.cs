/*
 * Holds one assignment of an org unit to a homepage layout as two Guids under its own Id, which is
 * new unless passed to the constructor.
 */
using System;
using Welvolor.Dalnetix.AdminTool.RPE.Attributes;
using Welvolor.Dalnetix.AdminTool.VO;

namespace Welvolor.Dalnetix.AdminTool.VO.HPManager
{
  [SynchronizationId("Id")]
  [Serializable()]
  public class HPLayoutOrgUnitVO : BEVO
  {
    #region Constructor

	  public HPLayoutOrgUnitVO() {
			Id = Guid.NewGuid();
		}

	  public HPLayoutOrgUnitVO(Guid pId) {
			Id = pId;
		}

    #endregion


	  [SynchronizationAttribute] public Guid Layout { get; set; }
	  [SynchronizationAttribute] public Guid OrgUnitId { get; set; }

    #region Clone methods

    /// <summary>
    /// With pCloneId false the copy keeps the fresh Id from its constructor; the layout Guid always
    /// comes from pLayoutId, not from this object, so HPLayoutVO.Clone can point the copy at a new
    /// layout.
    /// </summary>
    public HPLayoutOrgUnitVO Clone(bool pCloneId, Guid pLayoutId) {
			HPLayoutOrgUnitVO hplou = new HPLayoutOrgUnitVO();
			if(pCloneId) {
				hplou.Id = Id;
			}
      hplou.Layout = pLayoutId;
			hplou.OrgUnitId = OrgUnitId;
			return hplou;
		}

    public override Common.AtVO Clone(bool pCloneId) {
	    return Clone(pCloneId, Layout);
    }

    #endregion

  }
}
