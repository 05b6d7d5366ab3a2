/*
 * Saves a G2N discount from the DTO held in the process context. It loads the stored discount or
 * creates a new one, copies the header fields and saves it. It then reconciles each child
 * collection (items, distributor/institution links, boundaries, comments) against the DTO: it adds
 * entries with unknown ids, updates changed ones and deletes active stored entries the DTO no
 * longer lists. Every child points at the saved discount `retdisc`, and the `updates` list gathers
 * change-log entries along the way. Last come profile values, collisions, the change log, a
 * state-log row and the rebuilt DTO written back into the context.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Welvolor.StateMachine;
using Dalnetix.Common.Domain;
using Dalnetix.Common.Service.Contract;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Common.Service.Contract.Dto.UP;
using Dalnetix.Core;
using Dalnetix.Core.Dao;
using Dalnetix.Core.Domain;
using Dalnetix.Core.Dto;
using Dalnetix.EnumerationTables;
using Dalnetix.GrossToNet.Contract.Dto;
using Dalnetix.GrossToNet.Dao.Contract;
using Dalnetix.GrossToNet.Domain;
using Dalnetix.GrossToNet.Dto.Helper;
using Dalnetix.Security.Service.Contract;
using Dalnetix.StateMachine;
using Dalnetix.TOrder.Service.Contract.ET;
using Dalnetix.Common.Service.Contract.ET;
using Dalnetix.Product.Service.Contract.ET;
using Spring.Transaction.Interceptor;

namespace Dalnetix.GrossToNet.StateMachine
{
	/// <summary>
	/// State-machine action that persists the whole discount aggregate in one call and completes
	/// with the refreshed DTO as its result.
	/// </summary>
	public class SwitchStateAction : DalnetixAction<G2NProcess>
	{
		/// <summary>
		/// Supplies the current user, which is used for the generated number and as the default
		/// owner; it has a public setter and is not null-checked here.
		/// </summary>
		public ISecurityService SecurityService { get; set; }

		public IG2NDiscountDao G2NDiscountDao { get; set; }

		public IG2NDiscountItemDao G2NDiscountItemDao { get; set; }

		/// <summary>
		/// Generic DAO for the discount's distributor/institution links, used for save and delete
		/// only.
		/// </summary>
		public IDao<G2NDiscountDistribInst> G2NDiscountDistribInstDao { get; set; }

		public IG2NDiscountBoundaryDao G2NDiscountBoundaryDao { get; set; }

		public IG2NDiscountCommentDao G2NDiscountCommentDao { get; set; }

		/// <summary>
		/// Stores checked collision pairs between a live and a dead discount item, looked up by
		/// item ids.
		/// </summary>
		public IG2NDiscountCollisionDao G2NDiscountCollisionDao { get; set; }

		/// <summary>
		/// Receives the gathered `updates` list once per call, and only for discounts that already
		/// existed.
		/// </summary>
		public IChangeLogService ChangeLogService { get; set; }

		/// <summary>
		/// Saves or deletes the universal-profile values attached to the discount.
		/// </summary>
		public IUniversalProfilesService UPService { get; set; }

		/// <summary>
		/// Gets one new row on every execution, recording the state the discount was saved with.
		/// </summary>
		public IDao<G2NDiscountStateLog> G2NDiscountStateLogDao { get; set; }

		/// <summary>
		/// Spring.NET's Transaction attribute marks this method for declarative transaction
		/// handling, so the saves and deletes below are grouped under the transaction it sets up.
		/// </summary>
		[Transaction]
		protected override Task<IActionResult> InnerExecuteAsync(G2NProcess context, CancellationToken ct = default)
		{
			G2NDiscountDto dto = context.G2NDiscount;
			// An empty id in the DTO means a new discount; any other id loads the stored entity,
			// whose child collections are reconciled further down.
			G2NDiscount domain = ((dto.Id != Guid.Empty) ? G2NDiscountDao.Find(dto.Id, false) : new G2NDiscount());
			domain.Date = dto.Date;
			domain.ApplianceDate = dto.ApplianceDate;
			domain.ValidFrom = dto.ValidFrom;
			domain.ValidTo = dto.ValidTo;
			domain.DisableCreatingTO = dto.DisableCreatingTO;
			domain.IsDirectPayout = dto.IsDirectPayout;
			domain.LoadAllSales = dto.LoadAllSales;
			domain.EndAllIntersectionsOnAction = dto.EndAllIntersectionsOnAction;
			domain.DistributorNumber = dto.DistributorNumber;
			domain.Name = dto.Name;
			domain.Note = dto.Note;
			// The number is generated only on creation: two-digit year through milliseconds, an
			// underscore, then the current user's personal number. Existing discounts keep theirs.
			if (domain.Id == Guid.Empty)
			{
				domain.Number = DateTime.Now.ToString("yyMMdd-HHmmssfff") + "_" + SecurityService.CurrentUser.PersonalNo;
			}
			// Falls back to the current user when the DTO carries no owner.
			domain.Owner = new User((dto.Owner != null) ? dto.Owner.Id : SecurityService.CurrentUser.Id);
			domain.ParentDiscount = ((!dto.ParentDiscount.HasValue) ? null : new G2NDiscount(dto.ParentDiscount.Value));
			domain.RequestedFrom = dto.RequestedFrom;
			domain.RequestedTo = dto.RequestedTo;
			// `Type` and `State` are dereferenced without a null check, so the DTO must carry both
			// or a NullReferenceException is thrown here.
			domain.Type = new DramerexType(dto.Type.Id);
			domain.Frequency = ((dto.Frequency == null) ? null : new DramerexType(dto.Frequency.Id));
			domain.Bonus = dto.Bonus;
			domain.State = new DramerexType(dto.State.Id);
			domain.Template = ((dto.Template != null) ? new G2NTemplate(dto.Template.Id) : null);
			domain.Paid = dto.Paid;
			domain.Period = ((dto.Period == null) ? null : new Period { Id = dto.Period.Id });
			// The saved instance is used as the parent of every new child below, and its id is
			// stamped onto profile values. It must therefore be saved before any child.
			G2NDiscount retdisc = G2NDiscountDao.Save(domain);
			List<G2NDiscountItemDto> resItems = new List<G2NDiscountItemDto>();
			List<ChangeLogColumnDto> updates = new List<ChangeLogColumnDto>();
			// Items are reconciled only when deletion of missing items is allowed and a list is
			// sent; otherwise the stored items stay as they are and the returned Items list is
			// empty.
			if (!dto.DontDeleteMissingItems && dto.Items != null)
			{
				// Large lists take the bulk path. For example, 1001 items are bulk-inserted with a
				// single count entry in the log, while 1000 go through the per-item diff. The bulk
				// path does no matching or deletion and adds nothing to `resItems`.
				if (dto.Items.Count > 1000)
				{
					updates.Add(new ChangeLogColumnDto
					{
						ColumnName = "Počet položek",
						NewValue = dto.Items.Count
					});
					G2NDiscountItemDao.BulkInsert(dto.Items.Select((G2NDiscountItemDto x) => x.CreateDomain(retdisc.Id)), retdisc.Id);
				}
				else
				{
					foreach (G2NDiscountItemDto item in dto.Items)
					{
						// Items are matched by id. A DTO item whose id is not among the loaded
						// items, including an empty id, becomes a new entity.
						G2NDiscountItem discountItem = ((domain.Items != null) ? domain.Items.FirstOrDefault((G2NDiscountItem x) => x.Id == item.Id) : null);
						if (discountItem == null)
						{
							discountItem = new G2NDiscountItem
							{
								Amount = item.Amount,
								Discount = retdisc,
								Distributor = ((!item.DistributorId.HasValue) ? null : new Distributor(item.DistributorId.Value)),
								DistributorInstitutionCode = item.DistributorInstitutionCode,
								EstimatedAmount = item.EstimatedAmount,
								FinancialBonus = item.FinancialBonus,
								BonusAbsolut = item.BonusAbsolut,
								LoweredPrice = item.LoweredPrice,
								MarketShare = item.MarketShare,
								Note = item.Note,
								Product = new Dalnetix.Common.Domain.Product(item.Product.Id),
								ValidFrom = item.ValidFrom,
								ValidTo = item.ValidTo,
								Surcharge = item.DoplatekNadUhradu,
								SurchargeBonus = item.BonusPriDoplatku,
								TenderIsApplicable = item.IsTenderApplicable,
								ConcurencyPrice = item.ConcurencyPrice,
								ConcurencyName = item.ConcurencyName,
								AuctionPrice = item.AuctionPrice
							};
							resItems.Add(G2NDiscountItemDao.Save(discountItem).CreateDto());
							// The log text uses the product name from the `Products.ET` lookup.
							// With a non-empty institution code it also appends the distributor
							// name and code, which requires `DistributorId` to have a value.
							string itemName = Products.ET[item.Product.Id].Name;
							if (!string.IsNullOrEmpty(item.DistributorInstitutionCode))
							{
								itemName = string.Format("{0} pro {1}: {2}", itemName, Distributors.ET[item.DistributorId.Value].Name, item.DistributorInstitutionCode);
							}
							updates.Add(new ChangeLogColumnDto
							{
								ColumnName = "Přidán produkt",
								NewValue = itemName
							});
							// Checked collisions that referenced this DTO item id are re-pointed
							// to the newly saved item's id. The collision pairs saved near the end
							// then use the persisted id.
							foreach (CheckCollisionResult result in dto.Collisions?.Where((CheckCollisionResult x) => x.IsChecked && x.SourceDiscountItemId != Guid.Empty && x.SourceDiscountItemId == item.Id) ?? new CheckCollisionResult[0])
							{
								result.SourceDiscountItemId = discountItem.Id;
							}
						}
						else
						{
							// Each field is compared one by one, and the item is saved only when
							// at least one of them differs.
							bool isModified = false;
							if (discountItem.Amount != item.Amount)
							{
								discountItem.Amount = item.Amount;
								isModified = true;
							}
							// This three-case test is true when exactly one side has a
							// distributor, or when both have one with different ids. Two absent
							// distributors count as equal.
							if ((discountItem.Distributor == null && item.DistributorId.HasValue) || (discountItem.Distributor != null && !item.DistributorId.HasValue) || (discountItem.Distributor != null && item.DistributorId.HasValue && discountItem.Distributor.Id != item.DistributorId.Value))
							{
								discountItem.Distributor = ((!item.DistributorId.HasValue) ? null : new Distributor(item.DistributorId.Value));
								isModified = true;
							}
							if (discountItem.DistributorInstitutionCode != item.DistributorInstitutionCode)
							{
								discountItem.DistributorInstitutionCode = item.DistributorInstitutionCode;
								isModified = true;
							}
							if (discountItem.EstimatedAmount != item.EstimatedAmount)
							{
								discountItem.EstimatedAmount = item.EstimatedAmount;
								isModified = true;
							}
							if (discountItem.FinancialBonus != item.FinancialBonus)
							{
								discountItem.FinancialBonus = item.FinancialBonus;
								isModified = true;
							}
							if (discountItem.BonusAbsolut != item.BonusAbsolut)
							{
								discountItem.BonusAbsolut = item.BonusAbsolut;
								isModified = true;
							}
							if (discountItem.LoweredPrice != item.LoweredPrice)
							{
								discountItem.LoweredPrice = item.LoweredPrice;
								isModified = true;
							}
							if (discountItem.MarketShare != item.MarketShare)
							{
								discountItem.MarketShare = item.MarketShare;
								isModified = true;
							}
							if (discountItem.Note != item.Note)
							{
								discountItem.Note = item.Note;
								isModified = true;
							}
							// A stored item that is no longer active is reactivated when the DTO
							// lists it again, and this counts as a modification.
							if (discountItem.Flag != ObjectState.Active)
							{
								discountItem.Flag = ObjectState.Active;
								isModified = true;
							}
							// Covers the same cases as a nullable comparison: one side null, or
							// both set with different dates.
							if ((!discountItem.ValidFrom.HasValue && item.ValidFrom.HasValue) || (discountItem.ValidFrom.HasValue && !item.ValidFrom.HasValue) || (discountItem.ValidFrom.HasValue && item.ValidFrom.HasValue && discountItem.ValidFrom.Value != item.ValidFrom.Value))
							{
								discountItem.ValidFrom = item.ValidFrom;
								isModified = true;
							}
							if ((!discountItem.ValidTo.HasValue && item.ValidTo.HasValue) || (discountItem.ValidTo.HasValue && !item.ValidTo.HasValue) || (discountItem.ValidTo.HasValue && item.ValidTo.HasValue && discountItem.ValidTo.Value != item.ValidTo.Value))
							{
								discountItem.ValidTo = item.ValidTo;
								isModified = true;
							}
							if (discountItem.Surcharge != item.DoplatekNadUhradu)
							{
								discountItem.Surcharge = item.DoplatekNadUhradu;
								isModified = true;
							}
							if (discountItem.SurchargeBonus != item.BonusPriDoplatku)
							{
								discountItem.SurchargeBonus = item.BonusPriDoplatku;
								isModified = true;
							}
							if (discountItem.TenderIsApplicable != item.IsTenderApplicable)
							{
								discountItem.TenderIsApplicable = item.IsTenderApplicable;
								isModified = true;
							}
							if (discountItem.ConcurencyName != item.ConcurencyName)
							{
								discountItem.ConcurencyName = item.ConcurencyName;
								isModified = true;
							}
							if (discountItem.ConcurencyPrice != item.ConcurencyPrice)
							{
								discountItem.ConcurencyPrice = item.ConcurencyPrice;
								isModified = true;
							}
							if (discountItem.AuctionPrice != item.AuctionPrice)
							{
								discountItem.AuctionPrice = item.AuctionPrice;
								isModified = true;
							}
							if (isModified)
							{
								discountItem = G2NDiscountItemDao.Save(discountItem);
							}
							// Unchanged items are still returned, so the result lists every item
							// the DTO kept.
							resItems.Add(discountItem.CreateDto());
							// Removing the matched item leaves in `domain.Items` only the stored
							// items the DTO did not send. The loop below deletes those.
							domain.Items.Remove(discountItem);
						}
					}
					if (domain.Items != null)
					{
						// Only active leftovers are deleted and logged, so leftovers that are
						// already inactive produce no entry.
						foreach (G2NDiscountItem domainItem in domain.Items.Where((G2NDiscountItem i) => i.Flag == ObjectState.Active))
						{
							G2NDiscountItemDao.Delete(domainItem);
							// For removed items the name comes from the loaded product entity, not
							// from the `Products.ET` lookup used for added items.
							string removedItemName = domainItem.Product.Name;
							if (!string.IsNullOrEmpty(domainItem.DistributorInstitutionCode))
							{
								removedItemName = string.Format("{0} pro {1}: {2}", removedItemName, Distributors.ET[domainItem.Distributor.Id].Name, domainItem.DistributorInstitutionCode);
							}
							updates.Add(new ChangeLogColumnDto
							{
								ColumnName = "Odstraněn produkt",
								OldValue = removedItemName
							});
						}
					}
				}
			}
			// Links are reconciled on every call, with no skip flag. A null list acts as an empty
			// one, so every active stored link is then deleted.
			List<G2NDiscountDistribInstDto> resDists = new List<G2NDiscountDistribInstDto>();
			foreach (G2NDiscountDistribInstDto distrib in dto.DistributorInstitutions ?? new G2NDiscountDistribInstDto[0])
			{
				G2NDiscountDistribInst domainDist = ((domain.DistributorsAndInstitutions != null) ? domain.DistributorsAndInstitutions.FirstOrDefault((G2NDiscountDistribInst x) => x.Id == distrib.Id) : null);
				if (domainDist == null)
				{
					domainDist = new G2NDiscountDistribInst
					{
						Distributor = ((!distrib.DistributorId.HasValue) ? null : new Distributor(distrib.DistributorId.Value)),
						DistributorInstitutionCode = distrib.DistributorInstitutionCode,
						DynFieldValue = distrib.DynFieldValue,
						DynFieldId = distrib.DynFieldId,
						Discount = retdisc,
						BillToDistributorInstitutionCode = distrib.BillToDistributorInstitutionCode,
						ValidFrom = distrib.ValidFrom,
						ValidTo = distrib.ValidTo,
						Institution = ((distrib.Institution != null) ? new Institution(distrib.Institution.Id) : null)
					};
					if (distrib.BillToDistributorId.HasValue)
					{
						domainDist.BillToDistributor = new Distributor(distrib.BillToDistributorId.Value);
					}
					resDists.Add(G2NDiscountDistribInstDao.Save(domainDist).CreateDto());
					// The log value is the distributor name, or fixed text when there is none,
					// followed by the dynamic field value, or the institution code when that value
					// is null.
					updates.Add(new ChangeLogColumnDto
					{
						ColumnName = "Přidána vazba",
						NewValue = string.Format("{0}: {1}", (!distrib.DistributorId.HasValue) ? "Bez distributora" : Distributors.ET[distrib.DistributorId.Value].Name, distrib.DynFieldValue ?? distrib.DistributorInstitutionCode)
					});
					// New links skip the comparison path and are not removed from the stored
					// collection, because they were never in it.
					continue;
				}
				bool isDistModified = false;
				if (domainDist.DistributorInstitutionCode != distrib.DistributorInstitutionCode)
				{
					domainDist.DistributorInstitutionCode = distrib.DistributorInstitutionCode;
					isDistModified = true;
				}
				if ((domainDist.Distributor == null && distrib.DistributorId.HasValue) || (domainDist.Distributor != null && !distrib.DistributorId.HasValue) || (domainDist.Distributor != null && distrib.DistributorId.HasValue && domainDist.Distributor.Id != distrib.DistributorId.Value))
				{
					domainDist.Distributor = ((!distrib.DistributorId.HasValue) ? null : new Distributor(distrib.DistributorId.Value));
					isDistModified = true;
				}
				if (domainDist.DynFieldValue != distrib.DynFieldValue)
				{
					domainDist.DynFieldValue = distrib.DynFieldValue;
					isDistModified = true;
				}
				if (domainDist.DynFieldId != distrib.DynFieldId)
				{
					domainDist.DynFieldId = distrib.DynFieldId;
					isDistModified = true;
				}
				if (domainDist.BillToDistributorInstitutionCode != distrib.BillToDistributorInstitutionCode)
				{
					domainDist.BillToDistributorInstitutionCode = distrib.BillToDistributorInstitutionCode;
					isDistModified = true;
				}
				// The bill-to distributor uses the same three-case test as the distributor: one
				// side null, or both set with different ids.
				if ((domainDist.BillToDistributor == null && distrib.BillToDistributorId.HasValue) || (domainDist.BillToDistributor != null && !distrib.BillToDistributorId.HasValue) || (domainDist.BillToDistributor != null && distrib.BillToDistributorId.HasValue && domainDist.BillToDistributor.Id != distrib.BillToDistributorId.Value))
				{
					domainDist.BillToDistributor = ((!distrib.BillToDistributorId.HasValue) ? null : new Distributor(distrib.BillToDistributorId.Value));
					isDistModified = true;
				}
				if (domainDist.Flag != ObjectState.Active)
				{
					domainDist.Flag = ObjectState.Active;
					isDistModified = true;
				}
				if ((!domainDist.ValidFrom.HasValue && distrib.ValidFrom.HasValue) || (domainDist.ValidFrom.HasValue && !distrib.ValidFrom.HasValue) || (domainDist.ValidFrom.HasValue && distrib.ValidFrom.HasValue && domainDist.ValidFrom.Value != distrib.ValidFrom.Value))
				{
					domainDist.ValidFrom = distrib.ValidFrom;
					isDistModified = true;
				}
				if ((!domainDist.ValidTo.HasValue && distrib.ValidTo.HasValue) || (domainDist.ValidTo.HasValue && !distrib.ValidTo.HasValue) || (domainDist.ValidTo.HasValue && distrib.ValidTo.HasValue && domainDist.ValidTo.Value != distrib.ValidTo.Value))
				{
					domainDist.ValidTo = distrib.ValidTo;
					isDistModified = true;
				}
				if ((domainDist.Institution == null && distrib.Institution != null) || (domainDist.Institution != null && distrib.Institution == null) || (domainDist.Institution != null && distrib.Institution != null && domainDist.Institution.Id != distrib.Institution.Id))
				{
					domainDist.Institution = ((distrib.Institution != null) ? new Institution(distrib.Institution.Id) : null);
					isDistModified = true;
				}
				if (isDistModified)
				{
					domainDist = G2NDiscountDistribInstDao.Save(domainDist);
				}
				resDists.Add(domainDist.CreateDto());
				// As with items, the matched link is removed so that what remains afterwards is
				// the set of links the DTO dropped.
				domain.DistributorsAndInstitutions.Remove(domainDist);
			}
			if (domain.DistributorsAndInstitutions != null)
			{
				// Only active leftovers are deleted and logged, using the same
				// distributor-and-code text as for added links.
				foreach (G2NDiscountDistribInst removedDist in domain.DistributorsAndInstitutions.Where((G2NDiscountDistribInst d) => d.Flag == ObjectState.Active))
				{
					G2NDiscountDistribInstDao.Delete(removedDist);
					updates.Add(new ChangeLogColumnDto
					{
						ColumnName = "Odstraněna vazba",
						OldValue = string.Format("{0}: {1}", (removedDist.Distributor != null) ? Distributors.ET[removedDist.Distributor.Id].Name : "Bez distributora", removedDist.DynFieldValue ?? removedDist.DistributorInstitutionCode)
					});
				}
			}
			// Boundaries follow the same add/update/delete pattern. Only the minimum amount,
			// minimum percentage and bonus are compared, and no flag is checked or reactivated.
			List<G2NDiscountBoundaryDto> resBoundaries = new List<G2NDiscountBoundaryDto>();
			foreach (G2NDiscountBoundaryDto boundary in dto.Boundaries ?? new G2NDiscountBoundaryDto[0])
			{
				G2NDiscountBoundary domainBoundary = ((domain.Boundaries != null) ? domain.Boundaries.FirstOrDefault((G2NDiscountBoundary x) => x.Id == boundary.Id) : null);
				if (domainBoundary == null)
				{
					domainBoundary = new G2NDiscountBoundary
					{
						MinAmount = boundary.MinAmount,
						MinPercentage = boundary.MinPercentage,
						Bonus = boundary.Bonus,
						Discount = retdisc
					};
					resBoundaries.Add(G2NDiscountBoundaryDao.Save(domainBoundary).CreateDto());
					// The log entry for a new boundary carries its bonus.
					updates.Add(new ChangeLogColumnDto
					{
						ColumnName = "Přidána hranice",
						OldValue = boundary.Bonus
					});
					continue;
				}
				bool isBoundaryModified = false;
				if (domainBoundary.MinAmount != boundary.MinAmount)
				{
					domainBoundary.MinAmount = boundary.MinAmount;
					isBoundaryModified = true;
				}
				if (domainBoundary.MinPercentage != boundary.MinPercentage)
				{
					domainBoundary.MinPercentage = boundary.MinPercentage;
					isBoundaryModified = true;
				}
				if (domainBoundary.Bonus != boundary.Bonus)
				{
					domainBoundary.Bonus = boundary.Bonus;
					isBoundaryModified = true;
				}
				if (isBoundaryModified)
				{
					domainBoundary = G2NDiscountBoundaryDao.Save(domainBoundary);
				}
				resBoundaries.Add(domainBoundary.CreateDto());
				domain.Boundaries.Remove(domainBoundary);
			}
			if (domain.Boundaries != null)
			{
				foreach (G2NDiscountBoundary removedBoundary in domain.Boundaries.Where((G2NDiscountBoundary b) => b.Flag == ObjectState.Active))
				{
					G2NDiscountBoundaryDao.Delete(removedBoundary);
					updates.Add(new ChangeLogColumnDto
					{
						ColumnName = "Odstraněna hranice",
						OldValue = removedBoundary.Bonus
					});
				}
			}
			List<G2NDiscountCommentDto> resComments = new List<G2NDiscountCommentDto>();
			// Comments are only added or deleted, never edited. A matched comment is simply taken
			// out of the stored collection, and a new one requires a non-null Owner.
			foreach (G2NDiscountCommentDto comment in dto.Comments ?? new G2NDiscountCommentDto[0])
			{
				G2NDiscountComment domainComment = ((domain.Comments != null) ? domain.Comments.FirstOrDefault((G2NDiscountComment x) => x.Id == comment.Id) : null);
				if (domainComment == null)
				{
					domainComment = new G2NDiscountComment
					{
						Text = comment.Text,
						Date = comment.Date,
						Owner = new User(comment.Owner.Id),
						Discount = retdisc
					};
					resComments.Add(G2NDiscountCommentDao.Save(domainComment).CreateDto());
					updates.Add(new ChangeLogColumnDto
					{
						ColumnName = "Přidán komentář",
						OldValue = comment.Text
					});
				}
				else
				{
					domain.Comments.Remove(domainComment);
				}
			}
			if (domain.Comments != null)
			{
				// Active stored comments absent from the DTO are deleted, with their text recorded
				// as the old value.
				foreach (G2NDiscountComment removedComment in domain.Comments.Where((G2NDiscountComment b) => b.Flag == ObjectState.Active))
				{
					G2NDiscountCommentDao.Delete(removedComment);
					updates.Add(new ChangeLogColumnDto
					{
						ColumnName = "Odstraněn komentář",
						OldValue = removedComment.Text
					});
				}
			}
			// Profile values flagged for deletion are removed by id. All others are tied to the
			// saved discount's id and then saved. A null list does nothing.
			foreach (UpValueDto upValue in dto.UPItems ?? new List<UpValueDto>())
			{
				if (upValue.MarkForDelete)
				{
					UPService.DeleteValue(upValue.Id);
					continue;
				}
				upValue.G2NDiscountId = retdisc.Id;
				UPService.SaveValue(upValue);
			}
			// Loads the stored collisions for every DTO item id. Those ids are read after the
			// re-pointing above, but item ids themselves are not replaced by the saved ids.
			IList<G2NDiscountCollision> checkedCols = ((dto.Items != null) ? G2NDiscountCollisionDao.ListForItems(dto.Items.Select((G2NDiscountItemDto x) => x.Id).ToList()) : new List<G2NDiscountCollision>());
			if (dto.Collisions != null)
			{
				// Only checked results are considered. A stored pair with the same live and dead
				// item ids is kept and taken off the list, and a missing pair is saved as new.
				foreach (CheckCollisionResult c in dto.Collisions.Where((CheckCollisionResult x) => x.IsChecked) ?? new CheckCollisionResult[0])
				{
					G2NDiscountCollision domCol = checkedCols.FirstOrDefault((G2NDiscountCollision x) => x.DiscountItemIdLive == c.SourceDiscountItemId && x.DiscountItemIdDead == c.VictimDiscountItemId);
					if (domCol == null)
					{
						domCol = new G2NDiscountCollision
						{
							DiscountItemIdLive = c.SourceDiscountItemId,
							DiscountItemIdDead = c.VictimDiscountItemId
						};
						G2NDiscountCollisionDao.Save(domCol);
						continue;
					}
					checkedCols.Remove(domCol);
				}
				// Stored collisions for these items that no longer appear among the checked
				// results are deleted. When `dto.Collisions` is null this block is skipped, so
				// stored collisions remain.
				if (checkedCols != null)
				{
					foreach (G2NDiscountCollision staleCollision in checkedCols)
					{
						G2NDiscountCollisionDao.Delete(staleCollision);
					}
				}
			}
			// The change log is written only for discounts that existed before the call and only
			// when some child change was recorded. Header field changes are never logged. The
			// number 680 is passed as-is.
			if (dto.Id != Guid.Empty && updates.Any())
			{
				ChangeLogService.LogChanges(680, retdisc.Id, updates);
			}
			// A state-log row is written on every execution, even when the state did not change.
			G2NDiscountStateLog domainLog = new G2NDiscountStateLog
			{
				Discount = domain,
				State = domain.State,
				Date = DateTime.Now.ToUtcKind()
			};
			G2NDiscountStateLogDao.Save(domainLog);
			// Rebuilds the DTO from the saved discount without its items, then attaches the item
			// and link results gathered above. The boundary and comment results are not attached.
			dto = retdisc.CreateDto(loadItems: false);
			dto.Items = resItems;
			dto.DistributorInstitutions = resDists;
			// The chained assignment sets `Data` on a new result object and also stores the same
			// DTO in `context.G2NDiscount`, because an assignment yields the assigned value.
			context.G2NDiscount = new ActionResultDto<G2NDiscountDto>().Data = dto;
			// All work above runs synchronously. The result is wrapped in an already-completed
			// task, and the cancellation token is not observed.
			return Task.FromResult<IActionResult>(AbstractAction.Done(dto));
		}
	}
}
