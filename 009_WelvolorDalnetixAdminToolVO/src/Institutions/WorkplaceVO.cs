/*
 * Holds one workplace of a person: institution, unit, position, an owned address, three spec
 * Guids, three ID strings, a sort order and a primary flag. The address is a synchronized child
 * whose Id is exposed as AddressId. The primary flag is kept as a bool but synchronized as the
 * integer Primary. Clone can hand the copy to another person.
 */
using System;
using Welvolor.Dalnetix.AdminTool.RPE.Attributes;
using Welvolor.Dalnetix.AdminTool.VO;

namespace Welvolor.Dalnetix.AdminTool.VO.Institutions
{
  [EntityLocalizableKey("Workplace")]
  [SynchronizationIdAttribute("Id")]
  [Serializable]
  public class WorkplaceVO : BEVO
  {

    #region Constructor

	  public WorkplaceVO() {
			Id = Guid.NewGuid();
		}

	  public WorkplaceVO(Guid pId) {
			Id = pId;
		}

    #endregion

    [SynchronizationAttribute] public Guid PersonId { get; set; }
    [SynchronizationAttribute] public Guid InstiId { get; set; }
    /// <summary>
    /// Derived and read-only: Guid.Empty when no Address is attached, otherwise the Address's own
    /// Id, so it changes whenever Address is replaced.
    /// </summary>
    [SynchronizationAttribute] public Guid AddressId {
      get {
        if (Address == null) {
          return Guid.Empty;
        }
        return Address.Id;
      }
    }
    [ChildSynchronization]
    public AddressVO Address { get; set; }
    [SynchronizationAttribute] public Guid PositionId { get; set; }
    [SynchronizationAttribute] public Guid InstUnitId { get; set; }
    /// <summary>
    /// Integer view of IsPrimary: it reads 1 or 0, and on write any value above zero means true, so
    /// 2 reads back as 1 and -1 reads back as 0.
    /// </summary>
    [SynchronizationAttribute] public int Primary {
      get { return (IsPrimary ? 1 : 0); }
      set { IsPrimary =  (value > 0); }
    }
    public bool IsPrimary { get; set; }
    [SynchronizationAttribute] public String Data { get; set; }
    [SynchronizationAttribute] public String IdNo1 { get; set; }
    [SynchronizationAttribute] public String IdNo2 { get; set; }
    [SynchronizationAttribute] public String IdNo3 { get; set; }
    [SynchronizationAttribute] public int Sorder { get; set; }
    [SynchronizationAttribute] public Guid Spec1Id { get; set; }
    [SynchronizationAttribute] public Guid Spec2Id { get; set; }
    [SynchronizationAttribute] public Guid Spec3Id { get; set; }

    #region Clone methods

	  /// <summary>
	  /// PersonId comes from pPersonId, and the same pCloneId flag is passed on to Address.Clone;
	  /// when there is no Address, the copy's stays null and its AddressId is Guid.Empty.
	  /// </summary>
	  public WorkplaceVO Clone(bool pCloneId, Guid pPersonId) {
			WorkplaceVO wp = new WorkplaceVO();
			if(pCloneId) {
				wp.Id = Id;
			}
      wp.PersonId = pPersonId;
      wp.InstiId = InstiId; 
      if (Address != null) {
				wp.Address = (AddressVO)Address.Clone(pCloneId);
			}
      wp.PositionId = PositionId;
      wp.InstUnitId = InstUnitId;
      // Copied through the integer view; the round trip keeps the bool, since 1 maps back to true
      // and 0 to false.
      wp.Primary = Primary;
      wp.Data = Data;
      wp.IdNo1 = IdNo1;
      wp.IdNo2 = IdNo2;
      wp.IdNo3 = IdNo3;
      wp.Sorder = Sorder;
      wp.Spec1Id = Spec1Id;
      wp.Spec2Id = Spec2Id;
      wp.Spec3Id = Spec3Id;
			return wp;
		}

    /// <summary>
    /// Keeps the current PersonId.
    /// </summary>
    public override Common.AtVO Clone(bool pCloneId) {
	    return Clone(pCloneId, PersonId);
    }

    #endregion

  }
}
