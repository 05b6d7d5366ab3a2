/*
 * Immutable record holding a trial request's company, contact name, email and country.
 */
namespace PRIVONOR.Auth.Contracts.Registry;

public sealed record TrialRequest(
    string CompanyName,
    string Email,
    string FirstName,
    string LastName,
    string Country);
