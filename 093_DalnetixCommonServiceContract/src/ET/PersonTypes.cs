/*
 * Person type table with cached shortcuts for two entries, one of which never returns null.
 */
using System;
using Dalnetix.Common.Service.Contract.Dto;

namespace Dalnetix.Common.Service.Contract.ET
{
    public class PersonTypes : DramerexTypeEnumerationTable<PersonTypes>
    {
        private static DramerexTypeDto _rep;
        private static DramerexTypeDto _pharmacist;
        public static DramerexTypeDto Rep
        { 
            get 
            { 
                // The field is set only after a non-null lookup, so a null result is retried on
                // the next read.
                if(_rep == null) 
                    _rep = ET["REPRESENTATIVE"]; 
                return _rep;
            }
        }
        public static DramerexTypeDto Pharmacist
        {
            get
            {
                if (_pharmacist == null)
                    _pharmacist = ET["PHARMACIST"];
                // When the table lacks the code, a placeholder with a new random Guid is stored,
                // and later reads reuse that same object.
                if (_pharmacist == null)
                    _pharmacist = new DramerexTypeDto(Guid.NewGuid());
                return _pharmacist;
            }
        }
    }
}
