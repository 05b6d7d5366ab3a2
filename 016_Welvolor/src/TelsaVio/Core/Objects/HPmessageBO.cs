/*
 * Loads home page messages through HPmessageDO and, after each successful load, replaces each
 * message's Location with the HPMessageLocationSL entry of the same Id. find, FindForUserAsync and
 * listAll all apply that replacement. A flag set in the constructor, true by default, turns it off
 * for the instance. The two-argument find adds a direct detail load after find, with no second
 * replacement.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;
using TelsaVio.Data.Sql;
using welvolor.dalnetix.Core.Values;
using TelsaVio.Core.Values;
using TelsaVio.Core.Objects.StaticLists;

namespace TelsaVio.Core.Objects
{
    public class HPmessageBO : IBusinessObject
    {
        HPmessageVO _vo = new HPmessageVO();
        /// <summary>
        /// Defaults to true, so the parameterless constructor always resolves locations; only the
        /// two-argument constructor can turn it off.
        /// </summary>
        private bool _SetStaticLinkedObjects = true;
        #region "Public methods"

        public HPmessageBO() { }

        public HPmessageBO(HPmessageVO pVO, bool pSetLinkedStaticObjects)
        {
            _vo = pVO == null ? new HPmessageVO() : pVO;
            _SetStaticLinkedObjects = pSetLinkedStaticObjects;
        }

        private bool loadDetail(HPmessageVO pVO)
        {
            // Locations are resolved only when the data layer reports success; on failure the
            // value object is left as loaded and false is returned.
            if (HPmessageDO.Instance.loadDetail(pVO))
            {
                setLinkedStaticObjects(pVO);
                return true;
            }
            return false;
        }

        private void setLinkedStaticObjects(HPmessageVO vo)
        {
            // With the flag off, Location keeps whatever object the data layer put there.
            if (!_SetStaticLinkedObjects) return;
            
            // A null location stays null; otherwise it becomes the list entry whose Id matches.
            if (vo.Location != null)
                vo.Location = HPMessageLocationSL.Instance.getItemById(vo.Location.Id);
        }

        #endregion

        #region "Public properties"
        public HPmessageVO Values
        {
            get { return _vo; }
            set { _vo = value; }
        }

        public IValueObject ValuesVO
        {
            get { return _vo; }
        }
        #endregion

        #region "Public methods"
        public bool find(HPmessageVO pVO)
        {
            if (HPmessageDO.Instance.find(pVO))
            {
                setLinkedStaticObjects(pVO);
                return true;
            }

            return false;
        }

        public bool find(HPmessageVO pVO, bool populateLinkedObjects)
        {
            if (find(pVO))
            {

                if (populateLinkedObjects)
                    HPmessageDO.Instance.loadDetail(pVO);
                return true;
            }

            return false;
        }

        public async Task<List<HPmessageVO>> FindForUserAsync(UserVO pVO)
        {
            // Because of ConfigureAwait(false), the loop below may run on a thread-pool thread
            // rather than the caller's context; it touches only the returned objects and the
            // static list.
            var result = await HPmessageDO.Instance.FindForUserAsync(pVO).ConfigureAwait(false);

            // A null result from the data layer is passed on as null rather than as an empty list.
            if (result != null)
            {
                foreach (HPmessageVO vo in result)
                {
                    setLinkedStaticObjects(vo);
                }

                return result;
            }
            
            return null;
        }

        public ArrayList listAll()
        {
            ArrayList result = HPmessageDO.Instance.listAll();

            // listAll also returns null for a null data-layer result. The foreach casts every
            // ArrayList element to HPmessageVO, so an element of another type throws.
            if (result != null)
            {
                foreach (HPmessageVO vo in result)
                {
                    setLinkedStaticObjects(vo);
                }
                return result;
            }
            return null;
        }

        #endregion
    }
}
