using Dalnetix.CallCenter.Service.Contract.Dto;
using Dalnetix.CallCenter.Service.Contract.ET;
using Dalnetix.Security.Service.Contract.DTO;
using System;
using System.Collections.Generic;
using System.Threading;

namespace Dalnetix.CallCenter.Service.Contract
{
    /// <summary>
    /// Contract between the switchboard, the operator workplaces and reporting.
    /// </summary>
    public interface IManageCallService
    {
        /// <summary>
        /// Заключает между пользователем и заявителем внутренний вызов до момента, пока
        /// вызов не будет прерван или до момента разрегистрации потребителя внутреннего вызова.
        /// 
        /// Пока вызов находится в состоянии аутсяденг, сообщения Notify больше не принимаются. 
        /// Уведомлении о новых вызовах попадают в очередь и обработываются в одном из двух случаев:
        /// появление свободного потребителя или вызов выключили.
        /// </summary>        
        void CallOut(UserDto user, CallerDto callerId, ExtensionDto extension);

        /// <summary>
        /// Вызов выполнен и должен быть отменён, если вызовы не были прерваны.
        /// </summary>
        void CallOutHangup(UserDto user, CallerDto callerId, ExtensionDto extension);

        /// <summary>
        /// Статистика для внешней программы отчетности
        /// </summary>
        StatisticsDto GetStatistics();

        /// <summary>
        /// Удаление консуматора, префиксованного номера в случае auto switch(When no one accepts the call).
        /// или ручного свича(Switch Call)
        /// </summary>
        void HangUp(UserDto user, CallerDto callerId, ExtensionDto extension);

        /// <summary>
        /// Регистрация потребителей внутренних вызовов.
        /// </summary>
        ConsumerInfo RegisterInstance(UserDto user, AutoResetEvent notifyEvent);

        /// <summary>
        /// Отключение потребителя 
        /// </summary>
        void UnregisterInstance(ConsumerInfo consumer);

        /// <summary>
        /// Регистрация call-center для приема внешних вызовов.
        /// </summary>
        SwitchboardInfo RegisterSwitchboardInstance();

        /// <summary>
        /// Отключение call-center.
        /// </summary>
        void UnregisterSwitchboardInstance();

        /// <summary>
        /// Сообщения от call-center.
        /// Здесь будет реализован frame-pop windows в приложениях.
        /// Должно происходить сопоставление номера асеед-win с прекфесированным номером потребителя.
        /// Номер асеед-win должен быть всегда задан в (0000-9999).
        /// На арм-ах потребителей должен повторно конвертироватся в (00-99).
        /// </summary>
        /// <returns>
        /// true - уведомление получено (Notify получит true после того, как произойдет timeout)
        /// false - уведоммение отменяется (Notify сразу возратит false), например, если 
        /// уведомление уже другим потоком с другим номером, обработано.
        /// </returns>
        bool Notify(string number, CallStateEnum callState);

        /// <summary>
        /// Marks the caller's call as answered on the given extension, which sets its pickup time.
        /// </summary>
        void PickUp(UserDto user, CallerDto callerId, ExtensionDto extension);

        /// <summary>
        /// Регитрация префиксованных номеров для работы.
        /// Второй раз зарегистрировать - нельзя (implementation-dependent).
        /// </summary>
        void RegisterAvailableExtensions(IEnumerable<ExtensionDto> extensions);

        /// <summary>
        /// Регитрация пользователя, чтобы о нем знал Call-Center.
        /// </summary>
        void RegisterUser(UserDto user);

        /// <summary>
        /// Разрегитрация пользователя, чтобы о нем знал Call-Center.
        /// </summary>
        void UnregisterConsumer(UserDto user);

        /// <summary>
        /// Настройка распределения префиксованных номеров между определенными пользователями.
        /// 
        /// Example:
        /// 
        /// Consumer.RegisterAvailableExtensions(new [] {new ExtensionDto(){Number = "0000", Description = "plate 0000"}});
        /// Consumer.AssignExtensions(new [] {new ExtensionDto(){Number = "0000", Description = "plate 0000"}});
        /// </summary>
        void AssignExtensions(UserDto user, List<ExtensionDto> extensions);

        /// <summary>
        /// Lists the users currently known to the call center.
        /// </summary>
        IEnumerable<UserDto> ListRegistered();

        /// <summary>
        /// Moves the current call of callOwnerId to switchToUserId. It returns false when the
        /// switch does not happen.
        /// </summary>
        bool SwitchCall(Guid callOwnerId, Guid switchToUserId);

        /// <summary>
        /// Records a status change of an operator for reporting.
        /// </summary>
        void LogOperatorStatus(UserDto userDto, ConsumerStateEnum operatorStatus);
    }
}
