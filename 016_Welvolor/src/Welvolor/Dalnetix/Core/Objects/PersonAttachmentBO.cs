/*
 * Gives static lookups of person attachments by owning person or by questionnaire result, both
 * passed straight to the PersonAttachmentDO singleton, while other behaviour comes from the
 * generic BaseBO.
 */
using System;
using System.Collections.Generic;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Data.Sql;

namespace welvolor.dalnetix.Core.Objects
{
    public class PersonAttachmentBO : BaseBO<PersonAttachmentVO, PersonAttachmentDO>
    {
        public PersonAttachmentBO()
        {}

        public PersonAttachmentBO(PersonAttachmentVO pVO)
            : base(pVO)
        {}

        static public  List<PersonAttachmentVO>  ListForPerson(PersonVO owner)
        {
            return PersonAttachmentDO.Instance.ListForPerson(owner);
        }
        
		/// <summary>
		/// Returns an IEnumerable rather than a List, so callers get no List methods here.
		/// </summary>
		public static IEnumerable<PersonAttachmentVO> ListForQnrResult(Guid qnrResultId)
		{
			return PersonAttachmentDO.Instance.ListForQnrResult(qnrResultId);
		}
	}
}
