using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Data.Sql;

namespace TelsaVio.Core.Objects
{
    /// <summary>
    /// Business object of the home page message buttons; List() gives all buttons of all messages.
    /// </summary>
    public class HPMsgButtonBO : welvolor.dalnetix.Core.Objects.BaseBO<HPMsgButtonVO, HPMsgButtonDO>
    {
        public HPMsgButtonBO()
        {
        }

        public HPMsgButtonBO(HPMsgButtonVO vo) : base(vo)
        {
        }
    }
}
