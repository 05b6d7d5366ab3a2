/*
 * Adds export records to a module setting's stored XML. The existing setting document is loaded,
 * every export record of the processed file is parsed and appended under its first items element,
 * and the whole document is written back with one SQL update.
 */
using Welvolor.Dalnetix.AdminTool.VO.DataProcess;
using TelsaVio.Data.Sql;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Welvolor.Dalnetix.AdminTool.BLL.DataProcess.Exporters
{
    public class DisableTOproductByWholesalerExporter : BaseModuleSettingExporter
    {
        /// <summary>
        /// The base class receives the settings key read from a new module setting instance.
        /// </summary>
        public DisableTOproductByWholesalerExporter()
            : base(new welvolor.dalnetix.Core.Objects.TransferOrder.Validation.DisableProductByWholesalerModuleSetting().SettingsKey)
        {
        }

        public override int Export(ProcessFile file)
        {
            XDocument createdData = GetOldData();

            // First throws if the document has no items element. New items are appended after the
            // existing ones with no duplicate check.
            XElement items = createdData.Root.Descendants("items").First();



            List<XElement> addData = GetNewData(file);

            items.Add(addData);

            SqlHelper.ExecuteNonQuery(GetUpdateSql(createdData), null, System.Data.CommandType.Text, 300);

            return addData.Count;
        }

        private List<XElement> GetNewData(ProcessFile file)
        {
            // The XML column is cast to nvarchar(max) so each row arrives as a string;
            // XElement.Parse throws on malformed XML.
            var data = SqlHelper.ExecuteDataset($"select cast(DATA_9302 as nvarchar(max)) as DATA from T9302_EXPORTRECORD where ID_9301_FILE = {file.Id}", null, System.Data.CommandType.Text, 300);

            List<XElement> settings = new List<XElement>();

            foreach (System.Data.DataRow dr in data.Tables[0].Rows)
            {
                string strData = (string)dr["DATA"];

                settings.Add(XElement.Parse(strData));
            }
            
            return settings;
        }
    }
}
