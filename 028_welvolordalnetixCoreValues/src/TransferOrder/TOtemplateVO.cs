/*
 * Describes a transfer order template: name, sort order, role, template type and FSM type, the
 * distributor ids it allows, and one sales discount relation id.
 */
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Core.Values.TransferOrder
{
    public class TOtemplateVO : BaseVO
    {
        #region Proprieties

        public string Name { get { return _Name; } set { _Name = value; } }
        private string _Name;

        public int Sorder { get { return _Sorder; } set { _Sorder = value; } }
        private int _Sorder;

        public RoleVO Role { get { return _Role; } set { _Role = value; } }
        private RoleVO _Role;

        /// <summary>
        /// Type is backed by _TOTemplateType, whose TypeEnum turns the key into a template type.
        /// </summary>
        public TOtemplateTypeVO Type { get { return _TOTemplateType; } set { _TOTemplateType = value; } }
        private TOtemplateTypeVO _TOTemplateType;

        public TOtemplateFSMTypeVO TOtemplateFSMType { get { return _TOtemplateFSMType; } set { _TOtemplateFSMType = value; } }
        private TOtemplateFSMTypeVO _TOtemplateFSMType;

        public List<Guid> AllowedDistributorsId { get => _AllowedDistributorsId; set => _AllowedDistributorsId = value; }
        /// <summary>
        /// Starts as an empty list, so a new template holds no distributor ids until some are
        /// added.
        /// </summary>
        private List<Guid> _AllowedDistributorsId = new List<Guid>();

        /// <summary>
        /// Reads Guid.Empty until assigned.
        /// </summary>
        public Guid SalesDiscountRelationId { get => _SalesDiscountRelationsId; set => _SalesDiscountRelationsId = value; }
        private Guid _SalesDiscountRelationsId;
        #endregion Proprieties

        #region Constructors

        public TOtemplateVO() { }

        public TOtemplateVO(Guid pId) : base() { Id = pId; }
        #endregion Constructors
    }
}
