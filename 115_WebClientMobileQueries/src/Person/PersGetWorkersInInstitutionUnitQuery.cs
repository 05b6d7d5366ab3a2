/*
 * Pairs an institution Guid with an institution unit Guid, both required.
 */
using System;

namespace WebClient.Mobile.Queries.Person
{
    public class PersGetWorkersInInstitutionUnitQuery
    {
        public Guid instId { get; set; }
        public Guid instUnitId { get; set; }
    }
}
