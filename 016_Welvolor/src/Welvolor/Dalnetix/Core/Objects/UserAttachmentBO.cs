/*
 * BaseBO-based holder for a user attachment, adding a static list of one owner's attachments from
 * the UserAttachmentDO singleton; both constructors hand off to BaseBO.
 */
using System.Collections.Generic;

using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Data.Sql;

using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Core.Objects
{
    public class UserAttachmentBO : BaseBO<UserAttachmentVO, UserAttachmentDO>
    {
        public UserAttachmentBO()
            : base()
        {
        }

        public UserAttachmentBO(UserAttachmentVO pVO)
            : base(pVO)
        {
        }

        public static List<UserAttachmentVO> ListForUser(UserVO owner)
        {
            return UserAttachmentDO.Instance.ListForUser(owner);
        }
    }
}
