/*
 * Defines a class whose only member is an empty public parameterless constructor.
 */
namespace WebClient.Mobile.Models.Cache
{
    public class CacheModel
    {
        public CacheModel()
        {

        }
    }
}
