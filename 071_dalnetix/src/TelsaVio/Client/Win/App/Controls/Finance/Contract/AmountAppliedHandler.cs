/*
 * Declares a callback type that takes one CoEntryVO value and returns nothing.
 */
using TelsaVio.Core.Values.Finance.Contract;

namespace TelsaVio.Client.Win.App.Controls.Finance.Contract;

public delegate void AmountAppliedHandler(CoEntryVO _coEntry);
