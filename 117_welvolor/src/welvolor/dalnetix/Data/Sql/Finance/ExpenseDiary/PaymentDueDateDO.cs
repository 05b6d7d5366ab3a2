/*
 * Loads the payment-due-date lookup list from the proc_T3007_PAYMENTDUEDATE_list procedure and
 * turns each row into a PaymentDueDateVO. Unlike the generic data objects it derives from plain
 * BaseDO, is reached through one lazily created Instance, and maps columns itself in populateVO;
 * list calls that method with populateBaseVO set to true for every row.
 */
using TelsaVio.Core.Values.Finance.ExpenseDiary;
using TelsaVio.Data.Sql;
using System;
using System.Collections;
using System.Data;

namespace welvolor.dalnetix.Data.Sql.Finance.ExpenseDiary
{
    public class PaymentDueDateDO : BaseDO
    {
        /// <summary>
        /// Created on the first read of Instance and reused after that; the private constructor
        /// leaves Instance as the only way to get one.
        /// </summary>
        private static PaymentDueDateDO _instance;
        public static PaymentDueDateDO Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new PaymentDueDateDO();
                }
                return _instance;
            }
        }

        private PaymentDueDateDO()
        {
        }

        public void populateVO(welvolor.dalnetix.Core.Values.Finance.ExpenseDiary.PaymentDueDateVO vo, DataRow dr)
        {
            // This overload passes false, so base fields are not filled.
            populateVO(vo, dr, false);
        }

        public void populateVO(welvolor.dalnetix.Core.Values.Finance.ExpenseDiary.PaymentDueDateVO vo, DataRow dr, bool populateBaseVO)
        {
            if (populateBaseVO)
            {
                base.populateBaseVO(vo, dr);
            }

            foreach (DataColumn column in dr.Table.Columns)
            {
                // Columns holding DBNull are skipped, so the matching properties keep their
                // defaults; columns without a case are ignored.
                if (!dr[column].Equals(DBNull.Value))
                {
                    switch (column.ColumnName)
                    {
                        case "ID_3007":
							vo.Id = (System.Guid)dr[column];
                            break;
                        case "NAME_3007":
							vo.Name = (string)dr[column];
                            break;
                        case "KEY_3007":
                            vo.Key = (string)dr[column];
                            break;
                        case "SAPACCOUNT_3007":
							vo.SapAccount = (string)dr[column];
                            break;
						case "SORDER_3007":
							// SORDER_3007 must arrive as a 32-bit integer for this unboxing cast
							// to work.
							vo.Sorder = (Int32)dr[column];
							break;
					}
                }
            }

            // IsLoaded becomes true even when no column matched.
            vo.IsLoaded = true;
        }

        public ArrayList list()
        {
            ArrayList al = new ArrayList();

            // The procedure takes no parameters, so null is passed in place of a parameter array.
            DataSet ds = SqlHelper.ExecuteDataset("proc_T3007_PAYMENTDUEDATE_list", null, CommandType.StoredProcedure, COMMAND_TIMEOUT);

            foreach (DataRow row in ds.Tables[0].Rows)
            {
                welvolor.dalnetix.Core.Values.Finance.ExpenseDiary.PaymentDueDateVO v = new welvolor.dalnetix.Core.Values.Finance.ExpenseDiary.PaymentDueDateVO();
                this.populateVO(v, row, true);

                // The ArrayList is untyped, so callers must cast each element back to
                // PaymentDueDateVO.
                al.Add(v);
            }

            return al;
        }
    }
}
