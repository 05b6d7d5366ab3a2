/*
 * Declares two callback signatures: one maps a context object to an email string, and one maps a
 * key and an optional owner id to a profile object.
 */
namespace Dalnetix.Contract
{
    public delegate string GetEmailDelegate(object ctx);

    public delegate object GetProfileDelegate(string key, System.Guid? ownerId);
}
