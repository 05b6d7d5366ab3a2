/*
 * Records and reads field-level change history for persisted entities. LogChanges(object) compares
 * an incoming Person, User or Address with its stored copy and saves one ChangeLog header plus one
 * ChangeLogColumn per differing field. The other two write methods take the changes ready-made.
 * ListChanges turns stored headers and columns into DTOs, and GetChangeLogElements reduces these
 * to the latest change per mapped property. Every write saves the header first, then attaches the
 * saved header to each column before saving it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Dalnetix.Common.Dao.Contract;
using Spring.Transaction.Interceptor;
using Dalnetix.Common.Service.Contract;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao;
using Dalnetix.Core.Domain;
using Dalnetix.Core.Dto;

namespace Dalnetix.Common.Service
{
    public class ChangeLogService : IChangeLogService
    {
        public IChangeLogDao ChangeLogDao { get; set; }
        public IChangeLogColumnDao ChangeLogColumnDao { get; set; }

        public IPersonDao PersonDao { get; set; }
        public IUserDao UserDao { get; set; }
        public IDao<Address> AddressDao { get; set; }

        /// <summary>
        /// The stored copy is looked up by the new object's Id. When none exists, old values are
        /// recorded as "" and a field is logged only when its new value differs from null. For
        /// example, a Person whose FirstName went from "Ann" to "Anna", with the other fields
        /// unchanged, yields a single FNAME_0010 column with old "Ann" and new "Anna".
        /// </summary>
        [Transaction]
        public void LogChanges(object neew)
        {
            var entry = new ChangeLog();
            var changes = new List<ChangeLogColumn>();

            if(neew is Person)
            {
                var nPer = neew as Person;
                var oPer = PersonDao.Find(nPer.Id, false);
                
                if(oPer?.FirstName != nPer.FirstName)
                    changes.Add(new ChangeLogColumn() { ColumnName = "FNAME_0010", OldValue = oPer != null ? oPer.FirstName : "", NewValue = nPer.FirstName });
                
                if(oPer?.LastName != nPer.LastName)
                    changes.Add(new ChangeLogColumn() { ColumnName = "LNAME_0010", OldValue = oPer != null ? oPer.LastName : "", NewValue = nPer.LastName });

                // Dates are written with the invariant culture so the stored text does not depend
                // on server locale.
                if(oPer?.BirthDate != nPer.BirthDate)
                    changes.Add(new ChangeLogColumn() { ColumnName = "BIRTHDATE_0010", OldValue = oPer != null && oPer.BirthDate.HasValue ? oPer.BirthDate.Value.ToString(CultureInfo.InvariantCulture) : "", NewValue = nPer.BirthDate.HasValue ? nPer.BirthDate.Value.ToString(CultureInfo.InvariantCulture) : "" });

                entry.RecordId = nPer.Id;
                entry.TableId = 10;
            }
            else if(neew is User)
            {
                var nUser = neew as User;
                var oUser = UserDao.Find(nUser.Id, false);

                if(oUser?.Email != nUser.Email)
                    changes.Add(new ChangeLogColumn() { ColumnName = "EMAIL_0090", OldValue = oUser != null ? oUser.Email : "", NewValue = nUser.Email });

                if(oUser?.Phone != nUser.Phone)
                    changes.Add(new ChangeLogColumn() { ColumnName = "PHONE_0090", OldValue = oUser != null ? oUser.Phone : "", NewValue = nUser.Phone });

                if(oUser?.Name != nUser.Name)
                    changes.Add(new ChangeLogColumn() { ColumnName = "NAME_0090", OldValue = oUser != null ? oUser.Name : "", NewValue = nUser.Name });

                entry.RecordId = nUser.Id;
                entry.TableId = 90;
            }
            else if(neew is Address)
            {
                var nAdr = neew as Address;
                var oAdr = AddressDao.Find(nAdr.Id, false);
                
                if(oAdr?.Line1 != nAdr.Line1)
                    changes.Add(new ChangeLogColumn() { ColumnName = "ADDLINE1_0011", OldValue = oAdr != null ? oAdr.Line1 : "", NewValue = nAdr.Line1 });

                if(oAdr?.City != nAdr.City)
                    changes.Add(new ChangeLogColumn() { ColumnName = "CITY_0011", OldValue = oAdr != null ? oAdr.City : "", NewValue = nAdr.City });

                if(oAdr?.Zip != nAdr.Zip)
                    changes.Add(new ChangeLogColumn() { ColumnName = "ZIP_0011", OldValue = oAdr != null ? oAdr.Zip : "", NewValue = nAdr.Zip });

                if (oAdr?.Parish != nAdr.Parish)
                    changes.Add(new ChangeLogColumn() { ColumnName = "PARISH_0011", OldValue = oAdr != null ? oAdr.Parish : "", NewValue = nAdr.Parish });

                // With no stored address the null-propagated value is null, so IsActive is always
                // logged for a new address.
                if (oAdr?.IsActive != nAdr.IsActive)
                    changes.Add(new ChangeLogColumn() { ColumnName = "ISACTIVE_0011", OldValue = oAdr != null ? oAdr.IsActive.ToString() : "", NewValue = nAdr.IsActive.ToString() });

                entry.RecordId = nAdr.Id;
                entry.TableId = (int)BeTypes.Address;
            }
            
            // Covers both "nothing differed" and an object of any other type, so no empty header
            // is ever written by this overload.
            if(changes.Count == 0)
            {
                return;
            }

            // The header is replaced by the instance Save returns, and that instance is the one
            // the columns reference.
            entry = ChangeLogDao.Save(entry);
            foreach (var cl in changes)
            {
                cl.ChangeLog = entry;
                ChangeLogColumnDao.Save(cl);
            }
        }

        /// <summary>
        /// Writes a single-column change. The column is built inside the header's collection, but
        /// each one is still saved individually with its ChangeLog pointing at the saved header.
        /// </summary>
        [Transaction]
        public void LogChange(int tableId, Guid recordId, string columnName, string oldValue, string newValue)
        {
            var entry = new ChangeLog()
            {
                TableId   = tableId,
                RecordId  = recordId,
                ChangeLogColumns = new List<ChangeLogColumn>()
                {
                    new ChangeLogColumn() { ColumnName = columnName, NewValue = newValue, OldValue = oldValue }
                }
            };

            var chandLog = ChangeLogDao.Save(entry);
            foreach(var col in entry.ChangeLogColumns)
            {
                col.ChangeLog = chandLog;   
                ChangeLogColumnDao.Save(col);
            }
        }

        /// <summary>
        /// Values are stored via ToString(), and nulls stay null rather than becoming "". The
        /// header is saved even when the list is empty.
        /// </summary>
        [Transaction]
        public void LogChanges(int tableId, Guid recordId, List<ChangeLogColumnDto> changes)
        {
            var entry = new ChangeLog()
            {
                TableId   = tableId,
                RecordId  = recordId,
            };

            entry = ChangeLogDao.Save(entry);

            foreach (var c in changes)
            {
                var chC = new ChangeLogColumn()
                {
                    ChangeLog = entry,
                    ColumnName = c.ColumnName,
                    NewValue = c.NewValue == null ? null : c.NewValue.ToString(),
                    OldValue = c.OldValue == null ? null : c.OldValue.ToString()
                };

                ChangeLogColumnDao.Save(chC);
            }
        }

        /// <summary>
        /// Columns are fetched with a separate DAO call per header, using the header's Id.
        /// </summary>
        [Transaction]
        public List<ChangeLogDto> ListChanges(int tableId, Guid recordId)
        {
            return ChangeLogDao.ListChangesForObject(tableId, recordId).Select(x => new ChangeLogDto()
            {
                TableId    = x.TableId,
                ChangeType = x.ChangeType,
                RecordId   = x.RecordId,
                AddDate    = x.Adddate,
                ChangeLogColumns = ChangeLogColumnDao.List(x.Id).Select(col => new ChangeLogColumnDto()
                {
                    ColumnName = col.ColumnName,
                    NewValue = col.NewValue,
                    OldValue = col.OldValue,
                    AddDate  = col.Adddate

                }).ToList()
            }).ToList();
        }

        /// <summary>
        /// new T() is used only to read its BeTypeNumber and property-to-column mapping. Columns
        /// from all headers are grouped by name, and the newest by AddDate is kept. Each mapped
        /// property then yields its name, the OldValue of that newest change and its date, or nulls
        /// if never changed. For example, FNAME changes at 10:00 (old "A") and 11:00 (old "B") give
        /// "B" at 11:00.
        /// </summary>
        public List<Tuple<string, object, DateTime?>> GetChangeLogElements<T>(Guid id) 
            where T : Dalnetix.Core.Domain.BaseObject, IChangeLogObject, new()
        {
            T obj    = new T();
            var logs = ListChanges(obj.BeTypeNumber, id);
            // This is a deferred query, so the grouping is evaluated again on each FirstOrDefault
            // below.
            var data = logs.SelectMany(c => c.ChangeLogColumns).GroupBy(c => c.ColumnName).Select(x => x.OrderByDescending(y => y.AddDate).FirstOrDefault());

            return obj.GetChangeLogs().Select(x =>
            {
                return new Tuple<string, object, DateTime?>(
                    x.PropertyName, 
                    data.FirstOrDefault(y => y.ColumnName == x.ColumnName)?.OldValue,
                    data.FirstOrDefault(y => y.ColumnName == x.ColumnName)?.AddDate);
            }).ToList();
        }

        /// <summary>
        /// Each of these wrappers fixes the type parameter for callers that cannot supply it.
        /// </summary>
        public List<Tuple<string, object, DateTime?>> GetPersonChangeLogElements(Guid id)
        {
            return GetChangeLogElements<Person>(id);
        }

        public List<Tuple<string, object, DateTime?>> GetUserChangeLogElements(Guid id)
        {
            return GetChangeLogElements<User>(id);
        }
        public List<Tuple<string, object, DateTime?>> GetAddressChangeLogElements(Guid id)
        {
            return GetChangeLogElements<Address>(id);
        }
    }
}
