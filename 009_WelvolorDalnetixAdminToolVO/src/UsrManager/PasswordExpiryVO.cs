using Welvolor.Dalnetix.AdminTool.RPE.Attributes;
using Welvolor.Dalnetix.AdminTool.VO.Common;
using System;
namespace Welvolor.Dalnetix.AdminTool.VO.UsrManager
{
    /// <summary>
    /// Has no Serializable attribute, unlike the other objects in this group.
    /// </summary>
    [SynchronizationIdAttribute("Id")]
    public class PasswordExpiryVO : BEVO
    {
        public PasswordExpiryVO()
        {
            Id = Guid.NewGuid();
        }
        public PasswordExpiryVO(Guid pId)
        {
            Id = pId;
        }
        [SynchronizationAttribute]
        public Guid UserId { get; set; }
        [SynchronizationAttribute]
        public Guid TokenId { get; set; }
        public override AtVO Clone(bool pCloneId)
        {
            return Clone(pCloneId, UserId);
        }
        /// <summary>
        /// Copies the token for pUserId; the TokenId is kept as is, so both objects refer to the
        /// same token.
        /// </summary>
        public PasswordExpiryVO Clone(bool pCloneId, Guid pUserId)
        {
            PasswordExpiryVO loClone = new PasswordExpiryVO();
            if (pCloneId)
            {
                loClone.Id = Id;
            }
            loClone.UserId = pUserId;
            loClone.TokenId = TokenId;
            return loClone;
        }
    }
}
