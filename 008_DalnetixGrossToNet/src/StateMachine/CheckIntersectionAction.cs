/*
 * Checks a discount for collisions with other discounts of the same type and turns the result into
 * a two-round exchange with the user. In the first round the process has no confirmation key, so
 * collisions are fetched from G2NService. The action then either fails, completes, or returns a
 * confirmation request whose first message names a confirmation key. In the second round the key
 * sent back picks the outcome: deactivating the colliding items and proceeding, or stripping
 * colliding products or distributor institutions from the discount and repopulating it. Module
 * settings switch several of these steps on or off.
 */
using System;
using Welvolor.StateMachine;
using Dalnetix.StateMachine;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Welvolor.Notification;
using Dalnetix.OrgStructure.Service.Contract;
using Dalnetix.OrgStructure.Service.Contract.Dto;
using Dalnetix.Security.Service.Contract;
using Serilog;
using Dalnetix.GrossToNet.Contract;
using Dalnetix.GrossToNet.Contract.Dto;
using EmployeeDto = Dalnetix.OrgStructure.Service.Contract.Dto.EmployeeDto;

namespace Dalnetix.GrossToNet.StateMachine
{
    public class CheckIntersectionAction : DalnetixAction<G2NProcess>
    {
        /// <summary>
        /// Answers are matched against these exact strings. ConfirmKey proceeds despite the
        /// collisions. The two removal keys edit the new discount instead of saving it.
        /// </summary>
        private string ConfirmKey = "INTERSECTION_APPROVED";

        private string ConfirmKeyRemoveProducts = "INTERSECTION_REMOVE_PRODUCTS";
        private string ConfirmKeyRemoveZC = "INTERSECTION_REMOVE_ZC";

        public IG2NService G2NService { get; set; }
        public ISecurityService SecurityService { get; set; }
        public IManageOrgStructureService ManageOrgStructureService { get; set; }
        public INotification Notification { get; set; }

        protected override Task<IActionResult> InnerExecuteAsync(G2NProcess context, CancellationToken ct = default)
        {
           G2NDiscountDto dto = context.G2NDiscount;
            // Unless the action parameter is exactly "FORCE", a discount whose CheckCollision flag
            // is off skips the whole check and completes at once. With FORCE the check runs
            // whatever the flag says.
            if(m_params==null||m_params!="FORCE")
                if (!dto.CheckCollision)
                    return Task.FromResult<IActionResult>(Done(dto));

            // An empty key means the user has not answered yet, so collisions are computed now.
            if (string.IsNullOrEmpty(context.UserConfirmationKey))
            {
                var collisions = G2NService.CheckCollisions(dto);
                //kolizní produkty
                if (collisions?.Count > 0)
                {
                    // The count covers every colliding entry, while names are listed once each.
                    // For example, three collisions from two discounts report 3 and list two
                    // names.
                    string message = "Aktuálně ukládaná podmínka má kolizi s jinou podmínkou stejného typu:"
                        + Environment.NewLine + "( Celkem " + collisions.Count.ToString() + " kolizních produktů )"
                        + Environment.NewLine + String.Join(", ", collisions.Select(x => x.DiscountName).Distinct())
                        + Environment.NewLine;

                    // When the type forbids collisions, only removing the colliding products is
                    // offered. Collisions are stored on the DTO so the second round knows which
                    // items to remove.
                    if (!dto.CanCreateCollision)
                    {
                        message += "A tento typ neumožňuje ukládat kolize ani ukončovat kolizní podmínky.";
                        //zajistíme, aby se nezmizely kolize
                        dto.Collisions = collisions;
                        return Task.FromResult<IActionResult>(new UserConfirmRequiredActionResult(ConfirmKey)
                        {
                            Messages = new List<string> { ConfirmKeyRemoveProducts, message },
                            ResultObject = dto
                        });
                    }
                    else
                    {
                       // This check is reached only when the type allows collisions. With the
                       // setting on, a D_FIN_BONUS discount colliding with a B_SNIZ_CENA discount
                       // fails if the day part of its Date is before today.
                       if(G2NService.GetG2NModuleSettings().CheckCollision_DisableOldFB_Edinding_DNS)
                            if (dto.Type.Key == "D_FIN_BONUS")
                            {
                                if (collisions.Any(x => x.DiscountTypeKey == "B_SNIZ_CENA"))//kolize s DNS
                                {
                                    if (dto.Date.Date < DateTime.Today)
                                    {
                                        message += "Tento Finanční bonus by ukončoval DNS, proto nesmí být jeho platnost v minulosti. Prosím změňte Datum OD.";

                                        return Task.FromResult<IActionResult>(Fail(message));
                                    }
                                }
                            }
                    }

                    // For D_FIN_BONUS or B_SNIZ_CENA discounts colliding with an ACCD_TENDER or
                    // ACCB_TENDER discount, holders of the IntersectionAdmin role get a ConfirmKey
                    // question. Anyone else gets Fail with the message.
                    if (G2NService.GetG2NModuleSettings().CheckCollision_DisableFB_DNS_Ending_Tender)
                    {
                        if (dto.Type.Key == "D_FIN_BONUS" || dto.Type.Key == "B_SNIZ_CENA")
                        {
                            if (collisions.Any(x => x.DiscountTypeKey == "ACCD_TENDER" || x.DiscountTypeKey == "ACCB_TENDER"))//kolize s TENDR DNS nebo TENDR FB
                            {
                                if (
                                    SecurityService
                                    .IsUserInRole("MobileWeb.GrossToNet.IntersectionAdmin"))
                                {
                                    return Task.FromResult<IActionResult>(new UserConfirmRequiredActionResult(ConfirmKey)
                                    {
                                        Messages = new List<string> {
                                            ConfirmKey,
                                            message + Environment.NewLine+"Tato podmínka má kolizi s nadřazenou podmínkou TENDR FB nebo TENDR DNS, ale jako administrátor můžete vytvořit paralelní podmínky stisknutím Ano."

                                        },
                                        ResultObject = dto
                                    });
                                }
                                else
                                {
                                    return Task.FromResult<IActionResult>(Fail(message+"Tato podmínka má kolizi s nadřazenou podmínkou TENDR FB nebo TENDR DNS, podmínku nelze vytvořit, prosím kontaktujte BU Commercial."));
                                }
                            }
                        }
                    } 

                    // This is the default question: whether to end the colliding discounts as of
                    // the new one. Collisions stay on the DTO because the second round's chain
                    // check reads them.
                    message += "Přejete si pro tyto nastavené podmínky ukončit platnost k datu vytvoření nové podmínky?";

                    //zajistíme, aby se nezmizely kolize
                    dto.Collisions = collisions;
                    return Task.FromResult<IActionResult>(new UserConfirmRequiredActionResult(ConfirmKey)
                    {
                        Messages = new List<string> { ConfirmKey, message },
                        ResultObject = dto
                    });
                }
            }
            else
            {
                // A ConfirmKey answer recomputes the collisions from the current discount unless
                // the setting skips it. The victims' items are then deactivated from the day
                // before the new discount's ValidFrom, so they end just as it starts.
                if (context.UserConfirmationKey == ConfirmKey)
                {
                    if (!G2NService.GetG2NModuleSettings().CheckCollision_SkipDeactivationOnViewModel)
                    {
                        var collisions = G2NService.CheckCollisions(dto);
                        //kolizní produkty
                        G2NService.DeactivateG2NItems(collisions.Select(x => x.VictimDiscountItemId).ToList(), dto.ValidFrom.Value.AddDays(-1));// platnost nové podmínky začíná ve standardní dny (S-S,S-DM), nově se u staré podmínky polovina dne neošacuje (odpoedne)

                        Log.Information($"Deactivated {collisions.Count} items due to collision with discount: {dto.Id}");
                    }

                    // When enabled, an email is sent only if some collision stored in the first
                    // round carries a chain, second chain or holding value.
                    if (G2NService.GetG2NModuleSettings().CheckCollision_InformAboutChains)
                    {
                        if (dto.Collisions != null)
                        {
                            if (dto.Collisions.Any(x => !string.IsNullOrEmpty(x.CollisionChain)|| !string.IsNullOrEmpty(x.CollisionChain2) || !string.IsNullOrEmpty(x.CollisionHolding)))
                            {
                                 SendEmail(dto);
                            }
                        }
                    }

                    //proceed save
                    return Task.FromResult<IActionResult>(Done(dto));
                }
                else  if (context.UserConfirmationKey == ConfirmKeyRemoveProducts)
                {
                    // Each item of the new discount whose Id equals a collision's
                    // SourceDiscountItemId is removed. Collisions with no matching item are
                    // ignored.
                    foreach (var col in dto.Collisions)
                    {
                        //jdeme mazat
                        var g2nItem=dto.Items.FirstOrDefault(x=>x.Id==col.SourceDiscountItemId);
                        if(g2nItem!=null)
                        {
                            dto.Items.Remove(g2nItem);
                        }
                    }

                    // After the collisions are cleared and the details repopulated, the discount
                    // is flagged ModifiedByPerformAction and returned through Fail. This answer
                    // therefore edits the discount without completing the step.
                    dto.Collisions.Clear();

                    G2NService.PopulateDetail(dto, true, true, true, ct);

                    dto.ModifiedByPerformAction = true;

                    return Task.FromResult<IActionResult>(Fail(dto));
                }
                else if (context.UserConfirmationKey == ConfirmKeyRemoveZC)
                {
                    // Only the first collision's DistributorInstitutionCollisions serve as
                    // filters.
                    var firstCollision = dto.Collisions.FirstOrDefault();
                    var distrChecks = firstCollision?.DistributorInstitutionCollisions;
                    var newDistributorInstitutions = new List<G2NDiscountDistribInstDto>();
                    if (distrChecks != null)
                    {
                        
                        foreach (G2NDiscountDistribInstDto distr in dto.DistributorInstitutions)
                        {
                            // An institution is kept unless some filter matches it. A null
                            // DistributorId, empty code or null InstitutionId in a filter matches
                            // anything, so a filter with only DistributorId set removes every row
                            // of that distributor.
                            if (!distrChecks.Any(col =>
                                    (col.DistributorId == null || col.DistributorId == distr.DistributorId) &&

                                    (string.IsNullOrEmpty(col.DistributorInstitutionCode) ||
                                     distr.DistributorInstitutionCode == col.DistributorInstitutionCode) &&
                                    (col.InstitutionId == null || distr.Institution?.Id == col.InstitutionId)

                                ))
                            {
                                newDistributorInstitutions.Add(distr);
                            }
                        }
                    }
                    
                    dto.Collisions.Clear();
                    // Without filters the list is left as it was, not replaced by the empty new
                    // list.
                    if (distrChecks != null)
                    {
                        dto.DistributorInstitutions = newDistributorInstitutions;
                    }

                    G2NService.PopulateDetail(dto, true, true, true, ct);

                    dto.ModifiedByPerformAction = true;

                    return Task.FromResult<IActionResult>(Fail(dto));
                }
                else
                {
                    // Any other answer fails with a fixed message that the discount was not saved
                    // because of collisions.
                    return Task.FromResult<IActionResult>(Fail("Podmínka nebyla uložena kvůli kolizím."));
                }
            }

            // Reached when the first round found no collisions.
            return Task.FromResult<IActionResult>(Done(dto));
        }


        private static readonly ILogger Log = Serilog.Log.ForContext<TorraNia_EndG2NDiscountInersectionsAction>();

        /// <summary>
        /// Emails the managers of the discount owner's person, looking each one up as an employee
        /// to get the address. With no owner or no managers it returns before sending. The cast
        /// requires the named event to be an EmailNotificationEvent, and a fixed monitoring address
        /// is added as Bcc.
        /// </summary>
        private void SendEmail(G2NDiscountDto dto)
        {
            EmailNotificationEvent evt = (EmailNotificationEvent)Notification.GetEvent("G2N_SendEmailCheckIntersectionAction");

            evt.To=new List<EmailAddress>();

            if (dto?.Owner != null)
            {
                var persons = ManageOrgStructureService.FindManagers(dto.Owner.PersonId);

                if (persons != null && persons.Any())
                {
                    foreach (var p in persons)
                    {
                        EmployeeDto e = ManageOrgStructureService.GetEmployee(null, personid: p);
                        evt.To.Add(e.Email.ToEmail());
                    }
                }
            }
            
            if(evt.To.Count==0)
                return;

            evt.Bcc = new List<EmailAddress> { "intersections.monitor@mail.example".ToEmail() };

            // Branch names are listed once each, comma-separated, together with the discount's
            // state, type, name and number. These values are passed with the event to Notify.
            var notificationParams = new
            {
                 Pobocky = dto!=null ? String.Join(", ",dto.DistributorInstitutions.Select(x => x.CodeDto?.Institution?.Name).Distinct().ToList()) :"",
                 Stav = dto?.State.Name,
                 Typ = dto?.Type.Name,
                 NazevPodminky = dto?.Name,
                 InterniOznaceni = dto?.Number
        };

            Log.Information("Sending notification To={To} Bcc={Bcc}", string.Join(";",evt.To), string.Join(";",evt.Bcc));

            Notification.Notify(evt, notificationParams);

       
        }

    }

}
