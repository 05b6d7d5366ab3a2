/*
 * Immutable record that pairs a DynFldItemVO value with a name string.
 */
using TelsaVio.Core.Values;

namespace TelsaVio.Client.Win.App.Forms.Search.MainSearch;

public sealed record TargetGroupOption(DynFldItemVO Value, string Name);
