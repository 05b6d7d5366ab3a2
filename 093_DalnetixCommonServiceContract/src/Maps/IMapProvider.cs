using System.Threading.Tasks;
using Dalnetix.Common.Service.Contract.Dto;

namespace Dalnetix.Common.Service.Contract.Maps
{
    /// <summary>
    /// The map provider interface.
    /// </summary>
    public interface IMapProvider
    {
        /// <summary>
        /// The get url.
        /// </summary>
        /// <param name="name">
        /// The name.
        /// </param>
        /// <returns>
        /// The <see cref="Task"/>.
        /// </returns>
        Task<string> GetUrl(string name, AddressDto address);
    }
}
