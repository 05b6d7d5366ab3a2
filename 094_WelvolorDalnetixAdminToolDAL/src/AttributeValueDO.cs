using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using Welvolor.Dalnetix.AdminTool.VO.DataImport;
using DataRow = System.Data.DataRow;
using Microsoft.Data.SqlClient;

namespace Welvolor.Dalnetix.AdminTool.DAL
{

    public class AttributeValueDO : DataAccessBase
    {
        /// <summary>
        /// The instance is protected, so derived classes can replace the singleton. No private
        /// constructor is declared, so instances can also be created directly.
        /// </summary>
        protected static AttributeValueDO instance;
        /// <summary>
        /// Instance is a SingletonProperty.
        /// </summary>
        public static AttributeValueDO Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new AttributeValueDO();
                }
                return instance;
            }
        }

        /// <summary>
        /// Lists all existing <code>AttributeValueVO</code> instances for a given attribute, if this attribute is not mandatory it inserts a dummy entry level
        /// </summary>
        /// <param name="pAttributeId">id of the attribute to look for its values</param>
        /// <param name="pIsAttributeMandatory">true if the attribute is mandatory (nullable is false) else is false</param>
        public List<AttributeValueVO> ListForAttribute(int pAttributeId, bool pIsAttributeMandatory) 
		{
			List<AttributeValueVO> list = new List<AttributeValueVO>();
            DbCommand cmd = null;
			try
			{
				cmd = GetCommand("proc_T4609_ATTRIBUTEVALUE_ListForAttribute");
				cmd.Parameters.Add(new SqlParameter("@AttributeId", SqlDbType.Int, 0));
                cmd.Parameters["@AttributeId"].Value = pAttributeId;
                
                cmd.Connection.Open();
				DbDataReader rdr = cmd.ExecuteReader(); 
				if (rdr.HasRows)
				{
					while(rdr.Read())
					{
						AttributeValueVO vo = populateVO(rdr);
						list.Add(vo);
					}
				}

                // For optional attributes the Dummy entry goes first, so a selection list offers
                // "no value" at the top; mandatory attributes get no such entry.
                if (!pIsAttributeMandatory)
                {
                    // This Dummy is inserted even when the query returned no rows, giving a list
                    // of one entry.
                    list.Insert(0, AttributeValueVO.Dummy);
                }
				return list;
			}catch(Exception e)
			{
				throw new DataAccessException(e.Message,e);
			}finally
			{
				if(cmd != null && cmd.Connection != null)
                    cmd.Connection.Dispose(); 
			}
		} 
        
        /// <summary>
        /// Creates AttributeValueVO from DataBase
        /// </summary>
        public AttributeValueVO populateVO(DbDataReader pReader)
        {
            AttributeValueVO vo = new AttributeValueVO();
            foreach (DataRow dr in pReader.GetSchemaTable().Rows)
            {
                string colname = dr[0].ToString();
                // Unlike the history mapper, this switch does not check for DBNull. A null ID_0609
                // throws on the int cast, while a null VALUE_0609 becomes an empty string through
                // ToString.
                switch (colname)
                {
                    case "ID_0609":
                        vo.Id = (int)pReader[colname];
                        break;
                    case "VALUE_0609":
                        vo.Value = pReader[colname].ToString();
                        break;
                    default:
                        break;
                }
            }
            return (vo);
        }
    }
}
