/*
 * Process-wide lookup tables of change types and batch statuses, loaded through RequestData the
 * first time Instance is read. The constructor builds dictionaries by id and by key for both
 * lists, and each getter returns null for a missing entry instead of throwing. The class also maps
 * a ConnectionType to a named connection string from AppConfiguration.
 */
using System.Collections.Generic;

using PRIVONOR.Configuration;

namespace Welvolor.Dalnetix.AdminTool.RPE.Data
{
    public sealed class StaticLists : CachedLists
    {
        static StaticLists instance;

        public static StaticLists Instance
        {
            get
            {
                // Concurrent first calls wait on this lock, so the lists are loaded only once.
                lock (typeof(StaticLists))
                {
                    if (instance == null)
                        instance = RequestData.StaticListsRetrieve();
                }
                return instance;
            }
        }

        public IEnumerable<ChangeTypeRow> ChangeTypes { get; }

        readonly Dictionary<int, ChangeTypeRow> _changeTypeByIdIndex = new Dictionary<int, ChangeTypeRow>();
        readonly Dictionary<string, ChangeTypeRow> _changeTypeByKeyIndex = new Dictionary<string, ChangeTypeRow>();
        readonly Dictionary<int, BatchStatusRow> _batchStatusByIdIndex = new Dictionary<int, BatchStatusRow>();
        readonly Dictionary<string, BatchStatusRow> batchStatusByKeyIndex = new Dictionary<string, BatchStatusRow>();

        public StaticLists(IEnumerable<ChangeTypeRow> changeTypes, IEnumerable<BatchStatusRow> batchStatuses)
        {
            // A null change-type list becomes empty, but batchStatuses gets no such fallback, so
            // passing null for it throws in the loop below.
            ChangeTypes = changeTypes ?? new List<ChangeTypeRow>();
            foreach (ChangeTypeRow ctr in ChangeTypes)
            {
                // Dictionary.Add throws on a repeated id or key, and on a null key. Both lists
                // must therefore have unique, non-null ids and keys.
                _changeTypeByIdIndex.Add(ctr.ChangeTypeId, ctr);
                _changeTypeByKeyIndex.Add(ctr.Key, ctr);
            }

            foreach (BatchStatusRow ctr in batchStatuses)
            {
                _batchStatusByIdIndex.Add(ctr.BatchStatusId, ctr);
                batchStatusByKeyIndex.Add(ctr.Key, ctr);
            }
        }

        public ChangeTypeRow GetChangeTypeById(int id)
        {
            if (!_changeTypeByIdIndex.ContainsKey(id))
                return null;

            return _changeTypeByIdIndex[id];
        }

        public ChangeTypeRow GetChangeTypeByKey(string key)
        {
            // A null key makes ContainsKey throw ArgumentNullException instead of returning null.
            if (!_changeTypeByKeyIndex.ContainsKey(key))
                return null;

            return _changeTypeByKeyIndex[key];
        }

        public BatchStatusRow GetBatchStatusById(int id)
        {
            if (!_batchStatusByIdIndex.ContainsKey(id))
                return null;

            return _batchStatusByIdIndex[id];
        }

        public BatchStatusRow GetBatchStatusByKey(string key)
        {
            if (!batchStatusByKeyIndex.ContainsKey(key))
                return null;

            return batchStatusByKeyIndex[key];
        }

        public string GetDbConnectionRowByType(ConnectionType connectionType)
        {
            // Only Live uses the "Default" connection string; Test and DataBase both get "Test".
            return connectionType == ConnectionType.Live ? AppConfiguration.GetConnectionString("Default") : AppConfiguration.GetConnectionString("Test");            
        }
    }
}
