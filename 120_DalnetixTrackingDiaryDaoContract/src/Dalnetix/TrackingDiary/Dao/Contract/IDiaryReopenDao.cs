using System;

namespace Dalnetix.TrackingDiary.Dao.Contract
{
    /// <summary>
    /// DAO контракт для работы с открытиями periods (с использованием таблицы TrackingDiaryReopen)
    /// </summary>
    public interface IDiaryReopenDao
    {
        /// <summary>
        /// Возвращает дату открытия дневника. Обращается к таблице TrackingDiaryReopen
        /// </summary>
        /// <param name="trackingDiaryId">Идентификатор дневника</param>
        /// <returns>Дата открытия периода (или null, если период закрыт)</returns>
        DateTime? GetReopenedTo(Guid trackingDiaryId);
    }
}
