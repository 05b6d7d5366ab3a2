/*
 * Extension methods that copy warehouse domain entities into service DTOs, one flat field-by-field
 * overload per entity type, with no validation. Related objects such as User, Product and
 * SourceWarehouse are read only for their Id or Name, so they must be non-null when a method is
 * called.
 */
using Dalnetix.Common.Dto.Helper;
using Dalnetix.Core.Domain;
using Dalnetix.Warehouse.Dao.Contract.Domain;
using Dalnetix.Warehouse.Service.Contract.Dto;
using System;

namespace Dalnetix.Warehouse.Service.Dto.Helper
{
    public static class WarehouseExt
    {
        /// <summary>
        /// The source type is fully qualified because inside this namespace the bare name Warehouse
        /// resolves to the Dalnetix.Warehouse namespace, not to the entity.
        /// </summary>
        public static WarehouseDto CreateDto(this Warehouse.Dao.Contract.Domain.Warehouse obj)
        {
            WarehouseDto dto = new WarehouseDto();
            dto.Id = obj.Id;
            dto.Status = obj.Status;
            // Type is converted by a separate CreateDto extension on the warehouse type.
            dto.Type = obj.WarehouseType.CreateDto();
            // OwnerName and PrintName both take the owning user's Name, and OwnerId comes from the
            // same user.
            dto.OwnerName = obj.User.Name;
            dto.PrintName = obj.User.Name;
            dto.OwnerId = obj.User.Id;

            return dto;
        }

        public static OperationTypeDto CreateDto(this WarehouseOperation obj)
        {
            OperationTypeDto dto = new OperationTypeDto();
            dto.Id = obj.Id;
            // The operation's Code is exposed to callers as Key.
            dto.Key = obj.Code;
            dto.Name = obj.Name;
            dto.ImmediateProcessing = obj.ImmediateProcessing;
            return dto;
        }

        public static TransactionEntryDto CreateDto(this WarehouseTransaction obj)
        {
            TransactionEntryDto dto = new TransactionEntryDto();
            dto.Id = obj.Id;
            dto.CreateDate = obj.CreateDate;
            // Only the source warehouse's Id is copied, not the warehouse itself.
            dto.SrcWarehousId = obj.SourceWarehouse.Id;
            dto.Status = obj.Status;
            dto.TrnNum = obj.TrnNo;
            dto.Description = obj.Description;
            dto.TransferDate = obj.TransferDate;
            return dto;
        }

        public static TransactionItemDto CreateDto(this WarehouseTransactionItem obj)
        {
            TransactionItemDto dto = new TransactionItemDto();
            dto.Id = obj.Id;
            dto.Idno1 = obj.Idno1;
            dto.Idno2 = obj.Idno2;
            dto.Idno3 = obj.Idno3;
            // Only the product's Id is copied here; the PopulateProductDto overload for
            // transaction items also carries the product Name.
            dto.ProductId = obj.Product.Id;
            dto.Amount = obj.Amount;
            dto.Price = obj.Price;
            dto.Batch = obj.Batch;
            dto.SapNumber = obj.SapNumber;
            dto.ExpirationDate = obj.ExpirationDate;
            return dto;
        }

        public static InventoryItemDto CreateDto(this WarehouseInventory obj)
        {
            // Only Amount is filled, and a null stored amount becomes 0 rather than staying null.
            return new InventoryItemDto()
            {
                Amount = obj.Amount ?? 0
            };
        }

        /// <summary>
        /// The product id comes from the ProductId field instead of a Product reference, so Name is
        /// left unset, unlike the transaction-item overload below.
        /// </summary>
        public static WarehouseProductDto PopulateProductDto(this WarehouseInventory obj)
        {
            WarehouseProductDto dto = new WarehouseProductDto();
            dto.Id = obj.ProductId;
            dto.Batch = obj.Batch;
            dto.ExpirationDate = obj.ExpirationDate;
            dto.Price = obj.Price;
            dto.SapNumber = obj.SapNumber;
            return dto;
        }
        public static WarehouseProductDto PopulateProductDto(this WarehouseTransactionItem obj)
        {
            WarehouseProductDto dto = new WarehouseProductDto();
            dto.Id = obj.Product.Id;
            dto.Batch = obj.Batch;
            dto.ExpirationDate = obj.ExpirationDate;
            dto.Price = obj.Price;
            dto.Name = obj.Product.Name;
            dto.SapNumber = obj.SapNumber;
            return dto;
        }
    }
}
