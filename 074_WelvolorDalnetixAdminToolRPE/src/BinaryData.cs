using System;
using System.Security.Cryptography;
using System.Xml.Serialization;
using PRIVONOR.Configuration;
using Welvolor.Dalnetix.AdminTool.RPE.Data;
using Welvolor.Dalnetix.AdminTool.RPE.Util;

namespace Welvolor.Dalnetix.AdminTool.RPE
{
    /// <summary>
    /// Wrapper pre datovy typ BLOB.
    /// </summary>
    public class BinaryData : IRpeEntity, ICloneable

    {
        #region Properties

        private string hashString = string.Empty;
        /// <summary>
        /// Hash string z datovej vrstvy.
        /// </summary>
        public string HashString {
            get { return hashString; }
            set { hashString = value; }
        }

        private byte[] data;
        /// <summary>
        /// Telo podporovaneho blobu.
        /// </summary>
        public byte[] Data {
            get { return data; }
            set {
                data = value;
                // The hash is refreshed on every assignment so that Equals, which compares hashes,
                // reflects the current bytes.
                RecomputeHash();
            }
        }

        #endregion

        #region Object overridings

        /// <summary>
        /// Implementacia abstraktnej metody <see cref="object.Equals(object)"/>.
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            // Equality compares only the content hashes, so two instances with equal bytes are
            // equal, and any null or empty data counts as equal to any other null or empty data,
            // since both give an empty hash.
            return obj is BinaryData && string.Equals(HashString, ((BinaryData) obj).HashString);
        }

        /// <summary>
        /// Implementacia abstraktnej metody <see cref="object.GetHashCode()"/>.
        /// </summary>
        /// <returns>hash</returns>
        public override int GetHashCode()
        {
            return HashString == null ? 0 : HashString.GetHashCode();
        }

        /// <summary>
        /// Implementacia abstraktnej metody <see cref="object.ToString()"/>.
        /// </summary>
        /// <returns>
        /// Vraci reprezentaciu typu BLOB ako SQL retazec.
        /// Tato reprezentacia sa pouzije pri uklade requestu.
        /// </returns>
        public override string ToString()
        {
            // This SQL text is what is stored when a request is saved.
            return RpeConvert.BytesToSqlString(Data);
        }

        #endregion

        #region Konstruktor

        /// <summary>
        /// Konstruktor.
        /// </summary>
        public BinaryData()
        {
        }

        /// <summary>
        /// Konstruktor.
        /// </summary>
        /// <param name="data"></param>
        public BinaryData(BinaryData data)
        {
            // Goes through the implicit conversion and the Data setter, so the new instance shares
            // the same array as the source and gets its hash computed.
            Data = (byte[]) data;
        }

        #endregion

        #region Konverzne operatory

        /// <summary>
        /// Konverzny operator z BLOB na byte[].
        /// </summary>
        /// <param name="data">zdrojovy typ</param>
        /// <returns>cielovy typ</returns>
        public static implicit operator byte[] (BinaryData data)
        {
            // Throws if the wrapper itself is null, because the Data property is read without a
            // check.
            return data.Data;
        }

        /// <summary>
        /// Konverzny operator z byte[] na BLOB.
        /// </summary>
        /// <param name="data">zdrojovy typ</param>
        /// <returns>cielovy typ</returns>
        public static implicit operator BinaryData(byte[] data)
        {
            // A null array gives a wrapper with null Data and an empty hash, not a null wrapper.
            return new BinaryData {Data = data};
        }

        #endregion

        #region Privatne metody

        /// <summary>
        /// Prekalkuluje HASH pre aktualny BLOB.
        /// </summary>
        private void RecomputeHash()
        {
            // Null and empty data both map to an empty hash and never reach the hash algorithm.
            if (data == null || data.Length == 0)
            {
                hashString = string.Empty;
                return;
            }
                
            var hashAlgorithm = new SHA256Managed();
            // The SHA-256 digest is 32 bytes, which Base64 renders as a 44-character string.
            hashString = Convert.ToBase64String(hashAlgorithm.ComputeHash(data));
        }

        #endregion

        #region Verejne metody

        /// <summary>
        /// Na prevod na string, ktory sa uklada do tabulky TEMPLATE_PARAMETERS.
        /// </summary>
        /// <returns></returns>
        public string ToSqlParameterValue()
        {
            return ToString();
        }

        #endregion

        /// <summary>
        /// Vytvori novu instanciu <see cref="BinaryData"/>.
        /// </summary>
        /// <returns>nove BLOB</returns>
        public BinaryData Clone()
        {
            if (this.Data == null || this.Data.Length == 0)
            {
                // Empty and null data both clone to a wrapper with null Data.
                return new BinaryData();
            }

            var data = new byte[this.Data.Length];
            this.Data.CopyTo(data, 0);
            // The copied array becomes a new wrapper through the implicit conversion, which also
            // computes its hash.
            return data;
        }

        object ICloneable.Clone()
        {
            return Clone();
        }
    }
}
