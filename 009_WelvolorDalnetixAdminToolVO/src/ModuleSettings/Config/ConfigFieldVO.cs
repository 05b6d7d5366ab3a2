/*
 * Describes one config field: its key, sort position, ShowInWinClient flag and per-language
 * descriptions. Clone creates a new field and copies each description through its own Clone.
 */
using System;
using System.Collections.Generic;

namespace Welvolor.Dalnetix.AdminTool.VO.ModuleSettings.Config
{
    [Serializable]
    public class ConfigFieldVO
    {
        public string Key { get; set; }
        public int SortNo { get; set; }
        public bool ShowInWinClient { get; set; }

        List<ConfigFieldDescriptionVO> descriptions;
        public List<ConfigFieldDescriptionVO> Descriptions
        {
            get
            {
                if (descriptions == null)
                {
                    descriptions = new List<ConfigFieldDescriptionVO>();
                }
                return descriptions;
            }
            set { descriptions = value; }
        }


        /// <summary>
        /// SortNo and ShowInWinClient are copied by value. Descriptions is rebuilt item by item, so
        /// the copy never shares a description instance with the source.
        /// </summary>
        public ConfigFieldVO Clone()
        {
            var clone = new ConfigFieldVO();
            clone.Key = this.Key;
            clone.SortNo = this.SortNo;
            clone.ShowInWinClient = this.ShowInWinClient;
            foreach (var item in Descriptions)
            {
                clone.Descriptions.Add(item.Clone());
            }
            return clone;
        }
    }
}
