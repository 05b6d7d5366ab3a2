/*
 * Business object for cities that adds two static lookups to the BaseBO operations. One lists the
 * cities of a geo unit by its id, and the other finds a single city by its IdNo value.
 */
using System;
using System.Collections.Generic;

using TelsaVio.Core.Values;
using TelsaVio.Core.Objects;

using welvolor.dalnetix.Data.Sql;
using welvolor.dalnetix.Core.Values;




namespace welvolor.dalnetix.Core.Objects
{
    public class CityBO : BaseBO<CityVO, CityDO>
    {
        public CityBO()
        {
        }

        public CityBO(CityVO pVO) : base(pVO)
        {
        }

        public static List<CityVO> ListForGeoUnit(Guid geoUnitId)
        { 
            return CityDO.Instance.ListForGeoUnit(geoUnitId);
        }

        public static CityVO FindByIdNo(string pIdNo1)
        { 
            return CityDO.Instance.FindByIdNo(pIdNo1);
        }
  }
}
