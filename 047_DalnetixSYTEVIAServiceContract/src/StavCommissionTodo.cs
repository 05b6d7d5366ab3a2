/*
 * Property bag for one pending commission item: investor, ids of the item and its parent, gross
 * profit, date, optional change dates and a commission count.
 */
namespace Dalnetix.SYTEVIA.Service.Contract;

/// <summary>
/// Only the implicit parameterless constructor exists, so values are filled by setting properties.
/// </summary>
public class StavCommissionTodo
{
    #region Properties

    public string Investor { get; set; }

    public System.Guid Id { get; set; }

    public System.Guid ParentId { get; set; }

    public string ParentTypeKey { get; set; }

    public System.Guid ZiskatelId { get; set; }

    public decimal BruttoZisk { get; set; }

    public System.DateTime Date { get; set; }

    public System.DateTime? ZiskatelChangedate { get; set; }

    public System.DateTime? BruttoChangedate { get; set; }

    public System.DateTime? NettoChangedate { get; set; }

    public int CommissionsCount { get; set; }

    public System.DateTime? CommissionsMinChangedate { get; set; }

    #endregion
    #region Ctor

    #endregion
}
