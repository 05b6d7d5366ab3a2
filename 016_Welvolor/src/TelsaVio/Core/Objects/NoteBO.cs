/*
 * Wraps one note value object and forwards its persistence to the NoteDO singleton. Instance
 * methods save or delete the wrapped Values, while static methods query notes by referenced object
 * or sync notes given as a NoteVO or a DataRow.
 */
using System.Collections.Generic;
using TelsaVio.Core.Values;
using TelsaVio.Data.Sql;
using welvolor.dalnetix.Core.Objects;
using welvolor.dalnetix.Data.Sql;

namespace TelsaVio.Core.Objects
{
    /// <summary>
    /// Class <c>NoteBO</c> used to cover Note case
    /// </summary>
    public class NoteBO : IBusinessObject
    {
        public NoteVO Values { get; set; }

        public NoteBO()
        {
            Values = new NoteVO();
        }

        public NoteBO(NoteVO pVO)
        {
            // A null argument becomes an empty NoteVO, so Values is not null straight after
            // construction.
            Values = pVO ?? (new NoteVO());
        }

        public IValueObject ValuesVO
        {
            get { return Values; }
        }

        /// <summary>
        /// save - used to save Note in DB
        /// </summary>
        /// <param name="pChangeUser">user making the change</param>
        /// <param name="pChangeLog">boolean parameter (true/false)</param>
        public void save(UserVO pChangeUser, bool pChangeLog)
        {
            NoteDO.Instance.Save(Values, pChangeUser, pChangeLog);
        }


        public static List<NoteVO> findAllForReferencedObject(IValueObject pReferencedObject)
        {
            return NoteDO.Instance.findForReferencedObject(pReferencedObject);
        }


        public static IEnumerable<NoteVO> FindForReObject(IValueObject pRefObj, IValueObject pRefRelObj1, IValueObject pRefRelObj2, IValueObject pOwner)
        {
            // The four arguments are packed into a template NoteVO that findForReObject receives
            // as its search criteria.
            NoteVO refer = new NoteVO { ReferencedObject = pRefObj,
                ReferencedRelatedObject1 = pRefRelObj1,
                ReferencedRelatedObject2 = pRefRelObj2,
                Owner = pOwner                
            };
            return NoteDO.Instance.findForReObject(refer);
        }
        
        public void delete(UserVO pChangeUser, bool pChangeLog)
        {
            // Only the note's Id and the user's LoginName are passed on, and pChangeUser must not
            // be null because LoginName is read from it.
            NoteDO.Instance.Delete(Values.Id,pChangeUser.LoginName, pChangeLog);
        }

        public static bool SyncSave(NoteVO pVO)
        {
            return NoteDO.Instance.SyncSave(pVO);
        }
        public static bool SyncSave(System.Data.DataRow pData)
        {
            return NoteDO.Instance.SyncSave(pData);
        }
    }
}
