/*
 * Common base of input rows: product code and name, a date, and a pharmacy created by the
 * constructor. Abstract raw-text and conversion hooks are filled in by each row type.
 */
using Welvolor.SalesDataProcessor.Domain;
using System;
using System.Security.Cryptography;
using System.Text;

namespace Welvolor.SalesDataProcessor.Providers.Providers.InputFileProviders
{
    public abstract class InputRow
    {
        public string ProductCode { get; set; }

        public string ProductName { get; set; }

        public DateTime Date { get; set; }

        public PharmacyConversion Pharmacy { get; set; }

        protected InputRow()
        {
            Pharmacy = new PharmacyConversion();
        }

        public virtual void Trim()
        {
            // Values that are whitespace only become null rather than empty strings.
            ProductName = string.IsNullOrWhiteSpace(ProductName) ? null : ProductName.Trim();
            ProductCode = string.IsNullOrWhiteSpace(ProductCode) ? null : ProductCode.Trim();
        }

        /// <summary>
        /// Takes the MD5 of the name's UTF-8 bytes and Base64-encodes it. The 16-byte hash always
        /// gives a 24-character code, and equal names give equal codes.
        /// </summary>
        public string GenerateUniqueProductCode()
        {
            if (string.IsNullOrWhiteSpace(ProductName))
                throw new ArgumentNullException(nameof(ProductName));

            var textBytes = Encoding.UTF8.GetBytes(ProductName);
            var md5Crypto = MD5.Create();
            var hashBytes = md5Crypto.ComputeHash(textBytes);

            return Convert.ToBase64String(hashBytes);
        }

        public abstract string GetRawData();

        public abstract ParsedData ConvertToOutputFileRow(InputFileInfo fileInfo);
    }
}
