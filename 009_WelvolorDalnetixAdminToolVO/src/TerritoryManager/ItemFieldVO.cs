/*
 * Declares the key, caption, description and group name of an item field, and leaves subclasses to
 * implement populate, which writes them onto a config item.
 */
namespace Welvolor.Dalnetix.AdminTool.VO.TerritoryManager
{
    public abstract class ItemFieldVO
    {
        #region Properties

        public string Key { get; set; }
        public string Caption { get; set; }
        public string Description { get; set; }
        public string GroupName { get; set; }

        #endregion

        #region Methods

        public abstract ATConfigItemVO populate(ATConfigItemVO cfgItem);

        #endregion
    }
}
