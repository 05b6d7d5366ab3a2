/*
 * Bundles the discount and optional distributor institution pairs into one object, which
 * GrossToNetActionExecuter.Execute casts from its untyped argument.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using welvolor.dalnetix.Core.Objects.G2NDiscount;
using welvolor.dalnetix.Core.Objects.StateMachine;
using welvolor.dalnetix.Core.Objects.StaticLists;
using welvolor.dalnetix.Core.Values.G2NDiscount;
using welvolor.dalnetix.Core.Values.StateMachine;
using Dalnetix.Core.ServiceLocator;
using Dalnetix.GrossToNet.Contract;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Core.Values;
using Serilog;

namespace welvolor.dalnetix.Client.Win.Base.Services;

public class G2NExecuterParameter
{
    public G2NDiscountBO Discount { get; set; }
    /// <summary>
    /// Forwarded to CreateNewG2NDiscount and applied there only when the discount type is listed in
    /// the module settings.
    /// </summary>
    public List<Tuple<Guid, string>> DistributorInstitutionIds { get; set; }
}
