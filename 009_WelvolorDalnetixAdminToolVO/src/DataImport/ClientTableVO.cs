/*
 * Describes a client table by name, postfix, display column and view flag. IdWithPostfix derives a
 * column name from the postfix, and Clone copies all five settable properties into a new instance.
 */
namespace Welvolor.Dalnetix.AdminTool.VO.DataImport
{
    public class ClientTableVO
    {
        public ClientTableVO()
        {
        }

        public ClientTableVO(int pId)
        {
            Id = pId;
        }

        public int Id { get; set; }

        //eg. Product.
        public string TableName { get; set; }

        //eg. _privonor_Product
        public string TablePostFix { get; set; }

        public string DisplayColumnName { get; set; }

        public bool UseView { get; set; }

        /// <summary>
        /// Computed on each read, e.g. TablePostFix "_privonor_Product" gives
        /// "ID__privonor_Product"; a null postfix gives "ID_" because string concatenation treats
        /// null as empty.
        /// </summary>
        public string IdWithPostfix
        {
            get { return "ID_" + TablePostFix; }
        }

        #region Methods

        public ClientTableVO Clone()
        {
            return new ClientTableVO(Id)
                   {
                       TableName = TableName,
                       TablePostFix = TablePostFix,
                       DisplayColumnName = DisplayColumnName,
                       UseView = UseView,
                   };
        }

        #endregion
    }
}
