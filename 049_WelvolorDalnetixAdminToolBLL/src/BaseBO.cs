/*
 * Base class for the admin-tool business objects. It merges pending request changes into lists or
 * single items and sets Exists on BEVO results: false when the request created the item, true
 * otherwise. It also builds a change user from the current modifier's login.
 */
using System;
using System.Collections.Generic;
using Welvolor.Dalnetix.AdminTool.RPE.Providers;
using Welvolor.Dalnetix.AdminTool.RPE;
using Welvolor.Dalnetix.AdminTool.VO;
using System.Data.Common;
using Welvolor.Dalnetix.AdminTool.RPE.Util;
using Dalnetix.Core.ServiceLocator;

namespace Welvolor.Dalnetix.AdminTool.BLL
{
    public abstract class BaseBO
    {
        public List<T> ApplyChangesToList<T>(List<T> list, Predicate<T> pFilter = null)
        {
            List<T> items = RequestObjectContainer.ApplyChangesToList<T>(list, pFilter);
            foreach (T item in items)
            {
                if (!(item is BEVO))
                    return items;

                Guid? id = RpeUtil.GetObjectId(item);

                // id.Value throws when the item yields no object id, so every BEVO passed in needs
                // one.
                RequestObjectEditInfo editInfo = RequestObjectContainer.GetObjectEditInfo(typeof(T), id.Value);
                // Only an item managed in the request as New counts as not existing; edited or
                // untracked items are marked as existing.
                if (editInfo.ManagedInRequest && editInfo.RequestItemType == RequestChangeType.New)
                    (item as BEVO).Exists = false;
                else
                    (item as BEVO).Exists = true;
            }

            return items;
        }

        /// <summary>
        /// Applies the same Exists marking as ApplyChangesToList, to a single item.
        /// </summary>
        public T ApplyChangesToItem<T>(T item) where T : class
        {
            T result = RequestObjectContainer.ApplyChangesToItem(item);

            if (!(result is BEVO))
                return result;

            Guid? id = RpeUtil.GetObjectId(result);
            
            RequestObjectEditInfo editInfo = RequestObjectContainer.GetObjectEditInfo(typeof(T), id.Value);
            if (editInfo.ManagedInRequest && editInfo.RequestItemType == RequestChangeType.New)
                (result as BEVO).Exists = false;
            else
                (result as BEVO).Exists = true;

            return result;
        }

        public static TelsaVio.Core.Values.UserVO CreateChangeUser()
        {
			// The user carries only a login name, taken from the current modified-user identity.
			return new TelsaVio.Core.Values.UserVO { LoginName = UserIdentity.GetModifiedUserName() };
        }
    }
}
