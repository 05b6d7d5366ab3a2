using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao;

namespace Dalnetix.Common.Dao.Contract
{
    /// <summary>
    /// Files kept on the server.
    /// </summary>
    public interface IServerFileDao : IDao<ServerFile>
    {
    }
}
