/*
 * Loads the buttons attached to one message by running proc_T0906_MSGBUTTON_for_Message with the
 * message id and mapping each returned row through HPMsgButtonDO.PopulateVO.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Serilog;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Data.Sql;
using TelsaVio.Data.Sql;

namespace welvolor.dalnetix.Core.Objects {
    public class HPMsgButtonBO : BaseBO<HPMsgButtonVO, HPMsgButtonDO> {
        private static readonly ILogger log = Log.ForContext<HPMsgButtonBO>();

        public HPMsgButtonBO() {

        }

        public HPMsgButtonBO(HPMsgButtonVO vo) : base(vo) {

        }

        public IEnumerable<HPMsgButtonVO> GetButtonsForMessage(System.Guid idMessage) {
            try {
                var parMessageId = SqlHelper.createSqlParameter("@ID_0900_MESSAGE", SqlDbType.UniqueIdentifier, idMessage);

                var result = SqlHelper.ExecuteDataset("proc_T0906_MSGBUTTON_for_Message",
                                                      new[] { parMessageId },
                                                      CommandType.StoredProcedure, 300);
                // When no table or no rows come back, the result is an empty list rather than
                // null.
                if (result.Tables.Count == 0 || result.Tables[0].Rows.Count == 0) {
                    return new List<HPMsgButtonVO>();
                }

                HPMsgButtonDO dataObject = new HPMsgButtonDO();
                // Select is deferred, so rows become VOs only when the caller enumerates, outside
                // this try block, and each new enumeration builds fresh VOs.
                return result.Tables[0].Rows.Cast<DataRow>().Select(row => dataObject.PopulateVO(row, true));
            } catch (System.Exception) {
                throw;
            }
        }
    }
}
