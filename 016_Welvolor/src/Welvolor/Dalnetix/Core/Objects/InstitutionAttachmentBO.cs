using System;
using System.Collections.Generic;
using welvolor.dalnetix.Core.Values;
using TelsaVio.Core.Values;
using welvolor.dalnetix.Data.Sql;

namespace welvolor.dalnetix.Core.Objects {
    /**
    *  BO pro objekt Prilohy u organizaci
    */
    public class InstitutionAttachmentBO : BaseBO<InstitutionAttachmentVO, InstitutionAttachmentDO> {
        public InstitutionAttachmentBO() { }
        public InstitutionAttachmentBO(InstitutionAttachmentVO pVO) : base(pVO) { }

        /// <summary>
        /// Vraci vsechny prilohy pro danou organizace
        /// </summary>
        /// <param name="owner">Vlastnik priloh</param>
        /// <returns></returns>
        public static List<InstitutionAttachmentVO> ListForInstitution(InstitutionVO owner) {
            return BaseDOgeneric<InstitutionAttachmentDO, InstitutionAttachmentVO>.Instance.ListForInstitution(owner);
        }

        /// <summary>
        /// Vraci vsechny prilohy pro institucni dotaznik
        /// </summary>
        /// <param name="qnrResultId"></param>
        /// <returns></returns>
        public static IEnumerable<InstitutionAttachmentVO> ListForQnrResult(Guid qnrResultId) {
            return BaseDOgeneric<InstitutionAttachmentDO, InstitutionAttachmentVO>.Instance.ListForQnrResult(qnrResultId);
        }
    }
}
