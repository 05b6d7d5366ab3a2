/*
 * Runs proc_T0906_MSGBUTTON_for_Message, the same stored procedure HPMsgButtonBO uses, for one
 * message id and returns HPMsgButtonVO objects built by HPMsgButtonDO.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Serilog;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Data.Sql;
using TelsaVio.Data.Sql;

namespace welvolor.dalnetix.Core.Objects {
    public class HPMsgButtonResultBO : BaseBO<HPMsgButtonResultVO, HPMsgButtonResultDO> {
        private static readonly ILogger log = Log.ForContext<HPMsgButtonResultBO>();

        public HPMsgButtonResultBO() {

        }

        public HPMsgButtonResultBO(HPMsgButtonResultVO vo) : base(vo) {

        }

        public IEnumerable<HPMsgButtonVO> GetButtonsForMessage(System.Guid idMessage) {
            try {
                var parMessageId = SqlHelper.createSqlParameter("@ID_0900_MESSAGE", SqlDbType.UniqueIdentifier, idMessage);

                var result = SqlHelper.ExecuteDataset("proc_T0906_MSGBUTTON_for_Message",
                                                      new[] { parMessageId },
                                                      CommandType.StoredProcedure, 300);
                // An empty DataSet or an empty first table returns an empty list, never null.
                if (result.Tables.Count == 0 || result.Tables[0].Rows.Count == 0) {
                    return new List<HPMsgButtonVO>();
                }

                HPMsgButtonDO dataObject = new HPMsgButtonDO();
                // The projection runs lazily: PopulateVO is called for each row only as the caller
                // iterates, after this method and its try block have returned, and again on each
                // re-enumeration.
                return result.Tables[0].Rows.Cast<DataRow>().Select(row => dataObject.PopulateVO(row, true));
            } catch (System.Exception) {
                throw;
            }
        }
    }
}
