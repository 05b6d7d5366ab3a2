/*
 * Ends or splits existing gross-to-net discounts that overlap the discount being processed, when
 * that discount asks for all intersections to be ended. Collisions found by the service are
 * filtered against checked or stored collision records and grouped by victim discount. Each victim
 * is then handled in one of three ways: its collided items are deactivated when its distributor
 * institutions all match, its matching distributor institutions are deactivated when its products
 * all match, or otherwise it is split into a saved clone and a trimmed original. Every path saves
 * changes through a named save action and sends internal emails, and one discount type pair also
 * triggers a distributor ending email and a dedicated state.
 */
using Welvolor.StateMachine;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Core;
using Dalnetix.Core.Dto;
using Dalnetix.Core.ServiceLocator;
using Dalnetix.GrossToNet.Contract;
using Dalnetix.GrossToNet.Contract.Dto;
using Dalnetix.GrossToNet.Dao.Contract;
using Dalnetix.GrossToNet.Domain;
using Dalnetix.StateMachine;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Dalnetix.GrossToNet.StateMachine
{
    public class TorraNia_EndG2NDiscountInersectionsAction : DalnetixAction<G2NProcess>
    {
        private static readonly ILogger Log = Serilog.Log.ForContext<TorraNia_EndG2NDiscountInersectionsAction> ();

        /// <summary>
        /// State id given to a B_SNIZ_CENA victim ended by a D_FIN_BONUS discount, both for the
        /// clone in the split path and in ExecuteEmailActions.
        /// </summary>
        private static Guid StavPoUkonceni_DNS_pomoci_FB = new Guid ("90419323-C4D5-4CD4-AA95-347BE9E695E3");

        /// <summary>
        /// Used to find collisions, load discount details and deactivate items or distributor
        /// institutions; it is dereferenced without a null check, so it must be set before
        /// execution.
        /// </summary>
        public virtual IG2NService G2NService { get; set; }

        /// <summary>
        /// Supplies stored collision records for the discount's items when the incoming DTO carries
        /// no user-checked collisions.
        /// </summary>
        public IG2NDiscountCollisionDao G2NDiscountCollisionDao { get; set; }

        protected override async Task<IActionResult> InnerExecuteAsync(G2NProcess context, CancellationToken ct = default)
        {
            var dto = context.G2NDiscount;
            // When the flag is off, nothing is looked up or changed and the DTO is passed on
            // untouched.
            if (!dto.EndAllIntersectionsOnAction)
            {
                return Done(dto);
            }
            List<CheckCollisionResult> collisions = G2NService.CheckCollisions(dto);             
            // Resolved by name from the locator; every modified discount, original or clone, is
            // saved by passing it to this action inside a new G2NProcess.
            var saveact = Locator.Get<IAction>("G2NDiscountSwitchStateAction");
            // actions for emails
            var emailact = Locator.Get<IAction>("G2NSendEmailInternalAction") as SendEmailInternalAction;
            var emailToDistributorEndingAct = Locator.Get<IAction>("G2NSendEmailToDistributorsEndingAction") as SendEmailToDistributorsEndingAction;

            // Configured once here and reused for every internal email sent in the loop below.
            emailact.SetParams("OWNER&SUP");
            List<G2NDiscountCollision> logcollisions = new List<G2NDiscountCollision>();
            if (dto.Collisions != null && dto.Collisions.Any())
            {
                // User-checked collisions from the DTO take precedence over stored ones; each
                // becomes a record whose dead item is the victim item and whose live item is the
                // source item. Unchecked entries are dropped, so a non-empty list with nothing
                // checked yields an empty log, and the filter below then skips every collision.
                logcollisions = dto.Collisions.Where(x => x.IsChecked).Select(x => new G2NDiscountCollision() { DiscountItemIdDead = x.VictimDiscountItemId, DiscountItemIdLive = x.SourceDiscountItemId }).ToList();
            }
            else
            {
                // Needs dto.Items to be non-null; the ids of all the discount's items are passed,
                // so stored records for any of them are returned.
                logcollisions = G2NDiscountCollisionDao.ListForItems(dto.Items.Select(x => x.Id).ToList()).ToList();
            }
            // Victim item ids are grouped by victim discount id, so each victim discount is loaded
            // and changed once. Collisions (D1,i1), (D1,i2), (D2,i3) give {D1: [i1, i2], D2:
            // [i3]}.
            Dictionary<Guid,List<Guid>> intersections = new Dictionary<Guid, List<Guid>>();
            foreach (var collision in collisions)
            {
                // An empty stored log lets every collision through. Otherwise only collisions
                // whose victim item is listed as dead (or checked by the user) are processed.
                if ((logcollisions.Any() || (dto.Collisions != null && dto.Collisions.Any())) && !logcollisions.Any(x => x.DiscountItemIdDead == collision.VictimDiscountItemId))
                {
                    continue;
                }
                if (!intersections.ContainsKey(collision.VictimDiscountId))
                {
                    intersections.Add(collision.VictimDiscountId, new List<Guid>());
                }
                intersections[collision.VictimDiscountId].Add(collision.VictimDiscountItemId);
            }
            foreach (var discount in intersections)
            {
                Log.Information("Intersection found: " + discount.Key);
                // Loads a fresh detail of the victim discount; the same flags are passed at every
                // reload in this method.
                var collision = G2NService.GetDetail(discount.Key, true, true, true);
                // First case: every distributor institution of the victim has a DTO counterpart
                // with the same code, DistributorId, DynFieldValue and Institution id, and an
                // intersecting validity period. Null and empty strings count as equal, and a
                // missing row date falls back to its discount's header date.
                if(collision.DistributorInstitutions.All(x => dto.DistributorInstitutions.Any(col => (string.IsNullOrEmpty(col.DistributorInstitutionCode) && string.IsNullOrEmpty(x.DistributorInstitutionCode) || col.DistributorInstitutionCode == x.DistributorInstitutionCode)
                && (col.DistributorId == null && x.DistributorId == null || col.DistributorId == x.DistributorId)
                && (string.IsNullOrEmpty(col.DynFieldValue) && string.IsNullOrEmpty(x.DynFieldValue) || col.DynFieldValue == x.DynFieldValue)
                && (col.Institution == null && x.Institution == null || col.Institution?.Id == x.Institution?.Id)
                && (x.ValidFrom ?? collision.ValidFrom).AreDateRangesIntersecting(x.ValidTo ?? collision.ValidTo, col.ValidFrom ?? dto.ValidFrom, col.ValidTo ?? dto.ValidTo))))
                {
                    Log.Information("Intersection processing: Same DistribInst set, ending products");
                    // Only the collided item ids are ended, on the day before the new discount
                    // starts: a start on the 10th ends them on the 9th. dto.ValidFrom must have a
                    // value here.
                    G2NService.DeactivateG2NItems(discount.Value, dto.ValidFrom.Value.AddDays(-1));
                    // Reloaded so the checks below see the new item end dates.
                    collision = G2NService.GetDetail(discount.Key, true, true, true);
                    // The header is shortened only when no item is open-ended, and then it takes
                    // the latest item end date. If the header ValidTo is null, the comparison is
                    // false and nothing is saved.
                    if(collision.Items.All(x=> x.ValidTo != null))
                    {
                        if(collision.ValidTo > collision.Items.Max(x => x.ValidTo))
                        {
                            Log.Information("Intersection processing: All items has ValidTo set and the G2N Discount has a bigger ValidTo - setting G2N.ValidTo = {0} on G2N.Id = {1}", collision.ValidTo, collision.Id);
                            collision.ValidTo = collision.Items.Max(x => x.ValidTo);
                            await saveact.ExecuteAsync(new G2NProcess() { G2NDiscount = collision }, null, ct).ConfigureAwait(false);
                        }
                    }                  
                    // Runs after any header save, so the emails reflect the shortened discount.
                    await ExecuteEmailActions(dto, collision, discount, saveact, emailact, emailToDistributorEndingAct, ct).ConfigureAwait(false);
                }
                else if (collision.Items.All(x => dto.Items.Any(col => col.Product.Id == x.Product.Id
                   && (x.ValidFrom ?? collision.ValidFrom).AreDateRangesIntersecting(x.ValidTo ?? collision.ValidTo, col.ValidFrom ?? dto.ValidFrom, col.ValidTo ?? dto.ValidTo))))
                {
                    Log.Information("Intersection processing: Same Product set, ending distInst");
                    // Applies the first case's matching rule, here to pick only the overlapping
                    // distributor institutions for deactivation.
                    var distInst = collision.DistributorInstitutions.Where(x => dto.DistributorInstitutions.Any(col => (string.IsNullOrEmpty(col.DistributorInstitutionCode) && string.IsNullOrEmpty(x.DistributorInstitutionCode) || col.DistributorInstitutionCode == x.DistributorInstitutionCode)
                   && (col.DistributorId == null && x.DistributorId == null || col.DistributorId == x.DistributorId)
                   && (string.IsNullOrEmpty(col.DynFieldValue) && string.IsNullOrEmpty(x.DynFieldValue) || col.DynFieldValue == x.DynFieldValue)
                   && (col.Institution == null && x.Institution == null || col.Institution?.Id == x.Institution?.Id)
                   && (x.ValidFrom ?? collision.ValidFrom).AreDateRangesIntersecting(x.ValidTo ?? collision.ValidTo, col.ValidFrom ?? dto.ValidFrom, col.ValidTo ?? dto.ValidTo)));
                    G2NService.DeactivateDistributorInstitutions(distInst.Select(x => x.Id).ToList(), dto.ValidFrom.Value.AddDays(-1));
                    collision = G2NService.GetDetail(discount.Key, true, true, true);
                    // Follows the same shortening rule as for items: every institution must have
                    // an end date, and the header takes the latest one.
                    if (collision.DistributorInstitutions.All(x => x.ValidTo != null))
                    {
                        if (collision.ValidTo > collision.DistributorInstitutions.Max(x => x.ValidTo))
                        {
                            Log.Information("Intersection processing: All distribInst has ValidTo set and the G2N Discount has a bigger ValidTo - setting G2N.ValidTo = {0} on G2N.Id = {1}", collision.ValidTo, collision.Id);
                            collision.ValidTo = collision.DistributorInstitutions.Max(x => x.ValidTo);
                            await saveact.ExecuteAsync(new G2NProcess() { G2NDiscount = collision }, null, ct).ConfigureAwait(false);
                        }
                    }
                    await ExecuteEmailActions(dto, collision, discount, saveact, emailact, emailToDistributorEndingAct, ct).ConfigureAwait(false);
                }
                else
                {
                    //rozdelene distInst                      
                    Log.Information("Intersection processing: Different DistribInst set");
                    // Third case: neither set fully matches, so the victim is split. The clone
                    // takes the overlapping distributor institutions and ends the overlapping
                    // products, and the original keeps the rest.
                    var collisionClone = collision.Clone();
                    collisionClone.DistributorInstitutions = collision.DistributorInstitutions.Where(x => dto.DistributorInstitutions.Any(col => (string.IsNullOrEmpty(col.DistributorInstitutionCode) && string.IsNullOrEmpty(x.DistributorInstitutionCode) || col.DistributorInstitutionCode == x.DistributorInstitutionCode)
                    && (col.DistributorId == null && x.DistributorId == null || col.DistributorId == x.DistributorId)
                    && (string.IsNullOrEmpty(col.DynFieldValue) && string.IsNullOrEmpty(x.DynFieldValue) || col.DynFieldValue == x.DynFieldValue)
                    && (col.Institution == null && x.Institution == null || col.Institution?.Id == x.Institution?.Id)
                    && (x.ValidFrom ?? collision.ValidFrom).AreDateRangesIntersecting(x.ValidTo ?? collision.ValidTo, col.ValidFrom ?? dto.ValidFrom, col.ValidTo ?? dto.ValidTo))).ToList();
                    // Ids are cleared so the clone's rows no longer carry the original's
                    // identifiers when saved.
                    foreach(var distrInst in collisionClone.DistributorInstitutions)
                    {
                        distrInst.Id = Guid.Empty;
                    }
                    // The clone keeps items whose product is absent from the DTO, plus items whose
                    // product is present and that are among this victim's collided item ids.
                    collisionClone.Items = collisionClone.Items.Where(x => dto.Items.All(i => x.Product.Id != i.Product.Id)
                    || (dto.Items.Any(i => x.Product.Id == i.Product.Id) && discount.Value.Contains(x.Id))).ToList();
                    foreach (var prod in collisionClone.Items)
                    {
                        prod.Id = Guid.Empty;
                        // Finds the DTO item with the same product whose validity intersects this
                        // clone item, with missing dates taken from the respective headers.
                        var intersectionProd = dto.Items.FirstOrDefault(x => x.Product.Id == prod.Product.Id
                        && (prod.ValidFrom ?? collisionClone.ValidFrom).AreDateRangesIntersecting(prod.ValidTo ?? collisionClone.ValidTo, x.ValidFrom ?? dto.ValidFrom, x.ValidTo ?? dto.ValidTo));
                        if (intersectionProd != null)
                        {
                            // The clone item ends the day before the later of the DTO item's start
                            // and the DTO header's start. A header starting on the 1st and a DTO
                            // item starting on the 15th give the 14th. A null or earlier DTO item
                            // start gives the day before the header start.
                            prod.ValidTo = (intersectionProd.ValidFrom != null && (intersectionProd.ValidFrom > dto.ValidFrom)) ? intersectionProd.ValidFrom.Value.AddDays(-1) : dto.ValidFrom.Value.AddDays(-1);
                        }
                    }
                    collisionClone.Id = Guid.Empty;
                    collisionClone.Name += " (Clone)";
                    // The original keeps only distributor institutions with no DTO entry of equal
                    // code, DistributorId and DynFieldValue; this test uses plain equality and
                    // ignores Institution and dates.
                    collision.DistributorInstitutions = collision.DistributorInstitutions.Where(x => !dto.DistributorInstitutions.Any(col => col.DistributorInstitutionCode == x.DistributorInstitutionCode && col.DistributorId == x.DistributorId && col.DynFieldValue == x.DynFieldValue)).ToList();
                    collisionClone.Note += Environment.NewLine + "Ukončeno podmínkou:" + dto.Name;
                    // Uses the same type pair as ExecuteEmailActions: the clone gets the state
                    // from the static field and, after saving, a distributor ending email as well.
                    if (collision.Type.Key=="B_SNIZ_CENA" && dto.Type.Key == "D_FIN_BONUS")
                    {
                        collisionClone.State = new DramerexTypeDto() { Id = StavPoUkonceni_DNS_pomoci_FB };
                        await saveact.ExecuteAsync(new G2NProcess() { G2NDiscount = collisionClone }, null, ct).ConfigureAwait(false);
                        Log.Information("Intersection processing: Different DistribInst set - Clone with substracted DistribInst saved");
                        await emailact.ExecuteAsync(new G2NProcess() { G2NDiscount = collisionClone }, null,ct).ConfigureAwait(false);
                        // The items are narrowed after the save, so the stored clone keeps all its
                        // items while the distributor email lists only the items that have an end
                        // date.
                        collisionClone.Items = collisionClone.Items.Where(x=>x.ValidTo != null).ToList();
                        await emailToDistributorEndingAct.ExecuteAsync(new G2NProcess() { G2NDiscount = collisionClone }, null, ct).ConfigureAwait(false);
                    }
                    else
                    {
                        // Other type combinations give the clone the same fixed state id that the
                        // original receives below.
                        collisionClone.State = new DramerexTypeDto() { Id = new Guid("c159c6e9-75c6-4b7c-8921-62c032d49634") };
                        await saveact.ExecuteAsync(new G2NProcess() { G2NDiscount = collisionClone }, null,ct).ConfigureAwait(false);
                        Log.Information("Intersection processing: Different DistribInst set - Clone with substracted DistribInst saved");
                        await emailact.ExecuteAsync(new G2NProcess() { G2NDiscount = collisionClone }, null, ct).ConfigureAwait(false);
                    }
                    collision.State = new DramerexTypeDto() { Id = new Guid("c159c6e9-75c6-4b7c-8921-62c032d49634") };
                    // Items whose Id is Guid.Empty are dropped from the original before it is
                    // saved.
                    collision.Items = collision.Items.Where(x => x.Id != Guid.Empty).ToList();
                    collision.Note += Environment.NewLine + "Rozděleno kvůli podmínce:" + dto.Name;
                    // Saved after the clone, with its reduced distributor institution list,
                    // appended note and new state.
                    await saveact.ExecuteAsync(new G2NProcess() { G2NDiscount = collision }, null,ct).ConfigureAwait(false);
                    Log.Information("Intersection processing: Different DistribInst set - DistInst substracted from original");
                    await emailact.ExecuteAsync(new G2NProcess() { G2NDiscount = collision }, null, ct).ConfigureAwait(false);
                }
            }
           
            // Returns the processed DTO itself; every change went to the victim discounts through
            // the service and the save action.
            return Done(dto);

        }
        /// <summary>
        /// Shared tail of the first two cases. For a D_FIN_BONUS DTO ending a B_SNIZ_CENA victim,
        /// it appends a note, applies the state from the static field and saves, then narrows the
        /// items to the collided ones before the distributor ending email. The internal email is
        /// sent in every case, after that narrowing when it happened.
        /// </summary>
        private async Task ExecuteEmailActions(G2NDiscountDto dto, G2NDiscountDto collision, KeyValuePair<Guid, List<Guid>> discount, IAction saveact, SendEmailInternalAction emailact, SendEmailToDistributorsEndingAction emailToDistributorEndingAct, CancellationToken ct)
        {
            if(dto.Type.Key == "D_FIN_BONUS" && collision.Type.Key=="B_SNIZ_CENA")
            {
                Log.Information("Intersection processing: LoweredPrice modified by FinBonus -> Changing state of LoweredPrice");
                collision.Note += Environment.NewLine + "Ukončeno podmínkou:" + dto.Name;
                collision.State = new DramerexTypeDto() { Id = StavPoUkonceni_DNS_pomoci_FB };
                await saveact.ExecuteAsync(new G2NProcess() { G2NDiscount = collision }, null, ct).ConfigureAwait(false);
                collision.Items = collision.Items.Where(x => discount.Value.Contains(x.Id)).ToList();
                await emailToDistributorEndingAct.ExecuteAsync(new G2NProcess() { G2NDiscount = collision }, null, ct).ConfigureAwait(false);
            }
            await emailact.ExecuteAsync(new G2NProcess() { G2NDiscount = collision }, null, ct).ConfigureAwait(false);
        }
    }
}
