/*
 * Describes the state and services of a signed-in client session: who the user is and whom they
 * impersonate, cached system and profile data, role checks, refresh calls, and a shared instance
 * reached through a static property.
 */
using TelsaVio.Communication.Messages.Client.Win;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using welvolor.dalnetix.Core.Objects;
using welvolor.dalnetix.Core.Objects.StateMachine;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Core.Values.SearchConfig;

namespace TelsaVio.Client.Win.Base.Services;

public interface IAppSession
{
    UserBO CurrentUser { get; }
    UserBO ImpersonatedUser { get; }
    UserBO DataOwnerUser { get; }
    bool IsImpersonating { get; }

    SystemInfoBO SystemInfo { get; }
    StateMachineBO StateMachine { get; }
    OrgUnitTreeHelper OrgUnitTreeHelper { get; }
    List<SearchConfigVO> SearchConfigs { get; }
    List<DynFldGroupVO> DynFldGroupsForPersonList { get; }
    List<DynFldGroupVO.AccessListItem> PersonProfiles { get; }
    List<DynFldGroupVO.AccessListItem> InstitutionProfiles { get; }
    string MobileWebUrl { get; }
    string AppClientId { get; }
    bool IsTest { get; }

    /// <summary>
    /// T must derive from ModuleSettingVO and have a public parameterless constructor, so callers
    /// ask for a setting by its type alone.
    /// </summary>
    T GetModuleSetting<T>()
        where T : ModuleSettingVO, new();
    bool IsUserInRole(SectionType section, ActionType action);

    List<RoleVO> FindUserRoles(SectionType section, ActionType action);
    bool IsSuperuser();

    void RefreshStaticData(List<int> importedBeTypes);

    void RefreshDynamicProfiles();

    ClientInfoCMSGEnhancedAuth11 GetClientInfoMessage();

    void ShowErrorMessage(Exception exception, params object[] parameters);

    /// <summary>
    /// This static auto-property lives on the interface itself, so it is one slot shared by every
    /// implementation, and it stays null until some code assigns it.
    /// </summary>
    static IAppSession Instance { get; set; }
}
