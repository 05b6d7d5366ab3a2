/*
 * Flag set of relation kinds; each member is a power of two, so several can be combined, for
 * example Recommendation | Visited gives 33.
 */
using System;

namespace welvolor.dalnetix.Core.Values.RelationMap
{
    [Flags]
    public enum RelationType
    {
        None = 0,
        Recommendation = 1,
        Employee = 2,
        Cooperative = 4,
        Catchment = 8,
        TargetGroup = 16,
        Visited = 32,
        Distributors = 64,
        Chain = 128,
        /// <summary>
        /// All is 255, the union of the eight flags from 1 to 128 only; Workplace and every later
        /// flag lie outside it.
        /// </summary>
        All = 255,
        // Relation kinds read by name from the relation map queries of persons and institutions.
        Workplace = 256,
        HasFinancialAccess = 512,
        Address = 1024,
        Part = 2048,
        UserReplacement = 4096,
        UserReplacementHasFinancialAccess = 8192,
        ContactPerson = 16384,
        LoyaltyCardHolder = 32768,
        ContactPersonFor = 65536,
        Pharmacy = 131072,
        OutOfTargetedGroup = 262144
    }
}
