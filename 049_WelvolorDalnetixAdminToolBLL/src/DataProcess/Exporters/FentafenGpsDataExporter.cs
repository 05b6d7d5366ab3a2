/*
 * Imports GPS trip records for a process file into tracking tables. The file's stored export rows
 * are first joined into one XML document, and each item element becomes one tracking entry plus
 * ten value rows. Export walks the items in document order. For each plate it finds or creates the
 * car and its tracking diary, then caches both IDs for the rest of the run. The first time a plate
 * and calendar day appear, entries already stored for that diary and date are deleted along with
 * their values, so a re-imported day replaces the old one instead of duplicating it. Row counts
 * from every write, deletes included, are added to linesChanged, which Export resets at its start
 * and returns.
 */
using Welvolor.Dalnetix.AdminTool.BLL.Managers.FentafenGPS;
using System.Data;
using System.Xml.Linq;
using Welvolor.Dalnetix.AdminTool.VO.DataProcess;
using TelsaVio.Data.Sql;
using Microsoft.Data.SqlClient;

namespace Welvolor.Dalnetix.AdminTool.BLL.DataProcess.Exporters;

class FentafenGpsDataExporter : BaseDataExporter
{
    /// <summary>
    /// Running total of rows reported by inserts and deletes in one Export call. It is a field so
    /// that deleteDuplicitRecord can add to it too.
    /// </summary>
    private int linesChanged;

    public override int Export(ProcessFile file)
    {
        // The whole input is parsed up front, and every item below is read from this one document.
        XDocument xDocument = getNewData(file);
        // Caches keyed by plate, so a plate goes to the database only on its first item. Both
        // dictionaries get the plate in the same branch, so a key in carIds implies a key in
        // carDiaryIds.
        Dictionary<string, Guid> carIds = new();
        Dictionary<string, Guid> carDiaryIds = new();
        // Counts entries 1, 2, 3 across all items of the file and does not restart per car or per
        // day.
        int orderNumber = 1;
        linesChanged = 0;

        // Holds plate/day pairs already checked. Tuple compares by value, so Contains matches a
        // pair built from another item. Only the date part is kept, so items at 08:00 and 17:00 on
        // the same day share one check.
        List<Tuple<DateTime, string>> verifiedRecords = new();
        // The diary period used for every diary created in this run is the first row this query
        // yields.
        Guid trackingPeriod = (Guid)SqlHelper.ExecuteScalar("select ID_3051 from vw_T3051_TRACKINGPERIOD where ID_3051 in ('B82E2487-3977-4C07-8D18-7C5DBD0461F8','106A7518-8E2C-4D19-9995-2EA46896B2FC')");
        // Fuel type given to every car created by this import.
        Guid fuelType = (Guid)SqlHelper.ExecuteScalar("select ID_0023 from vw_T0023_BEITYPE where KEY_0023='FT_BENZIN'");


        foreach (XElement item in xDocument.Descendants("item"))
        {
            string vrp = item.Attribute("VEHICLE_REGISTARTION_PLATE").Value;
            if (!carIds.Keys.Contains(vrp))
            {
                // An existing car is used only when exactly one row matches the plate. With zero
                // matches or with several, a new car is inserted.
                if (checkIfCarExists(vrp))
                {
                    carIds.Add(vrp, getCarId(vrp));
                    carDiaryIds.Add(vrp, getCarDiaryId(carIds[vrp]));
                }
                else
                {
                    Guid carId = Guid.NewGuid();
                    // The plate is bound once as @plate and fills both CARPLATE_3055 and
                    // CAPTION_3055. Both the create and change stamps take the current local time
                    // and the user CommanderImport.
                    string query = string.Format("insert into T3055_CAR (ID_3055,CARPLATE_3055,ID_0023_FUELTYPE,ADDDATE_3055,ADDUSER_3055,CHANGEDATE_3055,CHANGEUSER_3055,FLAG_3055,ORIGIN_3055,IS_SPARECAR_3055,CAPTION_3055) VALUES ('{0}',@plate,'{2}','{3}','{4}','{5}','{6}','{7}','{8}','{9}',@plate)", carId, vrp, fuelType, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), "CommanderImport", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), "CommanderImport", "A", "C", 0, vrp);
                    linesChanged += SqlHelper.ExecuteNonQuery(query, new[] { new SqlParameter("@plate", vrp) });
                    carIds.Add(vrp, carId);

                    Guid carDiaryId = Guid.NewGuid();
                    // Each new car gets one OPEN diary in the period read above, and later items
                    // for the plate attach their entries to it.
                    query = string.Format("insert into T3050_TRACKINGDIARY (ID_3050,ID_3051_PERIOD,ID_3055_CAR,STATUS_3050,ADDDATE_3050,ADDUSER_3050,CHANGEDATE_3050,CHANGEUSER_3050,FLAG_3050,ORIGIN_3050) VALUES ('{0}','{1}','{2}','{3}','{4}','{5}','{6}','{7}','{8}','{9}')", carDiaryId, trackingPeriod, carId, "OPEN", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), "CommanderImport", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), "CommanderImport", "A", "C", 0);
                    linesChanged += SqlHelper.ExecuteNonQuery(query);
                    carDiaryIds.Add(vrp, carDiaryId);
                }
            }

            DateTime trackDate = DateTime.Parse(item.Attribute("TRACK_DATE").Value);
            Tuple<DateTime, string> entryTuple = new(trackDate.Date, vrp);
            // Only the first item for a plate/day pair runs the cleanup. Without this set, the
            // second item of a day would delete the entry the first item has just inserted.
            if (!verifiedRecords.Contains(entryTuple))
            {
                if (checkIfRecordWithDateExists(trackDate, carDiaryIds[vrp]))
                {
                    deleteDuplicitRecord(trackDate, carDiaryIds[vrp]);
                }
                verifiedRecords.Add(entryTuple);
            }

            Guid entryId = Guid.NewGuid();
            // The insert has no column list, so it relies on the table's column order: ID, diary,
            // status, order number, stamps, flag, origin, and last the track date as yyyy-MM-dd.
            string queryEntry = string.Format("insert into T3052_TRACKINGENTRY VALUES ('{0}','{1}','{2}','{3}','{4}','{5}','{6}','{7}','{8}','{9}','{10}')", entryId, carDiaryIds[vrp], "OPEN", orderNumber++, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), "CommanderImport", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), "CommanderImport", "A", "C", trackDate.ToString("yyyy-MM-dd"));
            linesChanged += SqlHelper.ExecuteNonQuery(queryEntry);

            // Numbers the ten value rows 1 to 10 in the order they are appended below.
            int sorder = 1;
            string queryValues = string.Empty;
            // Each value row stores the attribute name as its field. TF_FROM and TF_TO are
            // reformatted to yyyy-MM-dd HH:mm:ss, TF_WAIT_TIME goes through parseTF_WAIT_TIME, and
            // the other attributes are stored as given.
            queryValues += getValueInsertQuery(entryId, item.Attribute("TF_FROM").Name.ToString(), DateTime.Parse(item.Attribute("TF_FROM").Value).ToString("yyyy-MM-dd HH:mm:ss"), sorder++);
            queryValues += getValueInsertQuery(entryId, item.Attribute("TF_ADDRESS_FROM").Name.ToString(), item.Attribute("TF_ADDRESS_FROM").Value, sorder++);
            queryValues += getValueInsertQuery(entryId, item.Attribute("TF_TO").Name.ToString(), DateTime.Parse(item.Attribute("TF_TO").Value).ToString("yyyy-MM-dd HH:mm:ss"), sorder++);
            queryValues += getValueInsertQuery(entryId, item.Attribute("TF_ADDRESS_TO").Name.ToString(), item.Attribute("TF_ADDRESS_TO").Value, sorder++);
            queryValues += getValueInsertQuery(entryId, item.Attribute("TF_WAIT_TIME").Name.ToString(), FentafenGPSCommon.parseTF_WAIT_TIME(item.Attribute("TF_WAIT_TIME").Value), sorder++);
            queryValues += getValueInsertQuery(entryId, item.Attribute("TF_DRIVER").Name.ToString(), item.Attribute("TF_DRIVER").Value, sorder++);
            queryValues += getValueInsertQuery(entryId, item.Attribute("TF_LATTITUDE_START").Name.ToString(), item.Attribute("TF_LATTITUDE_START").Value, sorder++);
            queryValues += getValueInsertQuery(entryId, item.Attribute("TF_LONGITUDE_START").Name.ToString(), item.Attribute("TF_LONGITUDE_START").Value, sorder++);
            queryValues += getValueInsertQuery(entryId, item.Attribute("TF_LATTITUDE_END").Name.ToString(), item.Attribute("TF_LATTITUDE_END").Value, sorder++);
            queryValues += getValueInsertQuery(entryId, item.Attribute("TF_LONGITUDE_END").Name.ToString(), item.Attribute("TF_LONGITUDE_END").Value, sorder++);
            // The ten inserts are concatenated and sent in a single call.
            linesChanged += SqlHelper.ExecuteNonQuery(queryValues);
        }
        return linesChanged;
    }

    /// <summary>
    /// Finds every entry of the diary on the given day. For each one it deletes the entry's value
    /// rows before the entry itself, and adds the affected rows to linesChanged.
    /// </summary>
    private void deleteDuplicitRecord(DateTime recordDate, Guid diaryID)
    {
        DataRowCollection read = SqlHelper.ExecuteDataset(String.Format("select ID_3052 FROM vw_T3052_TRACKINGENTRY e WHERE e.ID_3050_DIARY='{0}' AND e.DATE_3052='{1}'", diaryID.ToString(), recordDate.ToString("yyyy-MM-dd"))).Tables[0].Rows;
        foreach (DataRow record in read)
        {
            Guid recordID = (Guid)record[0];
            string query = $"delete from vw_T3053_TRACKINGVALUE WHERE ID_3052_ENTRY = '{recordID.ToString()}'; delete from T3052_TRACKINGENTRY WHERE ID_3052='{recordID.ToString()}';";
            linesChanged += SqlHelper.ExecuteNonQuery(query);
        }
    }

    private bool checkIfRecordWithDateExists(DateTime recordDate, Guid diaryID)
    {
        // Matches DATE_3052 against the date formatted as yyyy-MM-dd, so the time of day plays no
        // part.
        return (int)SqlHelper.ExecuteScalar($"select count(ID_3052) FROM vw_T3052_TRACKINGENTRY e WHERE e.ID_3050_DIARY='{diaryID.ToString()}' AND e.DATE_3052='{recordDate.ToString("yyyy-MM-dd")}'") > 0;
    }

    private bool checkIfCarExists(string VRP)
    {
        return (int)SqlHelper.ExecuteScalar("select count(CARPLATE_3055) from vw_T3055_CAR where CARPLATE_3055=@plate", new[] { new SqlParameter("@plate", VRP) }) == 1;
    }

    private Guid getCarId(string VRP)
    {
        return (Guid)SqlHelper.ExecuteScalar("select ID_3055 from vw_T3055_CAR where CARPLATE_3055=@plate", new[] { new SqlParameter("@plate", VRP) });
    }

    private Guid getCarDiaryId(Guid carId)
    {
        // If a car has several diaries, the first row returned is used.
        return (Guid)SqlHelper.ExecuteScalar("select ID_3050 from vw_T3050_TRACKINGDIARY where ID_3055_CAR='" + carId.ToString() + "'");
    }

    private string getValueInsertQuery(Guid entryId, string field, string value, int sorder)
    {
        // Each statement ends in a semicolon so that several can be concatenated. Single quotes
        // are doubled, so it's becomes it''s inside the literal. A null field or value
        // interpolates as an empty literal.
        return $"insert into T3053_TRACKINGVALUE VALUES ('{Guid.NewGuid().ToString()}','{entryId}','{field?.Replace("'", "''")}','{value?.Replace("'", "''")}','{sorder}','{DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")}','CommanderImport','{DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")}','CommanderImport','A','C');";
    }

    private XDocument getNewData(ProcessFile file)
    {
        // Concatenates DATA_9302 from every export record of the file inside a drivings root, so
        // fragments stored one per row parse as a single document.
        return XDocument.Parse(SqlHelper.ExecuteScalar(@"
        declare @data nvarchar(max) = '<drivings>'
        select @data = @data + cast(DATA_9302 as nvarchar(max)) from [dbo].[T9302_EXPORTRECORD]
        where ID_9301_FILE = " + file.Id.ToString() + @"
        set @data = @data + '</drivings>'
        select @data as DATA").ToString());
    }

}
