/*
 * Reads every record of a dBASE file into Address objects through a subclass's ReadAddress. It
 * also gives subclasses a character replacement helper built from paired Source and Dest strings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Welvolor.SalesDataProcessor.Providers.Utils;
using dBASE.NET;

// ReSharper disable InconsistentNaming

namespace Welvolor.SalesDataProcessor.Providers.Providers
{
    public class Address
    {
        public int    DistributorId     { get; set; }
        public string DistributorCode   { get; set; }
        public string Name              { get; set; }
        public string Street            { get; set; }
        public string City              { get; set; }
        public string Ico               { get; set; }
    }
    public abstract class InstitutionAddressProvider
    {
        private readonly string _filename;
        private readonly Dictionary<char, char> _translationTable = new();
        /// <summary>
        /// Source and Dest are read from this base constructor, so overrides must not rely on state
        /// set by the subclass constructor. Strings of different lengths throw; a repeated source
        /// character keeps the last paired destination.
        /// </summary>
        protected InstitutionAddressProvider(string filename)
        {
            _filename = filename;
            if (Source.Length != Dest.Length)
                throw new Exception("Destination charset length differs from source charset");
            for (int i = 0; i < Source.Length; i++)
            {
                _translationTable[Source[i]] = Dest[i];
            }
        }

        protected abstract string Source { get; }
        protected abstract string Dest { get; }

        public List<Address> GetAllAddresses()
        {
            var dbf = DbfUtil.OpenDbf(_filename);
            return dbf.Records
                .Select(ReadAddress)
                .ToList();
        }

        protected abstract Address ReadAddress(DbfRecord reader);

        /// <summary>
        /// Null passes through unchanged; otherwise each mapped character is replaced throughout
        /// the text, one table entry at a time.
        /// </summary>
        protected string ReplaceCharacters(string text)
        {
            if(text == null) return null;
            foreach (var entry in _translationTable)
            {
                text = text.Replace(entry.Key, entry.Value);
            }
            return text;
        }
    }
}
