/*
 * Builds two lookups from manager–rep relation records, keeping only relations where both people
 * are among the active users: a manager-to-direct-subordinates list and a rep-to-direct-manager
 * map. Both are filled in the constructor only. The query methods then walk them: GetSubOrdinates
 * expands the subordinate lists recursively, depth-first, and GetManagers follows the manager map
 * upward until the chain ends or repeats.
 */
using Welvolor.Dalnetix.AdminTool.VO.UsrManager;
using System;
using System.Collections.Generic;
using System.Linq;


namespace Welvolor.Dalnetix.AdminTool.BLL
{
    public class RepManagerRelationDictionary
    {
        /// <summary>
        /// Subordinates are kept in relation order, and a relation that appears twice adds the rep
        /// twice.
        /// </summary>
        private Dictionary<Guid, List<Guid>> subordinatesDirectory = new Dictionary<Guid, List<Guid>>();
        /// <summary>
        /// Holds one manager per rep; if a rep appears under several managers, the last such
        /// relation read wins.
        /// </summary>
        private Dictionary<Guid, Guid> directManagersDictionary = new Dictionary<Guid, Guid>();

        public RepManagerRelationDictionary(List<BERelationREPMANAGERVO> relations,List<User2VO> activeUsers)
        {
            if (relations == null)
            {
                throw new ArgumentException();
            }
            // ToDictionary throws if two active users share a PersonId.
            var activeUsersDictionary = activeUsers.ToDictionary(u => u.PersonId.Value);
            foreach (BERelationREPMANAGERVO rel in relations)
            {
                Guid managerId = rel.ManagerId;
                Guid subordinateRepId = rel.RepId;
                // A relation is dropped entirely if either side is not an active user.
                if (activeUsersDictionary.ContainsKey(managerId) && activeUsersDictionary.ContainsKey(subordinateRepId))
                {
                    if (!subordinatesDirectory.ContainsKey(managerId))
                    {
                        subordinatesDirectory.Add(managerId, new List<Guid>());
                    }
                    subordinatesDirectory[managerId].Add(subordinateRepId);
                    //add to the dict finaly to override the existing
                    directManagersDictionary[subordinateRepId] = managerId;
                }
            }
        }
        public List<Guid> GetDirectSubOrdinates(Guid PersonId)
        {
            // Guid.Empty or a person with no subordinates yields a new empty list.
            if (PersonId == Guid.Empty || !subordinatesDirectory.ContainsKey(PersonId))
            {
                return new List<Guid>();
            }
            return subordinatesDirectory[PersonId];
        }

        /// <summary>
        /// Depth-first: each direct subordinate is followed by all of its own subordinates. A cycle
        /// in the relations is not followed back into a person already on the current path.
        /// </summary>
        public List<Guid> GetSubOrdinates(Guid PersonId) {
            return GetSubOrdinates(PersonId, new HashSet<Guid>());
        }

        /// <summary>
        /// The path set holds only the people on the current recursion chain. For A→B and B→A,
        /// GetSubOrdinates(A) gives [B], because A is already on the path when B is expanded.
        /// </summary>
        private List<Guid> GetSubOrdinates(Guid PersonId, HashSet<Guid> path) {
            List<Guid> result = new List<Guid>();
            path.Add(PersonId);

            foreach (Guid directSubordinate in GetDirectSubOrdinates(PersonId)) {
                if (path.Contains(directSubordinate)) {
                    continue;
                }
                result.Add(directSubordinate);
                List<Guid> indirectReps = GetSubOrdinates(directSubordinate, path);
                if (indirectReps.Count > 0) {
                    result.AddRange(indirectReps);
                }
            }
            // Removing the person on return means someone reachable through two branches is listed
            // once per branch: with A→B, A→C, B→D and C→D the result is [B, D, C, D].
            path.Remove(PersonId);
            return result;
        }




        public Guid GetManager(Guid personId)
        {
            // Returns Guid.Empty for an empty id or for a person with no recorded manager, and
            // GetManagers uses that value as its stop signal.
            if (personId == Guid.Empty || !directManagersDictionary.ContainsKey(personId))
            {
                return Guid.Empty;
            }
            return directManagersDictionary[personId];
        }

        public List<Guid> GetManagers(Guid personId)
        {
            List<Guid> result = new List<Guid>();

            Guid manager = GetManager(personId);
            // Stops when the manager chain loops back on itself, e.g. A reports to B and B
            // reports to A.
            HashSet<Guid> seen = new HashSet<Guid> { personId };
            // The loop ends on Guid.Empty or when HashSet.Add returns false for a manager already
            // collected, or for the starting person.
            while (manager != Guid.Empty && seen.Add(manager))
            {
                result.Add(manager);
                manager = GetManager(manager);
            }

            return result;
        }
    }
}
