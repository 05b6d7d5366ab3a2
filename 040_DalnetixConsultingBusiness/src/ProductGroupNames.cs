/*
 * Holds product group names as compile-time string constants, so code that compares or looks up
 * groups uses one shared spelling instead of repeated literals.
 */
namespace Dalnetix.Consulting.Business;

public static class ProductGroupNames
{
    public const string Investment = "investice";
    public const string Insurance = "ostatní pojištění";
    public const string Pension = "penze";
    public const string Property = "pojištění majetku a odpovědnosti";
    public const string Vehicle = "pojištění vozidla";
    public const string Saving = "spoření";
    public const string Loan = "úvěr";
    public const string Life = "životní pojištění";
}
