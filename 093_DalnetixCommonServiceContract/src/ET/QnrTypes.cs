/*
 * Questionnaire type table with three cached shortcuts, each resolving a fixed code through the
 * inherited ET lookup on first use.
 */
using Dalnetix.Common.Service.Contract.Dto;

namespace Dalnetix.Common.Service.Contract.ET
{
    public class QnrTypes : DramerexTypeEnumerationTable<QnrTypes>
    {
        private static DramerexTypeDto _clm;
        private static DramerexTypeDto _fileshare;
        private static DramerexTypeDto _stdQuestionaire;

        public static DramerexTypeDto Clm
        {
            get
            {
                // The field fills only once a lookup returns non-null. Until then each read
                // queries ET again; after that the stored object is returned without checking the
                // table.
                if (_clm == null)
                    _clm = ET["CLM"];
                return _clm;
            }
        }

        public static DramerexTypeDto FileShare
        {
            get
            {
                if (_fileshare == null)
                    _fileshare = ET["SHARE"];
                return _fileshare;
            }
        }

        public static DramerexTypeDto StdQuestionaire
        {
            get
            {
                if(_stdQuestionaire == null)
                    _stdQuestionaire = ET["STDQUESTIONAIRE"];
                return _stdQuestionaire;
            }
        }
    }
}
