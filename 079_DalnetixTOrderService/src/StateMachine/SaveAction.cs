/*
 * Saves a transfer order as one step of a state-machine process. InnerExecuteAsync takes the order
 * DTO from the process context. It creates a new order when the DTO's Id is empty and updates the
 * stored order otherwise, then puts a DTO rebuilt from the saved entities back into the context.
 * Create and Modify copy header fields onto a ToInstance, save it through ToInstanceDao, then save
 * the order lines as ToValue rows with the same change date. Create also generates the order
 * number and writes an initial ToInstanceState row. Modify matches stored lines against the DTO
 * and deletes active lines that are no longer sent. When the user holds a save-profile role,
 * distributor–institution customer codes are also stored through TrySaveInstDistribCode.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Welvolor.StateMachine;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Domain;
using Dalnetix.Core.Domain;
using Dalnetix.Security.Service.Contract;
using Dalnetix.Templates;
using Dalnetix.TOrder.Dao.Contract;
using Dalnetix.TOrder.Dao.Contract.Domain;
using Dalnetix.TOrder.Service.Contract.Dto;
using Dalnetix.TOrder.Service.Dto.Helper;
using Dalnetix.TOrder.Service.StateMachine;
using Dalnetix.Core.Dao;
using Dalnetix.Resources;
using Dalnetix.TOrder.Service.Contract;
using Dalnetix.Core.Dto;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Core;
using PRIVONOR.Core;
using Spring.Util;

namespace Dalnetix.TOrder.Service.StateMachine
{
    /// <summary>
    /// Every collaborator is a public settable property, so all of them must be assigned before
    /// InnerExecuteAsync runs; none is checked for null here.
    /// </summary>
    public class SaveAction : TOAction
    {
        public IToInstanceDao ToInstanceDao { get; set; }
        public IToTemplateDao ToTemplateDao { get; set; }
        public IDao<ToValue> ToValueDao { get; set; }
        public IDistributorInstitutionCodeDao DistributorInstitutionCodeDao { get; set; }
        public IDramerexTypeDao DramerexTypeDao { get; set; }
        public IDistributorDao DistributorDao { get; set; }
        public IDao<ToInstanceState> ToInstanceStateDao { get; set; }
        public ISecurityService SecurityService { get; set; }
        public OrderNumberGenerator OrderNumberGenerator { get; set; }
        public CreateOrderDtoHelper CreateOrderDtoHelper { get; set; }
        /// <summary>
        /// Calls SecurityService on every read and is true when the user has either of the two
        /// save-profile roles. It only decides whether a customer code is also registered in the
        /// distributor–institution table; the code fields on the order itself are set either way.
        /// </summary>
        public bool HasSaveProfileRole { get { return SecurityService.IsUserInRole("All.TransferOrders.SaveProfile") || SecurityService.IsUserInRole("MobileWeb.TransferOrders.SaveProfile"); } }


        /// <summary>
        /// All work runs synchronously and the result is wrapped in a completed task; the
        /// cancellation token is not checked. The only failure result comes from Modify returning
        /// null, and in that case context.TO keeps the incoming DTO.
        /// </summary>
        protected override Task<IActionResult> InnerExecuteAsync(TOProcess context, CancellationToken ct = default)
        {
            TransferOrderDto retVal;
           
            TransferOrderDto dto = context.TO;
            GeoAuditInfoDto audit = context.Audit;

            // An empty Guid marks an order that has never been saved. Any other Id is treated as
            // an update, even when no stored order has that Id.
            if (dto.Id == Guid.Empty)
            {
                // OriginalStateId is passed on so the first state-history row can record a state
                // other than the one the order is saved with.
                retVal = Create(dto, audit, context.OriginalStateId);
            }
            else
            {
                retVal = Modify(dto, audit);
                // An id with no stored order is reported instead of saving nothing.
                if (retVal == null)
                {
                    return Task.FromResult(RetFail(dto, "Order not found!"));
                }
            }

            // Copy non-DB values (like Stock) from original DTO to result DTO
            CopyAdditionalValues(dto, retVal);

            // Later actions in the process see the reloaded DTO, which includes the ids assigned
            // to newly saved lines rather than the ids sent in.
            context.TO = retVal;
            return Task.FromResult(AbstractAction.Done(retVal));
        }

        /// <summary>
        /// Creates the TO and associated instance state entries using corresponding DAOs registered withiin Spring IOC.
        /// </summary>
        /// <param name="dto">Data to be saved</param>
        /// <returns>Saved instance</returns>
        public TransferOrderDto Create(TransferOrderDto dto, GeoAuditInfoDto audit, Guid? originalStateId = null)
        {
            // Create rejects a null DTO or an order without items before any DAO call. Modify does
            // neither check, so an update may arrive with an empty item list.
            AssertUtils.ArgumentNotNull(dto, "dto");
            PRIVONORAssertUtils.ArgumentHasItems(dto.Items, "items");

            // The nested Institution object takes precedence over InstitutionId. InstitutionId is
            // used later both for the order's institution reference and for saving customer codes.
            if (dto.Institution != null)
            {
                dto.InstitutionId = dto.Institution.Id;
            }

            var toInstance = new ToInstance();

            // Defaults to the current time marked as UTC and is replaced by audit.Date when an
            // audit record is given. The same value becomes the change date of the header and of
            // every line.
            var auditDate = DateTime.Now.ToUtcKind();

            // The state is loaded as a full entity through the DAO, while most other type
            // references below are id-only DramerexType objects. dto.State must not be null.
            toInstance.State = DramerexTypeDao.Find(dto.State.Id);
            toInstance.Date = dto.Date;

            // Distributors are loaded only when an id is present; otherwise the new order has no
            // distributor.
            if (dto.DistributorId != null)
                toInstance.Distributor = DistributorDao.Find(dto.DistributorId.Value);
            if (dto.SecondDistributorId != null)
                toInstance.SecondDistributor = DistributorDao.Find(dto.SecondDistributorId.Value);

            toInstance.InstDistribCode = dto.DistribInstCode;

            if (!string.IsNullOrEmpty(dto.DistribInstCode) && HasSaveProfileRole)
            {
                if (dto.DistributorId != null)
                    TrySaveInstDistribCode(dto.DistributorId.Value, dto.InstitutionId, dto.DistribInstCode);
            }

            toInstance.SecondInstDistribCode = dto.SecondDistribInstCode;

            if (!string.IsNullOrEmpty(dto.SecondDistribInstCode) && HasSaveProfileRole)
            {
                if (dto.SecondDistributorId != null)
                    TrySaveInstDistribCode(dto.SecondDistributorId.Value, dto.InstitutionId, dto.SecondDistribInstCode);
            }

            toInstance.PharmacistName = dto.PharmacistName;
            toInstance.PharmacistEmail = dto.PharmacistEmail;

            // The DTO's Note is replaced by its trimmed text, and the stored note keeps at most
            // 4000 characters. Example: 4100 characters after trimming are stored as the first
            // 4000. A null or empty note leaves the new order's Note unset.
            if (!string.IsNullOrEmpty(dto.Note))
            {
                dto.Note = dto.Note.Trim();
                toInstance.Note = dto.Note.Length > 4000 ? dto.Note.Substring(0, 4000) : dto.Note;
            }

            // Same handling as Note, with a limit of 512 characters.
            if (!string.IsNullOrEmpty(dto.Note2))
            {
                dto.Note2 = dto.Note2.Trim();
                toInstance.Note2 = dto.Note2.Length > 512 ? dto.Note2.Substring(0, 512) : dto.Note2;
            }

            toInstance.Email = dto.DistributorEmail;
            // The institution, owner and template are attached as id-only references built from
            // the DTO rather than loaded.
            toInstance.Institution = new Institution() { Id = dto.InstitutionId };
            // An empty Owner on the DTO means the order belongs to the current user.
            toInstance.Owner = new User((dto.Owner == Guid.Empty) ? SecurityService.CurrentUser.Id : dto.Owner);
            toInstance.ToTemplate = new ToTemplate(dto.TemplateId);
            // A new order always starts with no warehouse and no warehouse transaction, whatever
            // the DTO holds.
            toInstance.Warehouse = null;
            toInstance.WarehouseTransaction = null;
            toInstance.ParentOrder = dto.ParentOrderId.HasValue ? new ToInstance() { Id = dto.ParentOrderId.Value } : null;

            toInstance.MaximalDiscount = dto.MaximalDiscount;
            toInstance.AppliedDiscount = dto.AppliedDiscount;
            toInstance.AppliedDiscount2 = dto.AppliedDiscount2;
            toInstance.TotalValue = dto.TotalPrice;
            if (audit != null) auditDate = audit.Date;
            toInstance.Changedate = auditDate;

            // Must run after the institution and owner are assigned on the lines above, because
            // their ids are passed to the generator along with the requested number.
            toInstance.OrderNumber = this.OrderNumberGenerator.Get(dto.OrderNumber, toInstance.Institution.Id, toInstance.Owner.Id);
            toInstance.DistributorOrderNumber = dto.DistributorOrderNumber;
            // Loaded through the DAO only when an id is given; otherwise the motivation type stays
            // null.
            toInstance.MotivationType = dto.MotivationTypeId == null ? null : DramerexTypeDao.Find(dto.MotivationTypeId.Value);
            toInstance.PaymentDueDate = dto.PaymentDueDate;
            toInstance.ShippingDate = dto.ShippingDate;
            toInstance.Profitability = dto.Profitability;
            toInstance.Promoted = dto.Promoted;
            toInstance.Priority = dto.Priority;

            toInstance.Imported_DistributorCode = dto.Imported_DistributorCode;
            toInstance.Imported_PharmacySoftware = dto.Imported_PharmacySoftware;
            toInstance.PromoPackageId = dto.PromoPackageId;

            toInstance.ExternalId = dto.ExternalId;
            toInstance.Deffered = dto.Deffered;

            toInstance.PointsCalculated = dto.PointsCalculated;
            toInstance.PointsConfirmed = dto.PointsConfirmed;
            toInstance.PointsNotAvailable = dto.PointsNotAvailable;
            toInstance.PointsExpired = dto.PointsExpired;
            toInstance.PointsRedeemed = dto.PointsRedeemed;
            toInstance.PointsNotAvailableDate = dto.PointsNotAvailableDate;
            toInstance.PointsExpiredDate = dto.PointsExpiredDate;
            toInstance.SequenceNumber = dto.SequenceNumber;
            toInstance.SequenceLength = dto.SequenceLength;


            toInstance.ExporterFile1 = dto.ExporterFile1;
            toInstance.ExporterFile2 = dto.ExporterFile2;
            toInstance.FtpFailureDate = dto.FtpFailureDate;
            toInstance.Incident = dto.Incident;

            toInstance.NegativePlatform = dto.NegativePlatform;

            // Each of these four references is set only when the DTO carries it, as an id-only
            // type.
            if (dto.DeliveryStatus != null) { toInstance.DeliveryStatus = new DramerexType(dto.DeliveryStatus.Id); }
            if (dto.Channel != null) { toInstance.Channel = new DramerexType(dto.Channel.Id); }
            if (dto.PaymentType != null) { toInstance.PaymentType = new DramerexType(dto.PaymentType.Id); }
            if (dto.Platform != null) { toInstance.Platform = new DramerexType(dto.Platform.Id); }

            // Precedence: BillToInstitutionId first, then the nested BillToInstitution if its Id
            // is not empty, otherwise null. Example: no BillToInstitutionId and a nested object
            // with Id B gives the reference B; a nested object with an empty Id gives null.
            toInstance.BillToInstitution = dto.BillToInstitutionId.HasValue ? new Institution(dto.BillToInstitutionId.Value) :
                (dto.BillToInstitution != null && dto.BillToInstitution.Id != Guid.Empty) ? new Institution(dto.BillToInstitution.Id) : null;
            // Name, ICO and IBAN are copied onto the order as text from the nested objects, and
            // the street is copied only when an address exists. These copies are written even when
            // the reference on the previous line came out null.
            if (dto.BillToInstitution != null)
            {
                toInstance.BillToInstitutionName = dto.BillToInstitution.PrintName;
                if (dto.BillToInstitution.Address != null) { toInstance.BillToInstitutionStreet = dto.BillToInstitution.Address.Line1; }
                toInstance.BillToInstitutionIco = dto.BillToInstitution.Ico;
                toInstance.BillToInstitutionIban = dto.BillToInstitution.IBAN;
            }
            if (dto.Institution != null)
            {
                toInstance.InstitutionName = dto.Institution.PrintName;
                toInstance.InstitutionIco = dto.Institution.Ico;
                if (dto.Institution.Address != null) { toInstance.InstitutionStreet = dto.Institution.Address.Line1; }
                toInstance.InstitutionIban = dto.Institution.IBAN;
            }

            // The header is saved before the lines so each ToValue can point to the saved
            // instance. Save's return value replaces the local reference.
            toInstance = ToInstanceDao.Save(toInstance);

            foreach (TransferOrderItemDto toitem in dto.Items)
            {
                ToValue toval = null;

                // A stored value is looked up only when the line has an Id that differs from its
                // ItemId. A line whose Id equals its ItemId, or whose Id finds nothing, gets a new
                // ToValue.
                if (toitem.Id != Guid.Empty && !toitem.Id.Equals(toitem.ItemId))
                {
                    toval = ToValueDao.Find(toitem.Id);
                }

                if (toval == null)
                {
                    toval = new ToValue();
                }
                // A stored value found for the line is set back to Active along with new ones.
                toval.Flag = ObjectState.Active;
                toval.Price = toitem.UnitPrice;
                toval.Value = toitem.Amount;
                toval.FreePieces = toitem.FreePieces;
                toval.Discount = toitem.Discount;
                toval.DiscountNonleg = toitem.DiscountNoleg;
                // If ReturnPieces holds a fractional number, Convert.ToInt32 rounds to the nearest
                // integer and rounds halves to even (2.5 gives 2, 3.5 gives 4). It throws if the
                // value is outside the int range.
                toval.ReturnPieces = Convert.ToInt32(toitem.ReturnPieces);
                toval.ReturnPrice = toitem.ReturnPrice;
               
                // A null action code or discount id leaves whatever a reused stored value already
                // had.
                if (toitem.DistributorActionCode != null)
                {
                    toval.DistributorActionCode = toitem.DistributorActionCode;
                }

                if (toitem.SalesDiscountId2 != null) { toval.SalesDiscount2 = new SalesDiscount(toitem.SalesDiscountId2.Value); }
                if (toitem.DistributorActionCode2 != null) { toval.DistributorActionCode2 = toitem.DistributorActionCode2; }

                toval.Discount3 = toitem.Discount3;
                toval.DiscountNolegEdited = toitem.DiscountNolegEdited;

                if (toitem.DeliveryStatusId != null) { toval.DeliveryStatus = new DramerexType(toitem.DeliveryStatusId.Value); }

                if (toitem.SalesDiscountId != null) { toval.SalesDiscount = new SalesDiscount(toitem.SalesDiscountId.Value); }
                // A reused value keeps its existing ToItem; otherwise ToItem comes from ItemId
                // when one is given.
                if (toval.ToItem == null && toitem.ItemId.HasValue)
                {
                    toval.ToItem = new ToItem(toitem.ItemId.Value);
                }
                // Every line must carry a Product, because its Id is read without a null check.
                toval.Product = new Dalnetix.Common.Domain.Product(toitem.Product.Id);
                // A line with an Id that found no stored value and has no ItemId uses its own Id
                // as the ToItem id.
                if (toitem.Id != Guid.Empty && toval.Id == Guid.Empty)
                {
                    if (!toitem.ItemId.HasValue)
                    {
                        toval.ToItem = new ToItem(toitem.Id);
                    }
                }


                toval.Pieces2 = toitem.Pieces2;
                toval.Pieces3 = toitem.Pieces3;
                toval.Pieces4 = toitem.Pieces4;

                toval.Voucher = toitem.Voucher;
                toval.VoucherDate = toitem.VoucherDate;
                toval.VoucherReportedByPharmacy = toitem.VoucherReportedByPharmacy;

                toval.CashDiscount = toitem.CashDiscount;

                toval.StoredDiscount = toitem.StoredDiscount;
                toval.Profit = toitem.Profit;

                // Each line points to the saved header and shares its change date. The saved value
                // is added to the header's Values so the header reflects the new lines.
                toval.ToInstance = toInstance;
                toval.Changedate = auditDate;
                toInstance.Values.Add(ToValueDao.Save(toval));
            }

            // create the instance state record...
            ToInstanceState state = new ToInstanceState()
            {
                ToInstance = toInstance,
                State = originalStateId != null ? new DramerexType(originalStateId.Value) : toInstance.State,
                Date = DateTime.Now.ToUtcKind()
            };
            // One state-history row is written per created order. It uses the original state when
            // one is given, otherwise the order's state, and is dated now rather than with the
            // audit date.
            ToInstanceStateDao.Save(state);

            // The order is reloaded by id so the returned DTO is built from what Find returns
            // after all saves.
            toInstance = ToInstanceDao.Find(toInstance.Id);

            return CreateOrderDtoHelper.CreateOrderDto(toInstance, true, true);
        }

        /// <summary>
        /// Modifies the TO and its items using corresponding DAOs registered withiin Spring IOC.
        /// </summary>
        /// <param name="dto">Data to be saved</param>
        /// <returns>Saved instance</returns>
        public TransferOrderDto Modify(TransferOrderDto dto, GeoAuditInfoDto audit)
        {
            // Same precedence as in Create: the nested Institution overrides InstitutionId.
            if (dto.Institution != null)
            {
                dto.InstitutionId = dto.Institution.Id;
            }

            // An unknown id makes the caller report failure. No DAO write has happened by this
            // point.
            var toInstance = ToInstanceDao.Find(dto.Id);
            if (toInstance == null)
            {
                return null;
            }

            var auditDate = DateTime.Now.ToUtcKind();
            if (audit != null) auditDate = audit.Date;

            // Unlike Create, distributors are id-only references, and a missing id clears the
            // stored distributor.
            toInstance.State = DramerexTypeDao.Find(dto.State.Id);
            toInstance.Date = dto.Date;
            toInstance.Distributor = dto.DistributorId == null ? null : new Distributor(dto.DistributorId.Value);
            toInstance.SecondDistributor = dto.SecondDistributorId == null ? null : new Distributor(dto.SecondDistributorId.Value);

            // The code is registered only when it differs from the stored one, so this check must
            // run before the line below overwrites InstDistribCode.
            if (!string.IsNullOrEmpty(dto.DistribInstCode) && dto.DistribInstCode != toInstance.InstDistribCode && HasSaveProfileRole)
            {
                if (dto.DistributorId != null)
                    TrySaveInstDistribCode(dto.DistributorId.Value, dto.InstitutionId, dto.DistribInstCode);
            }

            toInstance.InstDistribCode = dto.DistribInstCode;

            if (!string.IsNullOrEmpty(dto.SecondDistribInstCode) && dto.SecondDistribInstCode != toInstance.SecondInstDistribCode && HasSaveProfileRole)
            {
                if (dto.SecondDistributorId != null)
                    TrySaveInstDistribCode(dto.SecondDistributorId.Value, dto.InstitutionId, dto.SecondDistribInstCode);
            }

            toInstance.SecondInstDistribCode = dto.SecondDistribInstCode;

            toInstance.PharmacistName = dto.PharmacistName;
            toInstance.PharmacistEmail = dto.PharmacistEmail;

            // Unlike Create, an empty or null note clears the stored note.
            if (!string.IsNullOrEmpty(dto.Note))
            {
                dto.Note = dto.Note.Trim();
                toInstance.Note = dto.Note.Length > 4000 ? dto.Note.Substring(0, 4000) : dto.Note;
            }
            else
            {
                toInstance.Note = null;
            }

            if (!string.IsNullOrEmpty(dto.Note2))
            {
                dto.Note2 = dto.Note2.Trim();
                toInstance.Note2 = dto.Note2.Length > 512 ? dto.Note2.Substring(0, 512) : dto.Note2;
            }
            else
            {
                toInstance.Note2 = null;
            }

            toInstance.Email = dto.DistributorEmail;
            toInstance.Institution = new Institution() { Id = dto.InstitutionId };
            toInstance.ToTemplate = new ToTemplate(dto.TemplateId);
            // The order number is taken from the DTO as it is; the generator is used only when
            // creating.
            toInstance.OrderNumber = dto.OrderNumber;
            toInstance.ParentOrder = dto.ParentOrderId.HasValue ? new ToInstance() { Id = dto.ParentOrderId.Value } : null;

            toInstance.MaximalDiscount = dto.MaximalDiscount;
            toInstance.AppliedDiscount = dto.AppliedDiscount;
            toInstance.AppliedDiscount2 = dto.AppliedDiscount2;
            toInstance.TotalValue = dto.TotalPrice;
            toInstance.DistributorOrderNumber = dto.DistributorOrderNumber;
            toInstance.Changedate = auditDate;

            toInstance.MotivationType = dto.MotivationTypeId == null ? null : DramerexTypeDao.Find(dto.MotivationTypeId.Value);
            toInstance.PaymentDueDate = dto.PaymentDueDate;
            toInstance.ShippingDate = dto.ShippingDate;
            toInstance.Profitability = dto.Profitability;

            toInstance.Priority = dto.Priority;

            toInstance.Imported_DistributorCode = dto.Imported_DistributorCode;
            toInstance.Imported_PharmacySoftware = dto.Imported_PharmacySoftware;

            toInstance.Promoted = dto.Promoted;
            toInstance.PromoPackageId = dto.PromoPackageId;
            toInstance.ExternalId = dto.ExternalId;
            toInstance.Deffered = dto.Deffered;

            toInstance.PointsCalculated = dto.PointsCalculated;
            toInstance.PointsConfirmed = dto.PointsConfirmed;
            toInstance.PointsNotAvailable = dto.PointsNotAvailable;
            toInstance.PointsExpired = dto.PointsExpired;
            toInstance.PointsRedeemed = dto.PointsRedeemed;
            toInstance.PointsNotAvailableDate = dto.PointsNotAvailableDate;
            toInstance.PointsExpiredDate = dto.PointsExpiredDate;
            toInstance.SequenceNumber = dto.SequenceNumber;
            toInstance.SequenceLength = dto.SequenceLength;

            toInstance.ExporterFile1 = dto.ExporterFile1;
            toInstance.ExporterFile2 = dto.ExporterFile2;
            toInstance.Incident = dto.Incident;
            toInstance.NegativePlatform = dto.NegativePlatform;

            // A null type on the DTO keeps the stored value, whereas the distributors above are
            // cleared.
            if (dto.DeliveryStatus != null) { toInstance.DeliveryStatus = new DramerexType(dto.DeliveryStatus.Id); }
            if (dto.Channel != null) { toInstance.Channel = new DramerexType(dto.Channel.Id); }
            if (dto.Platform != null) { toInstance.Platform = new DramerexType(dto.Platform.Id); }

            if (dto.PaymentType != null) { toInstance.PaymentType = new DramerexType(dto.PaymentType.Id); }

            // Same precedence as in Create. The reference is cleared when neither an id nor a
            // nested object with an id is given.
            toInstance.BillToInstitution = dto.BillToInstitutionId.HasValue ? new Institution(dto.BillToInstitutionId.Value) :
                (dto.BillToInstitution != null && dto.BillToInstitution.Id != Guid.Empty) ? new Institution(dto.BillToInstitution.Id) : null;
            // The copied name, street, ICO and IBAN are overwritten only when the nested object is
            // present; otherwise the previous copies remain.
            if (dto.BillToInstitution != null)
            {
                toInstance.BillToInstitutionName = dto.BillToInstitution.PrintName;
                if (dto.BillToInstitution.Address != null) { toInstance.BillToInstitutionStreet = dto.BillToInstitution.Address.Line1; }
                toInstance.BillToInstitutionIco = dto.BillToInstitution.Ico;
                toInstance.BillToInstitutionIban = dto.BillToInstitution.IBAN;
            }

            if (dto.Institution != null)
            {
                toInstance.InstitutionName = dto.Institution.PrintName;
                toInstance.InstitutionIco = dto.Institution.Ico;
                if (dto.Institution.Address != null) { toInstance.InstitutionStreet = dto.Institution.Address.Line1; }
                toInstance.InstitutionIban = dto.Institution.IBAN;
            }

            // Collects the values that stay on the order: new lines from the first loop and
            // updated lines from the second. Deleted or inactive values are left out of it.
            List<ToValue> items = new List<ToValue>();

            foreach (TransferOrderItemDto item in dto.Items)
            {

                // A line counts as new when no stored value has its Id. This includes lines with
                // an empty Id and lines whose Id names an item rather than a stored value.
                if (toInstance.Values.FirstOrDefault(x => x.Id == item.Id) == null)
                {
                    ToValue toval = new ToValue();
                    toval.Price = item.UnitPrice;
                    toval.Value = item.Amount;
                    toval.FreePieces = item.FreePieces;
                    toval.Discount = item.Discount;
                    toval.DiscountNonleg = item.DiscountNoleg;
                    toval.ReturnPieces = Convert.ToInt32(item.ReturnPieces);
                    toval.ReturnPrice = item.ReturnPrice;
                    if (item.DistributorActionCode != null)
                    {
                        toval.DistributorActionCode = item.DistributorActionCode;
                    }

                    if (item.SalesDiscountId != null)
                    {
                        toval.SalesDiscount = new SalesDiscount(item.SalesDiscountId.Value);
                    }

                    if (item.DistributorActionCode2 != null)
                    {
                        toval.DistributorActionCode2 = item.DistributorActionCode2;
                    }

                    if (item.SalesDiscountId2 != null)
                    {
                        toval.SalesDiscount2 = new SalesDiscount(item.SalesDiscountId2.Value);
                    }

                    if (item.DeliveryStatusId != null) { toval.DeliveryStatus = new DramerexType(item.DeliveryStatusId.Value); }

                    toval.Discount3 = item.Discount3;
                    toval.DiscountNolegEdited = item.DiscountNolegEdited;

                    if (item.ItemId != null) { toval.ToItem = new ToItem(item.ItemId.Value); }
                    toval.Product = new Dalnetix.Common.Domain.Product(item.Product.Id);
                    // A new line with a non-empty Id and no ItemId uses that Id as its ToItem id.
                    if (item.Id != Guid.Empty)
                    {
                        if (!item.ItemId.HasValue)
                        {
                            toval.ToItem = new ToItem(item.Id);
                        }
                    }

                    toval.StoredDiscount = item.StoredDiscount;
                    toval.Profit = item.Profit;

                    toval.Voucher = item.Voucher;
                    toval.VoucherDate = item.VoucherDate;
                    toval.VoucherReportedByPharmacy = item.VoucherReportedByPharmacy;

                    toval.Pieces2 = item.Pieces2;
                    toval.Pieces3 = item.Pieces3;
                    toval.Pieces4 = item.Pieces4;

                    toval.CashDiscount = item.CashDiscount;

                    toval.ToInstance = toInstance;
                    toval.Changedate = auditDate;
                    items.Add(ToValueDao.Save(toval));
                }
            }

            // Only the stored values are walked here; new lines saved above are in items, not in
            // toInstance.Values, so they are not revisited. Values that are not Active are skipped
            // and drop out of the order's collection.
            foreach (ToValue toval in toInstance.Values)
            {
                if (toval.Flag == ObjectState.Active)
                {
                    toval.Changedate = auditDate;
                    // Matching is by Id alone.
                    TransferOrderItemDto item = dto.Items.FirstOrDefault(x => x.Id == toval.Id);
                    // A stored active value that the DTO no longer lists is deleted through the
                    // DAO. Example: stored lines L1 and L2 with DTO lines L1 and a new line leaves
                    // L1 updated, L2 deleted and the new line added.
                    if (item == null)
                    {
                        if (toval.Flag == ObjectState.Active)
                        {
                            ToValueDao.Delete(toval);
                        }
                    }
                    else
                    {
                        // Product and ToItem of an existing value are never changed. Only prices,
                        // quantities, discounts and the nullable references below are updated.
                        toval.Price = item.UnitPrice;
                        toval.Value = item.Amount;
                        toval.FreePieces = item.FreePieces;
                        toval.Discount = item.Discount;
                        toval.DiscountNonleg = item.DiscountNoleg;
                        toval.Discount3 = item.Discount3;
                        toval.DiscountNolegEdited = item.DiscountNolegEdited;
                        toval.StoredDiscount = item.StoredDiscount;

                        toval.CashDiscount = item.CashDiscount;
                        toval.Profit = item.Profit;

                        toval.ReturnPieces = Convert.ToInt32(item.ReturnPieces);
                        toval.ReturnPrice = item.ReturnPrice;

                        toval.Pieces2 = item.Pieces2;
                        toval.Pieces3 = item.Pieces3;
                        toval.Pieces4 = item.Pieces4;

                        toval.Voucher = item.Voucher;
                        toval.VoucherDate = item.VoucherDate;
                        toval.VoucherReportedByPharmacy = item.VoucherReportedByPharmacy;

                        toval.CashDiscount = item.CashDiscount;

                        toval.Changedate = auditDate;
                        // Unlike Create, a null action code, discount id or delivery status on the
                        // DTO clears the stored value.
                        if (item.DistributorActionCode != null)
                        {
                            toval.DistributorActionCode = item.DistributorActionCode;
                        }
                        else
                        {
                            toval.DistributorActionCode = null;
                        }
                        if (item.SalesDiscountId != null)
                        {
                            toval.SalesDiscount = new SalesDiscount(item.SalesDiscountId.Value);
                        }
                        else
                        {
                            toval.SalesDiscount = null;
                        }

                        if (item.DistributorActionCode2 != null)
                        {
                            toval.DistributorActionCode2 = item.DistributorActionCode2;
                        }
                        else
                        {
                            toval.DistributorActionCode2 = null;
                        }
                        if (item.SalesDiscountId2 != null)
                        {
                            toval.SalesDiscount2 = new SalesDiscount(item.SalesDiscountId2.Value);
                        }
                        else
                        {
                            toval.SalesDiscount2 = null;
                        }

                        if (item.DeliveryStatusId != null)
                        {
                            toval.DeliveryStatus = new DramerexType(item.DeliveryStatusId.Value);
                        }
                        else
                        {
                            toval.DeliveryStatus = null;
                        }

                        items.Add(ToValueDao.Save(toval));
                    }
                }
            }

            // Replacing the collection keeps deleted values out of the saved header.
            toInstance.Values = items;

            toInstance = ToInstanceDao.Save(toInstance);
            // Evict is called between Save and Find, so the returned DTO is built from the order
            // as Find loads it again rather than from the object changed above.
            ToInstanceDao.Evict(toInstance);
            toInstance = ToInstanceDao.Find(toInstance.Id);

            return CreateOrderDtoHelper.CreateOrderDto(toInstance, true, true);
        } // end Modify()

        /// <summary>
        /// Copies additional non-DB values (like Stock) from source DTO items to target DTO items by matching Id.
        /// These are UI-only or runtime properties not managed by the DAO and must be preserved.
        /// </summary>
        private void CopyAdditionalValues(TransferOrderDto source, TransferOrderDto target)
        {
            // Nothing is copied when either item list is null.
            if (source.Items == null || target.Items == null)
                return;

            foreach (var item in source.Items)
            {
                // Lines match by Id, or by ItemId when the source line has one. Example: a line
                // sent with an empty Id and ItemId X receives the Stock of the first saved line
                // whose ItemId is X.
                var targetItem = target.Items.FirstOrDefault(x => x.Id == item.Id || (x.ItemId == item.ItemId && item.ItemId != null));
                if (targetItem != null)
                {
                    // Only Stock is copied back; every other field comes from the reloaded order.
                    targetItem.Stock = item.Stock;
                }
            }
        }

        /// <summary>
        /// Adds a distributor–institution customer code unless the same code is already stored for
        /// that pair. Comparison is by string equality, so "a1" and "A1" count as different codes.
        /// </summary>
        private void TrySaveInstDistribCode(Guid distribId, Guid instId, string code)
        {
            // GetDistribInstCode returns the codes stored for the distributor and institution. The
            // new row is built only when none equals the given code.
            if (DistributorInstitutionCodeDao.GetDistribInstCode(distribId, instId).FirstOrDefault(x => x == code) == null)
            {
                DistributorInstitutionCode distribInstCode = new DistributorInstitutionCode()
                {
                    CustomerCode = code,
                    Distributor = new Distributor(distribId),
                    Institution = new Institution(instId)
                };
                // Distributor and institution are saved as id-only references.
                DistributorInstitutionCodeDao.Save(distribInstCode);
            }
        }

    }
}
