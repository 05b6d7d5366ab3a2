/*
 * Business object for presentation data entries that adds to the BaseBO operations a static lookup
 * listing the entries for one presentation id through PresentationDataDO.Instance.
 */
using System;
using System.Collections.Generic;

using welvolor.Common.Utils;

using welvolor.dalnetix.Data.Sql;
using welvolor.dalnetix.Data.Sql.CLM;
using welvolor.dalnetix.Core.Values.CLM;
using welvolor.dalnetix.Core.Values;

using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Core.Objects
{
    public class PresentationDataBO : BaseBO<PresentationDataVO, PresentationDataDO>
    {
        public PresentationDataBO()
        {
        }

        public PresentationDataBO(PresentationDataVO pVO) : base(pVO)
        {
        }

        public static List<PresentationDataVO> ListForPresentation(Guid presentationId)
        {
            return PresentationDataDO.Instance.ListForPresentation(presentationId);
        }
    }
}
