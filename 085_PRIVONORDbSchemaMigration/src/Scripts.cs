/*
 * Holds the table of version scripts that drives SchemaUpdater and a table of extra data scripts
 * keyed by version and then by customer. Values are resource base names: version entries are found
 * in the Scripts folder and data script entries in the DataScripts folder of the embedded
 * resources. SchemaUpdater walks the VersionScripts keys in ascending order up to the largest.
 * After each committed version it asks GetDataScript for that version and the upper-cased
 * customer.
 */
using System.Collections.Generic;

namespace PRIVONOR.DbSchemaMigration
{
    internal class Scripts
    {
        /// <summary>
        /// Returns null when either the version or the customer has no entry; version 402, for
        /// example, has no inner table at all. Customer matching is case-sensitive.
        /// </summary>
        public string GetDataScript(int version, string customer)
        {
            if (_dataScripts.ContainsKey(version) && _dataScripts[version].ContainsKey(customer))
            {
                return _dataScripts[version][customer];
            }
            return null;
        }

        /// <summary>
        /// The largest key is the target version, and keys need not be contiguous; each value needs
        /// a matching embedded .sql resource, or that step fails.
        /// </summary>
        public readonly Dictionary<int, string> VersionScripts = new Dictionary<int, string>
        {
            { 398, "0398_2026.1.0" },
            { 399, "0399_2026.1.1" },
            { 400, "0400_2026.1.2" },
            { 401, "0401_2026.1.3" },
            { 402, "0402_2026.2.0" },
            { 403, "0403_2026.3.0" },
            { 404, "0404_2026.4.0" },
            { 405, "0405_2026.4.1" },
            { 406, "0406_2026.4.2" },
            { 407, "0407_2026.4.3" },
            { 408, "0408_2026.4.4" },
            { 409, "0409_2026.4.5" },
            { 410, "0410_2026.4.6" },
            { 411, "0411_2026.4.7" },
            { 412, "0412_2026.5.0" },
        };

        /// <summary>
        /// A data script runs only straight after its own version's schema step commits, so an
        /// entry whose version is not in VersionScripts is never used.
        /// </summary>
        private readonly Dictionary<int, Dictionary<string, string>> _dataScripts = new Dictionary<int, Dictionary<string, string>>
        {
            { 398, new Dictionary<string, string>()
                {
                    { "TORROLIX_CZ", "0398_2026.1.0.0_TORROLIX_CZ"}
                }
            },
            { 399, new Dictionary<string, string>()
                {
                    { "FENTAFEN_CZ", "0399_2026.1.1.0_FENTAFEN_CZ"},
                    { "FENTAFEN_SK", "0399_2026.1.1.0_FENTAFEN_SK"}
                }
            },
            { 400, new Dictionary<string, string>()
                {
                    { "BRISANO_CZ", "0400_2026.1.2.0_BRISANO_CZ"}
                }
            },
            { 401, new Dictionary<string, string>()
                {
                    { "TORROLIX_CZ", "0401_2026.1.3.0_TORROLIX_CZ"}
                }
            },
            { 403, new Dictionary<string, string>()
                {
                    { "FENTAFEN_SK", "0403_2026.3.0.0_FENTAFEN_SK"}
                }
            },
            { 404, new Dictionary<string, string>()
                {
                    { "FENTAFEN_CZ", "0404_2026.4.0.0_FENTAFEN_CZ"},
                    { "FENTAFEN_SK", "0404_2026.4.0.0_FENTAFEN_SK"},
                    { "FENTAFEN_NL", "0404_2026.4.0.0_FENTAFEN_NL"},
                    { "PHOENIX_CZ", "0404_2026.4.0.0_PHOENIX_CZ"},
                    { "PHOENIX_SB", "0404_2026.4.0.0_PHOENIX_SB"},
                    { "PHOENIX_BU", "0404_2026.4.0.0_PHOENIX_BU"},
                }
            },
            { 412, new Dictionary<string, string>()
                { 
                    { "FENTAFEN_SK", "0412_2026.5.0.0_FENTAFEN_SK"},
                    { "ZALROLIN_ES", "0412_2026.5.0.0_ZALROLIN_ES"},
                    { "DEMO_US", "0412_2026.5.0.0_DEMO_US" },
                }
            }
        };


    }
}
