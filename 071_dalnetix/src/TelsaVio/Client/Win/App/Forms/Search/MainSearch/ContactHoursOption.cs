/*
 * Immutable pairing of a contact-hours choice with a name string, compared by value.
 */
namespace TelsaVio.Client.Win.App.Forms.Search.MainSearch;

public sealed record ContactHoursOption(ContactHoursChoice Choice, string Name);
