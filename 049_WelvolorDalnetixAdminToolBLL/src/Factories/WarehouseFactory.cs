/*
 * Converts warehouse core value objects into admin tool value objects: transaction status rows,
 * print templates with their rights, operations and warehouses. Each converter is static, returns
 * null for null input and keeps no state. The template converter calls the right converter once
 * for each right.
 */
using System;
using Welvolor.Dalnetix.AdminTool.VO.Warehouse;
using dalnetix.Core.Values.Warehouse;


namespace Welvolor.Dalnetix.AdminTool.BLL.Factories
{
        public static class WarehouseFactory
        {
                /// <summary>
                /// The status enum becomes its name through ToString. SourceString is stored as
                /// User and TargetString as Target, and TransferDate is cast explicitly to
                /// DateTime.
                /// </summary>
                public static WarehouseTransactionStatusVO CreateWarehouseTransactionStatusVO(WarehouseTransactionVO proxyObject)
                {
                        if (proxyObject == null)
                        {
                                return null;
                        }

                        return new WarehouseTransactionStatusVO(proxyObject.Id)
                        {
                                Status = proxyObject.Status.ToString(),
                                No = proxyObject.TrnNo,
                                Target = proxyObject.TargetString,
                                User = proxyObject.SourceString,
                                TransferDate = (DateTime)proxyObject.TransferDate
                        };
                }

                public static WarehouseTemplateVO CreateWarehouseTemplateVO(WarehousePrintTemplateVO proxyObject)
                {
                        if (proxyObject == null)
                        {
                                return null;
                        }

                        WarehouseTemplateVO newProxyObject = new WarehouseTemplateVO(proxyObject.Id);

                        newProxyObject.Data = proxyObject.Template;
                        newProxyObject.MaxItemCount = proxyObject.MaxItemsCount;
                        newProxyObject.Name = proxyObject.Name;
                        newProxyObject.Sorder = proxyObject.Sorder;

                        // Each right is converted and added with no null filter, so a null right
                        // becomes a null entry in Rights.
                        foreach (WarehousePrintTemplateRightVO wspt in proxyObject.Rights)
                        {
                                WarehouseTemplateRightVO no = WarehouseFactory.CreateWarehouseTemplateRightVO(wspt);
                                newProxyObject.Rights.Add(no);
                        }

                        return newProxyObject;
                }

                public static WarehouseTemplateRightVO CreateWarehouseTemplateRightVO(WarehousePrintTemplateRightVO proxyObject)
                {
                        if (proxyObject == null)
                        {
                                return null;
                        }

                        return new WarehouseTemplateRightVO(proxyObject.Id)
                        {
                                TemplateId = proxyObject.TemplateId,
                                WHOperationId = proxyObject.WHOperationId,
                                RoleId = proxyObject.RoleId
                        };
                }

                public static WHOperationVO CreateWHOperationVO(dalnetix.Core.Values.Warehouse.WarehouseOperationVO proxyObject)
                {
                        if (proxyObject == null)
                        {
                                return null;
                        }

                        return new WHOperationVO(proxyObject.Id)
                        {
                                Name = proxyObject.Name,
                                Code = proxyObject.Code
                        };
                }

                /// <summary>
                /// Owner and Type are read without a null check, so both must be loaded on the
                /// input.
                /// </summary>
                public static WarehouseDetailVO CreateWarehouseVO(dalnetix.Core.Values.Warehouse.WarehouseVO proxyObject)
                {
                        if (proxyObject == null)
                        {
                                return null;
                        }

                        WarehouseDetailVO newWh = new WarehouseDetailVO(proxyObject.Id);
                        newWh.OwnerId = proxyObject.Owner.Id;
                        newWh.TypeId = proxyObject.Type.Id;
                        newWh.Status = proxyObject.Status.ToString();

                        // Both dates start as null. ChangedDate then fills DateOpened for Open or
                        // DateClosed for Closed. Example: a warehouse in any other status ends
                        // with both dates null.
                        newWh.DateClosed = newWh.DateOpened = null;

                        if (proxyObject.Status == WarehouseStatus.Open)
                        {
                                newWh.DateOpened = proxyObject.ChangedDate;
                        }
                        else if (proxyObject.Status == WarehouseStatus.Closed)
                        {
                                newWh.DateClosed = proxyObject.ChangedDate;
                        }

                        newWh.Active = proxyObject.Active;

                        return newWh;
                }
        }
}
