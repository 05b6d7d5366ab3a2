using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Domain;
using System;

namespace PRIVONOR.Eforms;

/// <summary>
/// Basisnummernkreis eForms
/// </summary>
public class BasicDocNumberingStrategy : IDocNumberingStrategy
{
    /// <summary>
    /// DAO für Generierung des Nummernkreises
    /// </summary>
    public IExtraDataDao ExtraDataDao { get; set; }

    /// <summary>
    /// DAO zur Auflösung der Kostenstelle des Antragstellers
    /// </summary>
    public IUserDao UserDao { get; set; }

    private static readonly object SequenceLock = new object();

    /// <inherit />
    public BasicDocNumberingStrategy(IExtraDataDao extraDataDao, IUserDao userDao)
    {
        ExtraDataDao = extraDataDao;
        UserDao = userDao;
    }

    /// <summary>
    /// Legt die Nummer des eForms auf Grund des aktuellen Datum inkl. Kostenstelle und fortlaufender Nummer je Benutzer.
    /// </summary>
    /// <param name="dataOwner"></param>
    /// <returns></returns>
    public string GetNumber(Guid dataOwner)
    {
        var costCenter = UserDao.Find(dataOwner, false).CostCenter;
        var costCenterString = "000";
        if (costCenter != null && costCenter.No != null && costCenter.No.Length > 3)
        {
            // Keeps only the last three characters, so "12345" becomes "345". A number of three
            // characters or fewer falls back to "000" rather than being used as it is.
            costCenterString = costCenter.No.Substring(costCenter.No.Length - 3, 3);
        }

        // The count is kept per user under the fixed key "EF_ID" and never resets by year.
        int sequentialNumber = GetNextSequentialNumber(ExtraDataDao, dataOwner, "EF_ID");

        // Format: Year (2 digits) - CostCenter (3 digits) - Sequential Number
        return string.Format("{0}{1}{2}", DateTime.Today.Year - 2000, costCenterString, sequentialNumber);
    }

        /// <summary>
        /// Holt die nächste laufende Nummer für den User. The contract strategies count through
        /// this method too, under the same lock.
        /// </summary>
        /// <param name="user"></param>
        /// <returns></returns>
        internal static int GetNextSequentialNumber(IExtraDataDao extraDataDao, Guid user, string key)
        {
            lock (SequenceLock)
            {
                ExtraData extraData = extraDataDao.GetData(user, key);
                if (extraData == null)
                {
                    // row not found, so insert 1 as a new row.
                    extraData = new ExtraData();
                    extraData.Data = Convert.ToString(1);
                    extraData.Key = key;
                    extraData.Owner = user;
                }
                else
                {
                    // row found, so increment the number.
                    int actualNumberToSave = Convert.ToInt32(extraData.Data);
                    actualNumberToSave++;
                    extraData.Data = Convert.ToString(actualNumberToSave);
                }
                // save it
                extraDataDao.Save(extraData);
                // Read, increment and save run under a lock, so concurrent calls in this process
                // do not repeat a number.
                return Int32.Parse(extraData.Data);
            }
        }
}
