/*
 * Contract for recording column-level changes by table number and record id, listing them back,
 * and reading change-log entries for persons, users and addresses.
 */
namespace Dalnetix.Common.Service.Contract
{
    using System;
    using System.Collections.Generic;
    using Dalnetix.Common.Service.Contract.Dto;

    public interface IChangeLogService
    {
        void LogChanges(object neew);

        void LogChange(int tableId, Guid recordId, string columnName, string oldValue, string newValue);

        void LogChanges(int tableId, Guid recordId, List<ChangeLogColumnDto> changes);

        List<ChangeLogDto> ListChanges(int tableId, Guid recordId);

        /// <summary>
        /// Each entry is a tuple of a string, an object and an optional DateTime.
        /// </summary>
        List<Tuple<string, object, DateTime?>> GetPersonChangeLogElements(Guid id);

        List<Tuple<string, object, DateTime?>> GetUserChangeLogElements(Guid id);

        List<Tuple<string, object, DateTime?>> GetAddressChangeLogElements(Guid id);
    }
}
