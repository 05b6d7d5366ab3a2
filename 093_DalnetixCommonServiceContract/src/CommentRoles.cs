using System;

namespace Dalnetix.Common.Service.Contract;

/// <summary>
/// Mapuje role na konkrétne akcie nad komentármi.
/// Hodnota null znamená že roly nie je povolená (nikto ju nemá).
/// </summary>
public sealed record CommentRoles(
    string View,
    string Comment,
    string Resolve,
    string Dispose,
    string EditAny,
    string DeleteAny);

/// <summary>
/// Autorizačný kontext pre jednu konkrétnu akciu nad komentárom.
/// RelatedEntityOwner = Guid entity v tvare person#/pharmacy#/contact#/unit#,
/// alebo null ak entita nie je v zozname trackovaných.
/// </summary>
public sealed record CommentActionAuthorization(
    Guid? RelatedEntityOwner,
    string RoleName);
