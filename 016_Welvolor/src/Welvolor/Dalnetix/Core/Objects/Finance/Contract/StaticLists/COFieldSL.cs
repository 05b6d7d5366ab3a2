/*
 * Process-wide cache of all contract fields, filled when Instance is first touched; Reload
 * replaces the whole list, and GetFieldById returns null for an unknown Id.
 */
using welvolor.dalnetix.Core.Values.Finance.Contract;
using System;
using System.Collections.Generic;

namespace welvolor.dalnetix.Core.Objects.Finance.Contract.StaticLists
{
    public class COFieldSL
    {
        public static readonly COFieldSL Instance = new COFieldSL();

        private COFieldSL()
        {
            Reload();
        }

        public void Reload()
        {
            List = CoFieldBO.GetAllFields();
        }

        public List<CoFieldVO> List { get; set; }


        public CoFieldVO GetFieldById(Guid CofieldId)
        {
            return List.Find(f => f.Id == CofieldId);
        }
    }
}
