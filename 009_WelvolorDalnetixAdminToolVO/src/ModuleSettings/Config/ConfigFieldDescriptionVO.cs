/*
 * Holds the caption and description of a config field or group for the language code in Lang.
 * Clone returns a new instance with the same three strings.
 */
using System;

namespace Welvolor.Dalnetix.AdminTool.VO.ModuleSettings.Config
{
    [Serializable]
    public class ConfigFieldDescriptionVO
    {
        public string Lang { get; set; }
        public string Caption { get; set; }
        public string Description { get; set; }


        public ConfigFieldDescriptionVO Clone()
        {
            return new ConfigFieldDescriptionVO()
            {
                Lang = this.Lang,
                Caption = this.Caption,
                Description = this.Description
            };
        }
    }
}
