/*
 * Links one PrintTemplateVO to one EntryTypeVO through plain backing fields. Both references start
 * null, and the Guid constructor sets only Id, so the references must be filled in afterwards.
 */
using System;
using TelsaVio.Core.Values;
using TelsaVio.Core.Values.Finance.ExpenseDiary;

namespace welvolor.dalnetix.Core.Values.Finance.ExpenseDiary
{
    public class EDPrintTemplateVO : BaseVO
    {
        private PrintTemplateVO _printTemplate;
        public PrintTemplateVO PrintTemplate
        {
            get { return _printTemplate; }
            set { _printTemplate = value; }
        }

        private EntryTypeVO _entryType;
        public EntryTypeVO EntryType
        {
            get { return _entryType; }
            set { _entryType = value; }
        }

        public EDPrintTemplateVO()
        {
        }

        public EDPrintTemplateVO(Guid pId)
        {
            Id = pId;
        }
    }
}
