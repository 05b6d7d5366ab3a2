using System.Text;

namespace Welvolor.Dalnetix.AdminTool.RPE.Util;

/// <summary>
/// RPE conversion helpers.
/// </summary>
public static class RpeConvert
{
    /// <summary>
    /// Converts a byte array into a SQL binary literal (0x...).
    /// </summary>
    /// <param name="data">Bytes to convert.</param>
    /// <returns>SQL binary literal.</returns>
    public static string BytesToSqlString(byte[] data)
    {
        // An empty or null array yields the literal "0x".
        return "0x" + BytesToHexString(data);
    }

    /// <summary>
    /// Converts a byte array into a lower case hexadecimal string.
    /// </summary>
    /// <param name="data">Bytes to convert.</param>
    /// <returns>Hexadecimal string, or empty when there is no data.</returns>
    public static string BytesToHexString(byte[] data)
    {
        if (data == null || data.Length == 0)
        {
            return string.Empty;
        }

        var builder = new StringBuilder(data.Length * 2);
        foreach (byte b in data)
        {
            // The x2 format writes two lower-case digits per byte, so the byte 10 becomes "0a" and
            // the array {1, 255} becomes "01ff".
            builder.AppendFormat("{0:x2}", b);
        }
        return builder.ToString();
    }
}
