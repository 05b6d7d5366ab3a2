using System;

namespace Dalnetix.ActivityCR.Service.Contract
{
    /// <summary>
    /// Cache-key helpers for CLMeeting questionnaire scope.
    /// All keys carry the "clm-" prefix and are scoped per questionnaire.
    /// </summary>
    public static class ClmCacheKeys
    {
        /// <summary>Rep-scoped questionnaire.</summary>
        public static string Rep(Guid questionaireId) => $"clm-qnr-{questionaireId}";

        /// <summary>Admin-scoped questionnaire.</summary>
        public static string Admin(Guid questionaireId) => $"clm-qnr-admin-{questionaireId}";
    }
}
