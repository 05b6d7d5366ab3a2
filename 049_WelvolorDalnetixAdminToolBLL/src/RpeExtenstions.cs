using Welvolor.Dalnetix.AdminTool.VO;
using Welvolor.Dalnetix.AdminTool.RPE;
using Welvolor.Dalnetix.AdminTool.RPE.Util;
using System;
using System.Linq;
using System.Collections.Generic;

namespace Welvolor.Dalnetix.AdminTool.BLL {
    /// <summary>Class of Linq extensions to support RPE Object Edit System</summary>
    public static class RpeExtenstions {
        /// <summary>Parses list of BEVO objects and applyes changes on the list for under Edit objects</summary>
        public static IEnumerable<T> ApplyChanges<T>(this IEnumerable<T> list, bool apply = true) where T: class {
            // Passing apply = false returns the input sequence untouched, so no change requests
            // are read.
            if (!apply) return list;
            // Evaluation is deferred, so the changes are applied when the result is enumerated,
            // not when this method is called.
            return list
                .ApplyChangesToList()
                .ApplyChangesFromRequestItems()
                .Select(obj => {
                    if (!(obj is BEVO)) return obj;
                    var objId = RpeUtil.GetObjectId(obj);
                    var changeInfo = RequestObjectContainer.GetObjectEditInfo(typeof(T), objId.Value);
                    // Marks an object as not existing only when it is managed in a request whose
                    // change type is Drop; every other BEVO is reset to existing.
                    if (changeInfo.ManagedInRequest && changeInfo.RequestItemType == RequestChangeType.Delete) {
                        (obj as BEVO).Exists = false;
                    }
                    else {
                        (obj as BEVO).Exists = true;
                    }
                    return obj;
                });
        }
    }
}
