/*
 * Reads tags, address-tag links and user-tag links from stored procedures into value objects, and
 * builds the SQL parameter lists used to save each of the three. Each list method runs one
 * procedure with no parameters, walks the first result table and fills one value object per row,
 * in the order the procedure returns them. Tag rows go through the inherited PopulateVO path plus
 * a positional read of SeeAll, while link rows are mapped by the PopulateBEVO overloads from fixed
 * column names.
 */
using System;
using System.Collections.Generic;
using System.Data;
using TelsaVio.Core.Values;
using Microsoft.Data.SqlClient;

namespace TelsaVio.Data.Sql
{
    public class TagDO : welvolor.dalnetix.Data.Sql.BaseDOgeneric<TagDO, TagVO>
    {
        protected override int TableNo
        {
            get { return 7; }
        }
        protected override string TableName
        {
            get { return "TAG"; }
        }

        public List<TagVO> ListTags()
        {
            List<TagVO> listTags = new List<TagVO>();

            DataSet ds = SqlHelper.ExecuteDataset("proc_T0007_TAG_list", null, CommandType.StoredProcedure,COMMAND_TIMEOUT);
            foreach(DataRow dr in ds.Tables[0].Rows)
            {
                TagVO vo = new TagVO();
                PopulateVO(vo, dr, true);
                // SeeAll is read from the third column by position, not by name, and is only ever
                // set to true: a false or DBNull cell fails Equals(true) and leaves the value as
                // the new object holds it.
                if (dr.ItemArray[2].Equals(true))
                {
                    vo.SeeAll = true;
                }
                listTags.Add(vo);
            }
            return listTags;
        }

        public List<AddressTagVO> ListAddressTags()
        {
            List<AddressTagVO> listAddressTags = new List<AddressTagVO>();

            DataSet ds = SqlHelper.ExecuteDataset("proc_T0008_ADDRESSTAG_list", null, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                AddressTagVO vo = new AddressTagVO();
                PopulateBEVO(vo, dr);
                listAddressTags.Add(vo);
            }
            return listAddressTags;
        }

        public List<UserTagVO> ListUserTags()
        {
            List<UserTagVO> listUserTags = new List<UserTagVO>();

            DataSet ds = SqlHelper.ExecuteDataset("proc_T0005_USERTAG_list", null, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                var vo = new UserTagVO();
                PopulateBEVO(vo, dr);
                listUserTags.Add(vo);
            }
            return listUserTags;
        }

        /// <summary>
        /// Each id column is cast straight to Guid, so a DBNull or a missing column in any of the
        /// three throws instead of producing an empty id.
        /// </summary>
        public virtual void PopulateBEVO(AddressTagVO vo, DataRow dr)
        {
            vo.Id = (Guid)dr["ID_0008"];
            vo.TagID = (Guid)dr["ID_0007_TAG"];
            vo.AddressId = (Guid)dr["ID_0011_ADDRESS"];
        }

        public virtual void PopulateBEVO(UserTagVO vo, DataRow dr)
        {
            vo.Id = (Guid)dr["ID_0005"];
            vo.TagId = (Guid)dr["ID_0007_TAG"];
            vo.UserId = (Guid)dr["ID_0090_USER"];

            var validFromCol = "VALIDFROM_0005";
            var validToCol = "VALIDTO_0005";

            // The validity columns are optional; when a result set lacks one, that bound keeps its
            // constructed value. When present, a database null becomes an open bound, MinValue for
            // the start and MaxValue for the end, and any other value is read back by parsing its
            // string form.
            if (dr.Table.Columns.Contains(validFromCol))
            {
                vo.ValidFrom = dr[validFromCol]!=DBNull.Value ? DateTime.Parse(dr[validFromCol].ToString()) : DateTime.MinValue;
            }
            if (dr.Table.Columns.Contains(validToCol))
            {
               vo.ValidTo = dr[validToCol] != DBNull.Value ? DateTime.Parse(dr[validToCol].ToString()) : DateTime.MaxValue;
            }
        }


        /// <summary>
        /// Only the id and name columns are mapped here; any other column name falls through the
        /// switch, so SeeAll is not filled by this method.
        /// </summary>
        public override void PopulateColumn(TagVO vo, string columnName, object value)
        {
            switch (columnName)
            {
                case "ID_0007":
                    vo.Id = (Guid)value;
                    break;
                case "NAME_0007":
                    vo.Name = value.ToString();
                    break;
            }
        }

        /// <summary>
        /// The id is sent as InputOutput so that a value the procedure writes back can be read from
        /// this parameter after execution; the name is declared as NVarChar of size 500.
        /// </summary>
        protected override List<SqlParameter> PrepareSaveParameters(TagVO values)
        {
            return new List<SqlParameter>()
			{
			    SqlHelper.createSqlParameter("@ID_0007", ParameterDirection.InputOutput, SqlDbType.UniqueIdentifier, values.Id),
				SqlHelper.createSqlParameter("@NAME_0007", SqlDbType.NVarChar,500, values.Name),
				SqlHelper.createSqlParameter("@SEEALL_0007", SqlDbType.Bit, values.SeeAll)
			};
        }

        /// <summary>
        /// This is an overload rather than an override, chosen only for an AddressTagVO argument.
        /// All three ids are plain input parameters, so no id comes back.
        /// </summary>
        protected List<SqlParameter> PrepareSaveParameters(AddressTagVO values)
        {
            return new List<SqlParameter>()
            {
                SqlHelper.createSqlParameter("@ID_0008", SqlDbType.UniqueIdentifier, values.Id),
                SqlHelper.createSqlParameter("@ID_0007_TAG", SqlDbType.UniqueIdentifier, values.TagID),
                SqlHelper.createSqlParameter("@ID_0011_ADDRESS", SqlDbType.UniqueIdentifier, values.AddressId)
			
            };        
        }

        protected List<SqlParameter> PrepareSaveParameters(UserTagVO values)
        {
            // ValidFrom and ValidTo go out as SqlDbType.DateTime, whose range starts at
            // 1753-01-01. An unbounded ValidFrom of DateTime.MinValue is therefore sent as null.
            return new List<SqlParameter>
            {
                SqlHelper.createSqlParameter("@ID_0005", SqlDbType.UniqueIdentifier, values.Id),
                SqlHelper.createSqlParameter("@ID_0007_TAG", SqlDbType.UniqueIdentifier, values.TagId),      
                SqlHelper.createSqlParameter("@ID_0090_USER", SqlDbType.UniqueIdentifier, values.UserId),     
                SqlHelper.createSqlParameter("@VALIDFROM_0005", SqlDbType.DateTime, values.ValidFrom == DateTime.MinValue ? DBNull.Value : values.ValidFrom),      
                SqlHelper.createSqlParameter("@VALIDTO_0005", SqlDbType.DateTime, values.ValidTo)     
            };
        }
    }
}
