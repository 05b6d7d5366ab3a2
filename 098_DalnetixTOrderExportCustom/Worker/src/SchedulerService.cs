using System.Globalization;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Scheduler.Service.Contract;
using Dalnetix.Scheduler.Service.Contract.Dto;
using NCrontab;

namespace Dalnetix.Scheduler.Service
{
    /// <summary>
    /// Schedules kept in the module setting named after their scheduler (e.g. "TOexporter"), one
    /// element each: &lt;schedule id="guid" task="AutoRetryMappingFactory" cron="0 6 * * *"
    /// lastrun="..." message="..." /&gt;. A schedule is ready when it never ran or its cron has an
    /// occurrence between its last run and now (cron read by NCrontab, as for the dynamic field
    /// profiles); MarkRun stores the run time and message on the element.
    /// </summary>
    public class SchedulerService : ISchedulerService
    {
        private readonly Dictionary<Guid, string> _schedulerOf = new();

        public IModuleSettingDao ModuleSettingDao { get; set; }

        public IEnumerable<ScheduleDto> GetReady(string schedulerName)
        {
            var setting = ModuleSettingDao.GetSettingByKey(schedulerName);
            if (setting?.Data?.Root == null)
                return Enumerable.Empty<ScheduleDto>();

            var now = DateTime.Now;
            var ready = setting.Data.Root.Elements("schedule")
                .Where(s => (string)s.Attribute("lastrun") is not { } last
                            || CrontabSchedule.Parse((string)s.Attribute("cron")).GetNextOccurrence(DateTime.Parse(last, CultureInfo.InvariantCulture)) <= now)
                .Select(s => new ScheduleDto { Id = Guid.Parse((string)s.Attribute("id")), Task = (string)s.Attribute("task") })
                .ToList();
            foreach (var schedule in ready)
                _schedulerOf[schedule.Id] = schedulerName;
            return ready;
        }

        public void MarkRun(Guid scheduleId, string message)
        {
            // A run is marked for a schedule GetReady handed out; its scheduler names the setting to write.
            if (!_schedulerOf.TryGetValue(scheduleId, out var schedulerName))
                throw new ArgumentException("No ready schedule " + scheduleId, nameof(scheduleId));
            var setting = ModuleSettingDao.GetSettingByKey(schedulerName);
            var schedule = setting.Data.Root.Elements("schedule").First(s => Guid.Parse((string)s.Attribute("id")) == scheduleId);
            schedule.SetAttributeValue("lastrun", DateTime.Now.ToString("s", CultureInfo.InvariantCulture));
            schedule.SetAttributeValue("message", message);
            ModuleSettingDao.Save(setting);
        }
    }
}
