using System.Data;
using dalnetix.Core.Values.Warehouse;
using welvolor.dalnetix.Core.Objects.StaticLists;
using dalnetix.Core.Objects.Warehouse;
using dalnetix.Data.Sql.Warehouse;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Core.Values;

namespace dalnetix.Client.Win.App.Forms.Warehouse;

/// <summary>
/// Builds the navigation tree out of the three tables of the preselect DataSet:
/// <list type="bullet">
///   <item><description>the first table holds the root OrgUnits,</description></item>
///   <item><description>the second one holds all child OrgUnit pairs,</description></item>
///   <item><description>the third one holds all users that are attached to an OrgUnit.</description></item>
/// </list>
/// The flags and validity ranges of OrgUnits and user mappings decide which rows are shown.
/// </summary>
public sealed class WarehouseTreeBuilder
{
   /// <summary>The three tables of the preselect.</summary>
   private readonly DataSet _tree;

   /// <summary>Admins see the whole tree.</summary>
   private readonly bool _isAdmin;

   /// <summary>Direct attachments of the current user - a non admin only sees these.</summary>
   private readonly HashSet<Guid> _userOrgUnitIds;

   /// <summary>
   /// Admin and non-admin results differ only in the visibility check, so admins never read the
   /// session user's OrgUnits.
   /// </summary>
   public WarehouseTreeBuilder(DataSet tree, bool isAdmin)
   {
      _tree = tree;
      _isAdmin = isAdmin;

      _userOrgUnitIds = isAdmin
         ? new HashSet<Guid>()
         : AppSession.Instance.DataOwnerUser.getOrgUnits().Cast<BEOrgUnitVO>().Select(o => o.OrgUnit.Id).ToHashSet();
   }

   /// <summary>Validity of the tree node / mapping is evaluated for the current date.</summary>
   private static DateTime Today => DateTime.Today;

   /// <summary>
   /// Returns the header nodes (the root OrgUnits) of the whole tree, each root only once.
   /// </summary>
   public List<WarehouseTreeNode> Build()
   {
      var nodes = new List<WarehouseTreeNode>();
      var processed = new HashSet<Guid>();
      foreach (OrgUnitRow row in ListRootOrgUnits())
      {
         // A root is taken when its tree flag is "A" and either its dates are valid with an active
         // flag, or its dates are out of range, in which case its own flag is not checked.
         if ((row.IsTreeDateValid(Today) && row.TreeFlag == "A" && row.Flag == "A" ||
              row.TreeFlag == "A" && !row.IsTreeDateValid(Today)) && processed.Add(row.Id))
         {
            // Root nodes are always created without a parent, so their depth is 0.
            var node = WarehouseTreeNode.ForOrgUnit(null, row.Name);
            nodes.Add(node);

            // Roots are never marked as shown, so a non-admin only gets subtrees starting at a
            // directly attached OrgUnit.
            AddChildOrgUnits(row, node, false);
         }
      }

      return nodes;
   }

   /// <summary>
   /// Adds the valid children of an OrgUnit below the given node, together with their users
   /// that own a warehouse which is not inactive. Children that are invalid or not visible for
   /// the current user are left out; their own children are attached to the given node instead.
   /// <c>inShownOrgUnit</c> says if the parent node is already shown.
   /// </summary>
   private void AddChildOrgUnits(OrgUnitRow parent, WarehouseTreeNode parentNode, bool inShownOrgUnit)
   {
      foreach (OrgUnitRow row in ListChildOrgUnits(parent))
      {
         if (row.IsTreeDateValid(Today) && row.Flag == "A" && row.TreeFlag == "A" &&
             row.ParentFlag == "A")
         {
            // Once an OrgUnit is shown, everything below it is shown too, whatever the attachments
            // of the current user.
            if (inShownOrgUnit || _isAdmin || _userOrgUnitIds.Contains(row.Id))
            {
               var node = WarehouseTreeNode.ForOrgUnit(parentNode, row.Name);
               parentNode.AddChild(node);

               foreach (UserRow user in ListUsersInOrgUnit(row))
               {
                  WarehouseVO warehouse = user.Warehouse.Values;
                  if (user.Flag == "A" && user.BeorgunitFlag == "A" &&
                      user.IsBeorgunitDateValid(Today) && warehouse != null &&
                      warehouse.Status != WarehouseStatus.Inactive)
                  {
                     // The node is built from the checked copy, which keeps the owner and type
                     // taken from the mapping table.
                     node.AddChild(WarehouseTreeNode.ForWarehouse(node, user.Name,
                        warehouse, warehouse.Type.IsPersonal));
                  }
               }

               // From here on the branch is inside a shown OrgUnit.
               AddChildOrgUnits(row, node, true);
               continue;
            }
         }

         // A hidden or invalid OrgUnit is skipped without cutting off its subtree; its children
         // are attached to the nearest shown ancestor.
         AddChildOrgUnits(row, parentNode, inShownOrgUnit);
      }
   }

   #region DataSets

   /// <summary>The root OrgUnits of the first table.</summary>
   private List<OrgUnitRow> ListRootOrgUnits()
   {
      var result = new List<OrgUnitRow>();
      // With no tables the tree is empty; the child and user lookups have no such guard and index
      // the second and third tables directly.
      if (_tree.Tables.Count == 0)
      {
         return result;
      }

      var table = _tree.Tables[0];
      foreach (DataRow dr in table.Select())
      {
         var row = new OrgUnitRow
         {
            Id = (Guid)dr["ROOT_ID"],
            Name = Str(dr["ROOT_NAME"]),
            Flag = Str(dr["ROOT_FLAG"])
         };
         ReadTreeColumns(table, dr, row);

         result.Add(row);
      }

      return result;
   }

   /// <summary>
   /// The children of one OrgUnit from the second table, sorted by name.
   /// </summary>
   private List<OrgUnitRow> ListChildOrgUnits(OrgUnitRow parent)
   {
      var result = new List<OrgUnitRow>();
      var table = _tree.Tables[1];
      // The id is inserted into a DataTable filter expression; a Guid prints as plain hex with
      // hyphens, so the quoting holds.
      foreach (DataRow dr in table.Select($"PARENT_ID='{parent.Id}'", "CHILD_NAME"))
      {
         var row = new OrgUnitRow
         {
            Id = (Guid)dr["CHILD_ID"],
            Name = Str(dr["CHILD_NAME"]),
            Flag = Str(dr["CHILD_FLAG"])
         };
         ReadTreeColumns(table, dr, row);
         if (table.Columns.Contains("PARENT_FLAG"))
         {
            row.ParentFlag = Str(dr["PARENT_FLAG"]);
         }

         result.Add(row);
      }

      return result;
   }

   /// <summary>
   /// The tree flag and the tree date range of an OrgUnit. Missing columns keep the defaults.
   /// </summary>
   private static void ReadTreeColumns(DataTable table, DataRow dr, OrgUnitRow row)
   {
      if (table.Columns.Contains("TREE_FLAG"))
      {
         row.TreeFlag = Str(dr["TREE_FLAG"]);
      }

      if (table.Columns.Contains("TREE_VALIDFROM"))
      {
         // An empty start date means valid since always.
         row.TreeValidFrom = dr["TREE_VALIDFROM"] == DBNull.Value ? DateTime.MinValue : (DateTime)dr["TREE_VALIDFROM"];
      }

      if (table.Columns.Contains("TREE_VALIDTO"))
      {
         // An empty end date means valid forever.
         row.TreeValidTo = dr["TREE_VALIDTO"] == DBNull.Value ? DateTime.MaxValue : (DateTime)dr["TREE_VALIDTO"];
      }
   }

   /// <summary>The users of one OrgUnit, with their warehouse if there is one.</summary>
   private List<UserRow> ListUsersInOrgUnit(OrgUnitRow orgUnit)
   {
      var result = new List<UserRow>();
      var table = _tree.Tables[2];
      foreach (DataRow dr in table.Select($"ID_0100_ORGUNIT='{orgUnit.Id}'", "SORTNAME_0010"))
      {
         var row = new UserRow
         {
            Name = Str(dr["SORTNAME_0010"]),
            Flag = Str(dr["FLAG_0090"])
         };
         if (table.Columns.Contains("BEORGUNIT_FLAG"))
         {
            row.BeorgunitFlag = Str(dr["BEORGUNIT_FLAG"]);
         }

         if (table.Columns.Contains("BEORGUNIT_VALIDFROM"))
         {
            row.BeorgunitValidFrom = dr["BEORGUNIT_VALIDFROM"] == DBNull.Value
               ? DateTime.MinValue
               : (DateTime)dr["BEORGUNIT_VALIDFROM"];
         }

         if (table.Columns.Contains("BEORGUNIT_VALIDTO"))
         {
            row.BeorgunitValidTo = dr["BEORGUNIT_VALIDTO"] == DBNull.Value
               ? DateTime.MaxValue
               : (DateTime)dr["BEORGUNIT_VALIDTO"];
         }

         if (table.Columns.Contains("ID_3700"))
         {
            // Each user row loads its warehouse again, even when several rows name the same one.
            var warehouse = new WarehouseVO((Guid)dr["ID_3700"]);
            WarehouseDO.Instance.find(warehouse);
            WarehouseBO.linkStaticReferencedObjects(warehouse);

            row.Warehouse.Values = warehouse;
         }

         if (row.Warehouse.Values != null)
         {
            // Values from the mapping table replace the ones the warehouse was loaded with.
            if (table.Columns.Contains("ID_0090_OWNER")) // the OWNER from beorgunit wins
            {
               row.Warehouse.Values.Owner = new UserVO((Guid)dr["ID_0090_OWNER"]);
            }

            if (table.Columns.Contains("ID_0023_WAREHOUSETYPE")) // the TYPE from beorgunit wins
            {
               row.Warehouse.Values.Type = DramerexTypeSL<WarehouseTypeVO>.Instance
                  .GetItemById((Guid)dr["ID_0023_WAREHOUSETYPE"]);
            }
         }

         result.Add(row);
      }

      return result;
   }

   /// <summary>
   /// DBNull becomes null; any non-string value makes the cast throw.
   /// </summary>
   private static string Str(object value) => value == DBNull.Value ? null : (string)value;

   #endregion DataSets

   #region DataSet rows

   private sealed class OrgUnitRow
   {
            public Guid Id;
      public string Name;
      public string Flag;

      /// <summary>
      /// Defaults are used when a column is missing, so a table without tree columns counts as
      /// active and always valid.
      /// </summary>
      public string TreeFlag = "A";
      public DateTime TreeValidFrom = DateTime.MinValue;
      public DateTime TreeValidTo = DateTime.MaxValue;

      public string ParentFlag = "A";

      /// <summary>
      /// The range is inclusive at the start and exclusive at the end: a ValidTo of 5 March means
      /// the last valid day is 4 March.
      /// </summary>
      public bool IsTreeDateValid(DateTime date) =>
         TreeValidFrom.Date <= date.Date && TreeValidTo.Date > date.Date;
   }

   private sealed class UserRow
   {
      public string Name;
      public string Flag;

      public string BeorgunitFlag = "A";
      public DateTime BeorgunitValidFrom = DateTime.MinValue;
      public DateTime BeorgunitValidTo = DateTime.MaxValue;

      public WarehouseBO Warehouse = new();

      /// <summary>
      /// Same rule as the OrgUnit tree dates: start inclusive, end exclusive, time of day ignored.
      /// </summary>
      public bool IsBeorgunitDateValid(DateTime date) =>
         BeorgunitValidFrom.Date <= date.Date && BeorgunitValidTo.Date > date.Date;
   }

   #endregion DataSet rows
}
