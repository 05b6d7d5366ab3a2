/*
 * Wraps expense diary attachment values in a business object built on the shared base class, and
 * offers a static lookup that lists one entry's attachments through the data layer.
 */
namespace TelsaVio.Core.Objects.Finance.ExpenseDiary
{
    using System.Collections.Generic;
    using welvolor.dalnetix.Core.Objects;
    using welvolor.dalnetix.Data.Sql.Finance.ExpenseDiary;
    using welvolor.dalnetix.Core.Values.Finance.ExpenseDiary;
    using TelsaVio.Core.Values.Finance.ExpenseDiary;
    
    
    public class EDAttachmentBO : BaseBO<welvolor.dalnetix.Core.Values.Finance.ExpenseDiary.EDAttachmentVO, welvolor.dalnetix.Data.Sql.Finance.ExpenseDiary.EDAttachmentDO>
    {
        
        public EDAttachmentBO()
        {
        }
        
        public EDAttachmentBO(welvolor.dalnetix.Core.Values.Finance.ExpenseDiary.EDAttachmentVO pVO) : 
            base(pVO)
        {
        }

        /// <summary>
        /// Adds no filtering or caching; it returns whatever the data object's static Instance
        /// gives for this entry.
        /// </summary>
        public static List<EDAttachmentVO> ListForEntry(EntryVO entry)
        {
            return EDAttachmentDO.Instance.ListForEntry(entry);
        }
    }
}
