/*
 * Loads every stored attachment straight from the binary data table through SqlHelper and returns
 * each one as an AttachmentVO. Callers share one instance, created the first time Instance is
 * read.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Welvolor.Dalnetix.AdminTool.VO.Administration;
using System.Linq;
using TelsaVio.Data.Sql;
using Microsoft.Data.SqlClient;

namespace Welvolor.Dalnetix.AdminTool.BLL.Administration
{
    public class AttachmentBO: BaseBO
    {
        private static AttachmentBO instance;

        private AttachmentBO()
        {
            
        }

        public static AttachmentBO Instance
        {
            get
            {
                if (instance == null)
                    instance = new AttachmentBO();
                return instance;
            }
        }

        public List<AttachmentVO> GetAll(bool ApplyRPE = true)
        {
            // Selects all rows and columns with no filter, including the compressed bytes, and
            // casts each column directly to its property type. The list then goes through
            // ApplyChangesToList unless ApplyRPE is false.
            var list =
                SqlHelper.ExecuteDataset("SELECT * FROM dbo.T9140_BINARYDATA").Tables[0].Rows.Cast<DataRow>()
                    .Select(row => new AttachmentVO()
                                       {
                                           Id = (Guid)row["ID_9140"],
                                           CompressedData = (Byte[])row["COMPRESSEDDATA_9140"],
                                           Filename = (string)row["FILENAME_9140"],
                                           AddDate = (DateTime?)row["ADDDATE_9140"],
                                           ChangeDate = (DateTime?)row["CHANGEDATE_9140"]
                                       }).ToList();

            if (ApplyRPE) { list = ApplyChangesToList(list); }

            return list;
        }
    }
}
