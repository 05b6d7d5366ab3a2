/*
 * Groups an institution, its owner user, that owner's manager and a note into one object. The
 * constructor leaves OriginalInst and Employees null, so they must be assigned separately.
 */
using TelsaVio.Core.Values;
using System.Collections.Generic;

namespace dalnetix.Notifications.Emails
{
    public class InstitutionURCompositeObject
    {
        public InstitutionURCompositeObject(InstitutionVO pInst, UserVO pUROwner, PersonVO pUROwnerManager, string note)
        {
            Inst = pInst;
            UROwner = pUROwner;
            UROwnerManager = pUROwnerManager;
            Note = note;
        }

        public string Note { get; set; }
        public InstitutionVO Inst { get; set; }
        public InstitutionVO OriginalInst { get; set; }
        public UserVO UROwner { get; set; }
        public PersonVO UROwnerManager { get; set; }
        public List<PersonVO> Employees { get; set; }
    }
}
