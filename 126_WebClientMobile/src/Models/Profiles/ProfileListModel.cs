/*
 * One profile value row: ids, group, name, value text with its data type name, a read-only flag
 * and a sort order.
 */
using System;

namespace WebClient.Mobile.Models.Profiles
{
    public class ProfileListModel
    {
        public Guid Id { get; set; }
        public Guid ItemId { get; set; }
        public string GroupName { get; set; }
        public bool IsReadOnly { get; set; }
        public string Name { get; set; }
        public string Value { get; set; }
        public string DataType { get; set; }
        public int Order { get; set; }
    }
}
