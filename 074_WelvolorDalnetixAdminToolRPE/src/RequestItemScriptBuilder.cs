/*
 * Fills a SQL script template with literals taken from one value object and, optionally, a batch
 * row. RenderTemplate first replaces each &(name) placeholder: it looks up a parameter mapping for
 * the entity id and that name, reads the mapped property path from the value object and formats
 * the result by the mapped SQL type. It then replaces each #(Entity.Path) placeholder, where only
 * the Batch entity resolves. Property paths are followed one dotted segment at a time through
 * reflection on runtime types.
 */
using System;
using System.Reflection;
using System.Text.RegularExpressions;

using Welvolor.Dalnetix.AdminTool.RPE.Data;

using Match = System.Text.RegularExpressions.Match;

namespace Welvolor.Dalnetix.AdminTool.RPE
{
    public class RequestItemScriptBuilder
    {
        private readonly object valueObject;
        private readonly int sqlEntityId;
        /// <summary>
        /// Cached at construction; every &amp;() property path starts from this type.
        /// </summary>
        private readonly System.Type objectType;
        /// <summary>
        /// May be null; only #(Batch.…) placeholders need it.
        /// </summary>
        private readonly BatchRow batch;

        public RequestItemScriptBuilder(object pValueObject, int pSqlEntityId, BatchRow pBatch)
        {
            valueObject = pValueObject;
            sqlEntityId = pSqlEntityId;
            batch = pBatch;
            // Calling GetType on the value object means a null pValueObject throws here.
            objectType = pValueObject.GetType();
        }

        public string RenderTemplate(string template, bool validation)
        {
            // The group takes everything up to the first closing parenthesis, so a parameter name
            // cannot contain ')'.
            template = Regex.Replace(template, @"[&][(](?<SqlName>[^)]*)[)]", 
                m =>
                {
                    string sqlName = m.Groups["SqlName"].Value;
                    SqlEntityParamMappingRow sqlEntityParamMapping = 
                    	MetadataStaticLists.Instance.GetSqlEntityParamMappingBySqlEntityIdAndSqlName(sqlEntityId, sqlName);
                    // A placeholder without a mapping aborts the whole render with
                    // ApplicationException rather than staying in the text.
                    if (sqlEntityParamMapping == null)
                    	throw new System.ApplicationException(
                    	    string.Format("SqlEntityParamMapping not found for sqlEntityId = '{0}' and sqlName = '{1}'.", sqlEntityId, sqlName));
                    
                    object value = GetPropertyValue(sqlEntityParamMapping.AppName, objectType, valueObject);
                    // A null property value, including one cut short by a null in the middle of a
                    // dotted path, becomes the SQL keyword null.
                    return value == null ? "null" : GetValueBySqlType(value, sqlEntityParamMapping.SqlType, validation);
                });

            // Batch reference:
            template = Regex.Replace(template, @"[#][(](?<AppName>[^)]*)[)]", ReplaceRpeParameter);

            return template;
        }

        private string ReplaceRpeParameter(Match match)
        {            
            object value = null;
            string fullPath = match.Groups["AppName"].Value;
            // Text without a dot, or with a prefix other than Batch, leaves value null and renders
            // as null; for example #(Batch.Name) reads Name from the batch row, while
            // #(Other.Name) becomes null.
            int pos = fullPath.IndexOf('.');
            if (pos != -1)
            {
                // get entity:
                string entityName = fullPath.Substring(0, pos);
                string propertyPath = fullPath.Substring(pos + 1);
                if (entityName == "Batch")
                {
                    // A Batch reference without a batch row throws instead of rendering null.
                    if (batch == null)
                    	throw new System.Exception("Moficiation script refers to batch data, but the request is batch-less");
                    value = GetPropertyValue(propertyPath, typeof(BatchRow), batch);
                }
            }
            return value == null ? "null" : GetValueByType(value);
        }

        private string GetValueBySqlType(object value, string sqlType, bool validation)
        {
            // The type strings are matched case-sensitively; any SQL type not listed falls to the
            // default branch.
            switch ( sqlType )
            {
                case "image":
                    if (value is byte[])
                    	return "0x" + BitConverter.ToString((byte[])value).Replace("-", string.Empty);
                    return value.ToString();
                case "varbinary":
                    // A value that is not a byte array throws InvalidCastException here, unlike
                    // the image branch, which falls back to ToString.
                    return "0x" + BitConverter.ToString((byte[])value).Replace("-", string.Empty);
                case "datetime":
                case "date":
                case "datetime2":
                case "smalldatetime":
                    // DateTime.MinValue and MaxValue act as empty markers and render as null;
                    // other values print only whole seconds, dropping any milliseconds.
                    if ((value is DateTime) && (((DateTime)value == DateTime.MinValue) || ((DateTime)value == DateTime.MaxValue)))
                        return "null";
                    return string.Format("'{0:yyyy-MM-dd HH:mm:ss}'", value);
                case "nvarchar":
                case "nchar":
                case "char":
                case "varchar":
                    if (value == null)
                        return "null";
                    
                    //Double the "'" inside values: (Example: O'Sullivan -> O''Sullivan)
                    value = value.ToString().Replace("'", "''");
                    
                    // validation selects a plain quoted literal; otherwise the N prefix marks a
                    // Unicode literal.
                    if (validation)
                        return string.Format("'{0}'", value);
                    else
                        return "N'" + value + "'";
                case "uniqueidentifier":
                    // Guid.Empty stands for no value; a value that is not a Guid throws
                    // InvalidCastException.
                    if ((Guid)value == Guid.Empty)
                        return "null";
                    else
                        return string.Format("'{0}'", value);
                case "money":
                case "float":
                case "decimal":
                    string res = string.Format("'{0}'", value);
					// Example: 5 gives "'5'", which has no separator and a length of 3, so the
					// closing quote is cut and ",0'" appended, giving "'5,0'". The next step then
					// turns this into "'5.0'". A value formatted with a comma as decimal
					// separator, such as 1,5, also ends as '1.5'.
					if (!res.Contains(",") && !res.Contains(".") && res.Length > 2)
					{
						res = res.Remove(res.Length - 1);
						res = res + ",0'";
					}
                	res = res.Replace(',', '.');
					return res;
                case "bit":
                    // The cast throws InvalidCastException for a value that is not a bool.
                    if ((bool)value == true)
                        return "1";
                    if ((bool)value == false)
                        return "0";
                    return value.ToString();
                case "ntext":
                case "text":
                case "xml":
                    // Inner quotes are doubled but no surrounding quotes are added, so the
                    // template itself must supply them.
                    return value.ToString().Replace("'", "''");
                default:                    
                    // Entity values supply their own literal through IRpeEntity.
                    if (value is IRpeEntity)
                    	return ((IRpeEntity) value).ToSqlParameterValue();
                	return value.ToString();
                
            }
        }

        /// <summary>
        /// Chooses the literal by runtime type name instead of SQL type. Strings and Guids are
        /// quoted with doubled inner quotes, and DateTime uses the same whole-second format as
        /// GetValueBySqlType. Any other value goes through IRpeEntity or ToString unquoted.
        /// </summary>
        private string GetValueByType(object value)
        {
            if (value != null)
            {
                string typename = value.GetType().Name;
                switch (typename)
                {
                    case "DateTime":
                        return string.Format("'{0:yyyy-MM-dd HH:mm:ss}'", value);
                    case "String":
                    case "Guid":
                        return string.Format("'{0}'", value.ToString().Replace("'", "''"));
                    default:
                        if (value is IRpeEntity)
                            return ((IRpeEntity) value).ToSqlParameterValue();
                        break;
                }
                return value.ToString();
            }
            else
            {
                return "null";
            }
        }

        /// <summary>
        /// Example: "Customer.Address.City" reads Customer on type, then recurses with
        /// "Address.City" on the runtime type of that value; a null at any step returns null
        /// instead of throwing.
        /// </summary>
        private object GetPropertyValue(string propertyName, System.Type type, object o)
        {
            int pos = propertyName.IndexOf('.');
            if (pos != -1)
            {
                // get entity:
                string entityName = propertyName.Substring(0, pos);
                string propertyPath = propertyName.Substring(pos + 1);
                PropertyInfo pi = GetPropertyInfo(entityName, type);
                object val = pi.GetValue(o, null);
                return val != null ? GetPropertyValue(propertyPath, val.GetType(), val) : null;
            }
            else
            {
                PropertyInfo pi = GetPropertyInfo(propertyName, type);
                return pi.GetValue(o, null);
            }
        }

        private PropertyInfo GetPropertyInfo(string propertyName, System.Type type)
        {
            PropertyInfo pi = type.GetProperty(propertyName);
            // A missing property throws ApplicationException naming both the type and the
            // property.
            if (pi == null) 
            	throw new System.ApplicationException(string.Format("Expecting property {1} on type {0}", type.FullName, propertyName));
            return pi;
        }

        /// <summary>
        /// Builds an upper-case hex literal prefixed with 0x, two characters per byte; an empty
        /// array gives "0x".
        /// </summary>
        public static string HexStr(byte[] p)
        {
            char[] c = new char[p.Length * 2 + 2];
            c[0] = '0';
            c[1] = 'x';
            byte b;

            // x starts after the two-character prefix and advances twice per byte, once in the
            // body and once in the loop header.
            for (int y = 0, x = 2; y < p.Length; ++y, ++x)
            {
                b = ((byte)(p[y] >> 4));
                // A nibble of 0-9 is offset to the ASCII digits and 10-15 to 'A'-'F'; for example,
                // byte 0x3F gives '3' then 'F'.
                c[x] = (char)(b > 9 ? b + 0x37 : b + 0x30);
                b = ((byte)(p[y] & 0xF));
                c[++x] = (char)(b > 9 ? b + 0x37 : b + 0x30);
            }
            
            return new string(c);
        }
    }
}
