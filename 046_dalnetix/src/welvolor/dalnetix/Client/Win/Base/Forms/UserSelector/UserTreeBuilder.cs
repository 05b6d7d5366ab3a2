/*
 * Walks the org-unit hierarchy from the root units downward, creating a node for each unit that
 * passes its flag and date checks and for each matching user inside it. A rejected unit drops its
 * whole subtree. At root level, child units are added before users; at deeper levels, users come
 * first. AddUsers also writes the owning unit back into each accepted UserInfo.
 */
using welvolor.dalnetix.Core.Objects;
using welvolor.dalnetix.Core.Objects.StaticLists;
using welvolor.dalnetix.Core.Values;

namespace welvolor.dalnetix.Client.Win.Base.Forms.UserSelector;

/// <summary>
/// Builds the <see cref="UserTreeNode"/> model of users and org units from a preloaded
/// <see cref="OrgUnitTreeHelper"/>, applying either an <see cref="UserTreeFilter"/> or a fixed
/// set of allowed user ids - the two user selection sources (all users, restricted users).
/// </summary>
public static class UserTreeBuilder
{
    /// <summary>
    /// Builds the root nodes of the visible tree.
    /// </summary>
    public static List<UserTreeNode> Build(OrgUnitTreeHelper helper, UserTreeFilter filter)
    {
        var roots = new List<UserTreeNode>();
        // Records root ids already added so that a root listed twice becomes only one node; child
        // units get no such check.
        var handled = new HashSet<Guid>();
        foreach (var root in helper.listRootOrgUnits())
        {
            var dateValid = root.isTreeDateValid(filter.Date);
            // handled.Add runs last in the condition, so a root rejected by its flags or dates
            // does not claim its id. An out-of-date root passes only when ShowInactiveOrgUnits is
            // set, and it is then marked inactive.
            if (root.TreeFlag != "A" || root.Flag != "A" ||
                (!dateValid && !filter.ShowInactiveOrgUnits) || !handled.Add(root.Id)) continue;
            var node = UserTreeNode.ForOrgUnit(null, root, !dateValid);
            AddChildOrgUnits(helper, filter, node);
            AddUsers(helper, filter, node);
            roots.Add(node);
        }
        return roots;
    }

    private static void AddChildOrgUnits(OrgUnitTreeHelper helper, UserTreeFilter filter, UserTreeNode parent)
    {
        foreach (var org in helper.listChildOrgUnits(parent.OrgUnit))
        {
            var dateValid = org.isTreeDateValid(filter.Date);
            // Child units must also have ParentFlag "A", on top of their own and tree flags.
            if (org.Flag != "A" || org.TreeFlag != "A" ||
                org.ParentFlag != "A" || (!dateValid && !filter.ShowInactiveOrgUnits)) continue;
            var node = UserTreeNode.ForOrgUnit(parent, org, !dateValid);
            AddUsers(helper, filter, node);
            AddChildOrgUnits(helper, filter, node);
            parent.AddChild(node);
        }
    }

    private static void AddUsers(OrgUnitTreeHelper helper, UserTreeFilter filter, UserTreeNode orgNode)
    {
        foreach (var user in helper.listUsersInOrgUnit(orgNode.OrgUnit))
        {
            // A user counts as valid only if both the unit membership and the user record are
            // valid on the filter date; if either fails, the node is inactive and is kept only
            // when ShowInactiveUsers is set.
            var dateValid = user.isBeorgunitDateValid(filter.Date) && user.isUserValid(filter.Date);
            var matches = user.Flag == "A" && user.BeorgunitFlag == "A" &&
                          (dateValid || filter.ShowInactiveUsers) &&
                          (filter.AllowedUserIds == null || filter.AllowedUserIds.Contains(user.Id));
            if (!matches) continue;
            // This mutates the UserInfo object itself, so if the same instance turns up under
            // several units, it keeps the unit processed last.
            user.ParentNodeOrgUnitInfo = orgNode.OrgUnit;
            orgNode.AddChild(UserTreeNode.ForUser(orgNode, user, PersonTypeName(user), !dateValid));
        }
    }

    private static string PersonTypeName(UserInfo user)
    {
        // If the person or its type is missing, or the key is empty, the detail is null; a lookup
        // that yields null also gives null through ?.
        var typeKey = user.Person?.Type?.TypeKey;
        return string.IsNullOrEmpty(typeKey)
            ? null
            : TelsaVio.Core.Objects.StaticLists.PersonTypeSL.Instance.GetItemByKey(typeKey)
                ?.DisplayName;
    }
}
