/*
 * Combines a sync client, one of its packages, the package's data parts and the client's user into
 * one read-only row for display. The caller sets the four source objects in any order. Every other
 * property is computed on each read from the source it depends on and returns null when that
 * source is missing, so a partly filled row still reads without errors. Nothing is cached, so
 * changes to the sources show up on the next read.
 */
using System;
using System.Collections.Generic;
using Welvolor.Dalnetix.AdminTool.VO.UsrManager;
using System.Linq;


namespace Welvolor.Dalnetix.AdminTool.VO.Sync
{
    public class SyncUserScriptVO
    {
        public SyncClientVO Client { get; set; }

        public SyncPackageVO Package { get; set; }

        public List<SyncPackageDataPartVO> SyncPackageParts { get; set; }

        public User2VO User { get; set; }

        /// <summary>
        /// ClientID comes from the client's Id, which SyncClientVO keeps in its base type; without
        /// a client it is null.
        /// </summary>
        public Guid? ClientID { 
            get{
                if (Client != null) { return Client.Id;}
                else {return null;}
            }
        }
         
        /// <summary>
        /// UserName takes the client's FullName, not a name from User.
        /// </summary>
        public String UserName 
        { 
            get 
            { 
                if (Client != null) 
                { 
                    return Client.FullName; 
                }
                else 
                {
                    return null; 
                } 
            } 
        }

        public String Login 
        { 
            get 
            { 
                if (Client != null) 
                { 
                    return Client.Login; 
                }
                else 
                {
                    return null; 
                } 
            } 
        }

        /// <summary>
        /// AddDate reads the client's AddDate2 property, not the AddDate it inherits.
        /// </summary>
        public DateTime? AddDate 
        { 
            get 
            { 
                if (Client != null) 
                { 
                    return Client.AddDate2; 
                }
                else 
                {
                     return null;
                } 
            } 
        }

        /// <summary>
        /// OrgUnit and PersonType come from User, not from Client, so they are null whenever User
        /// is unset, even if Client is present.
        /// </summary>
        public String OrgUnit 
        { 
            get 
            { 
                if (User != null) 
                { 
                    return User.OrgUnitsName; 
                }
                else 
                {
                    return null; 
                } 
            } 
        }

        public String PersonType 
        { 
            get 
            { 
                if (User != null) 
                { 
                    return User.PersonTypeName; 
                }
                else 
                {
                    return null; 
                } 
            } 
        }

        public string Status
        {
            get
            {
                if (Package != null)
                {
                    return Package.Status;
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// The int package fields are lifted to int?, so a missing package gives null while a real
        /// count of 0 still reads as 0.
        /// </summary>
        public int? RecordCount
        {
            get
            {
                if (Package != null)
                {
                    return Package.RecordCount;
                }
                else
                {
                    return null;
                }
            }
        }

        public int? Size
        {
            get
            {
                if (Package != null)
                {
                    return Package.Size;
                }
                else
                {
                    return null;
                }
            }
        }

        public DateTime? Generated
        {
            get
            {
                if (Package != null)
                {
                    return Package.Generated;
                }
                else
                {
                    return null;
                }
            }
        }

        public DateTime? Downloaded
        {
            get
            {
                if (Package != null)
                {
                    return Package.Downloaded;
                }
                else
                {
                    return null;
                }
            }
        }

        public DateTime? Confirmed
        {
            get
            {
                if (Package != null)
                {
                    return Package.Confirmed;
                }
                else
                {
                    return null;
                }
            }
        }

        public int? SequenceNo
        {
            get
            {
                if (Package != null)
                {
                    return Package.SequenceNo;
                }
                else
                {
                    return null;
                }
            }
        }

        public string Type
        {
            get
            {
                if (Package != null)
                {
                    return Package.Type;
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Joins the part IPs with ", ", for example "a, b"; an empty part list gives an empty
        /// string.
        /// </summary>
        public String DownloadIp
        {
            get
            {
                // String.Join writes a null element as an empty string, so parts with IPs "a",
                // null and "b" give "a, , b". A null list gives null rather than an empty string.
                if (SyncPackageParts != null)
                {
                    return String.Join(", ", SyncPackageParts.Select(x => x.DownloadIp));
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Each part is decompressed and decoded as UTF-8, then joined with ", " in list order;
        /// this happens again on every read, and an empty list gives an empty string.
        /// </summary>
        public String Script
        {
            get
            {
                // Only each part's Script bytes are read; the parts' ScriptText is not used here.
                // The separator goes between the decoded texts, so two parts decoding to "x" and
                // "y" give "x, y".
                if (SyncPackageParts != null)
                {                    
                    return String.Join(", ", SyncPackageParts
                    .Select(x =>
                        System.Text.Encoding.UTF8.GetString(Helper.Compression.ZipHelper.Decompress(x.Script))
                    ));
                }
                else
                {
                    return null;
                }
            }
        }
    }
}
