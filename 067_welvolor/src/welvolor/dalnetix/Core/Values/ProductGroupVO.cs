/*
 * Describes a product group with a name, description, cost center and group type, and reports a
 * fixed BeTypeNumber.
 */
using System;
using System.Runtime.Serialization;
using TelsaVio.Core.Values;
using welvolor.dalnetix.Core.Values;
using TelsaVio.Core.Values.Finance;

namespace welvolor.dalnetix.Core.Values
{
  /// <summary>
  /// Under this contract only Name and Description are serialized. CostCenter and ProductGroupType
  /// lack DataMember and are left out.
  /// </summary>
  [DataContract]
  public class ProductGroupVO : BaseVO
  {
    public ProductGroupVO() : base() { }

    public ProductGroupVO(Guid pId) : base() 
    {
      Id = pId;
    }

    /// <summary>
    /// Nzov skupiny
    /// </summary>
    [DataMember]
    public virtual string Name { get; set; }

    /// <summary>
    /// Popis skupiny
    /// </summary>
    [DataMember]
    public virtual string Description { get; set; }
    /// <summary>
    /// Stredisko
    /// </summary>
    public virtual CostCenterVO CostCenter { get; set; }
    /// <summary>
    /// Druh Skupiny
    /// </summary>
    public virtual ProductGroupTypeVO ProductGroupType { get; set; }


    /// <summary>
    /// Constant 607 for every instance, and the empty setter ignores writes.
    /// </summary>
    public override int BeTypeNumber
    {
      get
      {
        return 607;
      }
      set { }
    }

  }
}
