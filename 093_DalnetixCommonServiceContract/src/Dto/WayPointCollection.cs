/*
 * Coordinates grouped into dated, named and keyed items inside one collection. Both constructors
 * create empty lists, so new items and collections can be added to at once.
 */
using System;
using System.Collections.Generic;

namespace Dalnetix.Common.Service.Contract.Dto
{
    public class WayPointDto
    {
        /// <summary>
        /// Nullable decimals, so a point may lack longitude, latitude or accuracy.
        /// </summary>
        public Nullable<decimal> Lng { get; set; }
        public Nullable<decimal> Lat { get; set; }
        public Nullable<decimal> Acc { get; set; }

        public string SubjectName { get; set; }
        public string SubjectAddress { get; set; }
    }

    public class WayPointCollectionItem
    {
        public WayPointCollectionItem()
        {
            WayPoints = new List<WayPointDto>();
        }

        public DateTime Date { get; set; }
        public string Name { get; set; }
        public string Key { get; set; }
        public IList<WayPointDto> WayPoints { get; set; }
    }

    public class WayPointCollection
    {
        public WayPointCollection()
        {
            Items = new List<WayPointCollectionItem>();
        }

        public IList<WayPointCollectionItem> Items { get; set; }
    }
}
