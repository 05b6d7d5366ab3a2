/*
 * Business object for audit items that inherits the find, save, delete and list operations of
 * BaseBO and adds read-only shortcuts to the load state of its values.
 */
using TelsaVio.Core.Values;
using TelsaVio.Core.Objects;

using welvolor.dalnetix.Data.Sql;
using welvolor.dalnetix.Core.Values;

namespace welvolor.dalnetix.Core.Objects
{
    public class AuditItemBO : BaseBO<AuditItemVO, AuditItemDO>
    {
        public AuditItemBO()
        {
        }

        public AuditItemBO(AuditItemVO vo) : base(vo)
        { 
        
        }
        
        /// <summary>
        /// Both flags read straight from Values, so they reflect whatever value object is currently
        /// assigned.
        /// </summary>
        public bool IsNew
        {
            get { return Values.IsNew; }
        }

        public bool IsLoaded
        {
            get { return Values.IsLoaded; }
        }
    }
}
