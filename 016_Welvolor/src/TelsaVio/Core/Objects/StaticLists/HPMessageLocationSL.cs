/*
 * Caches message locations loaded by HPMessageLocationBO.getList in one instance and finds one by
 * Id. With DisableStaticLists set, each read builds a new BO and reloads.
 */
using System;
using System.Collections;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;
using TelsaVio.Core;

namespace TelsaVio.Core.Objects.StaticLists
{
    public class HPMessageLocationSL
    {
        public static readonly HPMessageLocationSL Instance = new HPMessageLocationSL();
        private System.Collections.ArrayList _typesList;
        private HPMessageLocationSL() { reload(); }

        public System.Collections.ArrayList List
        {
            get { return TelsaVio.Core.Values.BaseVO.DisableStaticLists ? new HPMessageLocationBO().getList() : _typesList; }
        }

        public HPMessageLocationVO getItemById(Guid pId)
        {
            // Items are read as TypeVO and only the matching one is cast, so that item must be an
            // HPMessageLocationVO. The method returns null when no Id matches.
            foreach (TypeVO item in List)
            {
                if (item.Id.Equals(pId)) return (HPMessageLocationVO)item;
            }
            return null;
        }

        public void reload()
        {
            HPMessageLocationBO agentBO = new HPMessageLocationBO();
            _typesList = agentBO.getList();
        }
    }
}
