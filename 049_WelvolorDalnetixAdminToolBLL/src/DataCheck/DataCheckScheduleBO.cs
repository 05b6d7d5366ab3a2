/*
 * Lists data check schedules through a lazily created shared instance. Every schedule is loaded
 * through the generic base business object's List, converted by DataCheckFactory and returned
 * sorted by name. Any exception from loading, converting or sorting is rethrown as a
 * BusinessException with the original as its inner exception.
 */
namespace Welvolor.Dalnetix.AdminTool.BLL.DataCheck;

using Welvolor.Dalnetix.AdminTool.VO.DataCheck;
using global::Dalnetix.WinClient.DataCheck.Data;
using Factories;

public class DataCheckScheduleBO : BaseBO
{
    private static DataCheckScheduleBO _instance;

    private DataCheckScheduleBO()
    {
        
    }
    

    public static DataCheckScheduleBO Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new DataCheckScheduleBO();
            }
            return _instance;
        }
    }


    public List<DataCheckScheduleVO> List()
    {
        try
        {
            List<DataCheckScheduleVO> scheduleList = new List<DataCheckScheduleVO>();
            List<global::Dalnetix.WinClient.DataCheck.Value.DataCheckScheduleVO> klist = welvolor.dalnetix.Core.Objects.BaseBO<global::Dalnetix.WinClient.DataCheck.Value.DataCheckScheduleVO, DataCheckScheduleDO>.List().ToList();
            foreach (global::Dalnetix.WinClient.DataCheck.Value.DataCheckScheduleVO Dalnetix3SDataCheckSchedule in klist)
            {
                DataCheckScheduleVO info = DataCheckFactory.CreateDataCheckScheduleVO(Dalnetix3SDataCheckSchedule);
                scheduleList.Add(info);
            }

            // Entries that are null, or that have an empty or null Name, are placed before named
            // entries. Named entries are ordered with string.CompareTo, which uses the current
            // culture. For example, names "B", "" and "A" come out as "", "A", "B".
            scheduleList.Sort((x, y) =>
            {
                if (x == null)
                    return -1;
                if (y == null)
                    return 1;
                if (string.IsNullOrEmpty(x.Name))
                    return -1;
                if (string.IsNullOrEmpty(y.Name))
                    return 1;
                return x.Name.CompareTo(y.Name);
            });

            return scheduleList;
        }
        catch (Exception e)
        {
            throw new BusinessException(e.Message, e);
        }
    }
}
