/*
 * Wraps a transaction entry for editing and derives its target name, editability and newness.
 */
using Dalnetix.Warehouse.Service.Contract.Dto;
using System;

namespace WebClient.Mobile.Models
{
    public class WarehouseTransactionModel
    {
        public WarehouseTransactionModel()
        {
            
        }
        /// <summary>
        /// A null entry throws; null or empty Targets leave TargetName null, otherwise the first
        /// target's name is used.
        /// </summary>
        public WarehouseTransactionModel(TransactionEntryDto entry)
        {
            Entry = entry;
            if (entry.Targets?.Count > 0)
            {
                TargetName = entry.Targets[0].PrintName;
            }

            IsEditable = !entry.IsReadOnly;
        }
        public TransactionEntryDto Entry { get; set; }
        public string TargetName { get; set; }
        public bool IsEditable { get; set; }
        public bool IsReadOnly => !IsEditable;
        /// <summary>
        /// True after the parameterless constructor, which leaves Entry null, and for an entry
        /// whose Id is Guid.Empty.
        /// </summary>
        public bool IsNew => Entry == null || Entry.Id == Guid.Empty;
    }
}
