/*
 * Translates password policies and their character groups between the local LocalSecurity value
 * objects and the TelsaVio core value objects, in both directions. Each method builds a fresh
 * target object and copies fields one by one, and no state is kept between calls. The two
 * directions are not exact inverses. Going to the core form keeps only character groups flagged as
 * used, and coming back marks every group as used, so unused groups are dropped on a round trip.
 */
using System.Collections.Generic;
using Welvolor.Dalnetix.AdminTool.VO.LocalSecurity;
using TelsaVio.Core.Values;

namespace Welvolor.Dalnetix.AdminTool.BLL.Factories
{
    public static class LocalSecurityVOFactory
    {
        #region Local to WinClient

        /// <summary>
        /// Copies the scalar policy settings, then turns each used local character group into a
        /// PolicyCharGroupVO that wraps a new CharGroupVO. localPolicy and its CharacterGroups must
        /// be non-null, or the dereference and the foreach throw NullReferenceException.
        /// </summary>
        public static PasswordPolicyVO CreatePasswordPolicyVO(LocalPasswordPolicyVO localPolicy)
        {
            PasswordPolicyVO winClientPolicy = new PasswordPolicyVO();

            winClientPolicy.Id = localPolicy.Id;
            winClientPolicy.ExpirePasswords = localPolicy.ExpirePasswords;
            winClientPolicy.MaxPasswordAgeInDays = localPolicy.MaxPasswordAgeInDays;
            winClientPolicy.WarnBeforeExpiration = localPolicy.WarnBeforeExpiration;
            winClientPolicy.WarnBeforeExpirationInDays = localPolicy.WarnBeforeExpirationInDays;
            winClientPolicy.NewUsersMustChangePasswordOnFirstServerLogin = localPolicy.NewUsersMustChangePasswordOnFirstServerLogin;
            winClientPolicy.UsePasswordHistory = localPolicy.UsePasswordHistory;
            winClientPolicy.PasswordHistoryLength = localPolicy.PasswordHistoryLength;
            winClientPolicy.UseComplexityRules = localPolicy.UseComplexityRules;
            winClientPolicy.LockAfterUnsuccessfulLoginAttempts = localPolicy.LockAfterUnsuccessfulLoginAttempts;
            winClientPolicy.MaxLoginAttemptsCount = localPolicy.MaxLoginAttemptsCount;
            winClientPolicy.TimeToWaitUntilUnLockInMinutes = localPolicy.TimeToWaitUntilUnLockInMinutes;

            // Groups are filtered by IsUsedInCurrentPolicy. A local policy with three groups, two
            // of them used, yields two policy groups, and each takes MinimumCharacterCount as its
            // RequiredCharacterCount.
            List<PolicyCharGroupVO> policyCharacterGroups = new List<PolicyCharGroupVO>();
            foreach (LocalCharGroupVO localCharGroup in localPolicy.CharacterGroups)
            {
                if (localCharGroup.IsUsedInCurrentPolicy)
                {
                    PolicyCharGroupVO policyCharGroup = new PolicyCharGroupVO();
                    policyCharGroup.RequiredCharacterCount = localCharGroup.MinimumCharacterCount;

                    CharGroupVO charGroup = new CharGroupVO();
                    charGroup.Id = localCharGroup.Id;
                    charGroup.Name = localCharGroup.Name;
                    charGroup.Characters = localCharGroup.Characters;
                    charGroup.Description = localCharGroup.Description;
                    charGroup.IsRegularExpression = localCharGroup.RegularExpresion;
                    policyCharGroup.CharGroup = charGroup;
                    policyCharacterGroups.Add(policyCharGroup);
                }
            }
            winClientPolicy.PolicyCharacterGroups = policyCharacterGroups;

            // This loop runs after the list is assigned, so it touches exactly the groups just
            // built. Each group gets its own new PasswordPolicyVO made from the policy Id, not a
            // reference to winClientPolicy itself.
            foreach (PolicyCharGroupVO policyCharGroupVO in winClientPolicy.PolicyCharacterGroups)
            {
                policyCharGroupVO.PasswordPolicy = new PasswordPolicyVO(winClientPolicy.Id);
            }


            return winClientPolicy;
        }

        /// <summary>
        /// Sets only the nested CharGroup's Id. RequiredCharacterCount, the group's name and
        /// characters, and the PasswordPolicy link stay at their defaults, so the result identifies
        /// a group rather than describing it.
        /// </summary>
        public static PolicyCharGroupVO CreatePolicyCharGroupVO(LocalCharGroupVO localCharGroup)
        {
            PolicyCharGroupVO winClientPolicy = new PolicyCharGroupVO();
            winClientPolicy.CharGroup = new CharGroupVO();
            winClientPolicy.CharGroup.Id = localCharGroup.Id;
            return winClientPolicy;
        }

        /// <summary>
        /// Copies the group's descriptive fields only. The local usage flag and minimum count have
        /// no counterpart on CharGroupVO and are not carried over.
        /// </summary>
        public static CharGroupVO CreateCharGroupVO(LocalCharGroupVO localCharGroup)
        {
            CharGroupVO winClientCharGroupVO = new CharGroupVO();

            winClientCharGroupVO.Id = localCharGroup.Id;
            winClientCharGroupVO.Name = localCharGroup.Name;
            winClientCharGroupVO.Description = localCharGroup.Description;
            winClientCharGroupVO.Characters = localCharGroup.Characters;
            winClientCharGroupVO.IsRegularExpression = localCharGroup.RegularExpresion;

            return winClientCharGroupVO;
        }

        #endregion

        #region WinClient to Local

        /// <summary>
        /// A null policy gives back a newly constructed LocalPasswordPolicyVO with no fields
        /// copied, not null. For a non-null policy, PolicyCharacterGroups must be non-null and
        /// every entry needs a non-null CharGroup.
        /// </summary>
        public static LocalPasswordPolicyVO CreateLocalPasswordPolicyVO(PasswordPolicyVO policy)
        {
            LocalPasswordPolicyVO localPolicy = new LocalPasswordPolicyVO();
            if (policy == null)
            {
                return localPolicy;
            }
            localPolicy.Id = policy.Id;
            localPolicy.ExpirePasswords = policy.ExpirePasswords;
            localPolicy.MaxPasswordAgeInDays = policy.MaxPasswordAgeInDays;
            localPolicy.WarnBeforeExpiration = policy.WarnBeforeExpiration;
            localPolicy.WarnBeforeExpirationInDays = policy.WarnBeforeExpirationInDays;
            localPolicy.NewUsersMustChangePasswordOnFirstServerLogin = policy.NewUsersMustChangePasswordOnFirstServerLogin;
            localPolicy.UsePasswordHistory = policy.UsePasswordHistory;
            localPolicy.PasswordHistoryLength = policy.PasswordHistoryLength;
            localPolicy.UseComplexityRules = policy.UseComplexityRules;
            localPolicy.LockAfterUnsuccessfulLoginAttempts = policy.LockAfterUnsuccessfulLoginAttempts;
            localPolicy.MaxLoginAttemptsCount = policy.MaxLoginAttemptsCount;
            localPolicy.TimeToWaitUntilUnLockInMinutes = policy.TimeToWaitUntilUnLockInMinutes;

            // Every group here is flagged IsUsedInCurrentPolicy, matching the filter
            // CreatePasswordPolicyVO applies in the other direction. RequiredCharacterCount goes
            // back into MinimumCharacterCount, and the groups are appended to whatever
            // CharacterGroups the new object starts with.
            foreach (PolicyCharGroupVO policyCharacterGroup in policy.PolicyCharacterGroups)
            {
                LocalCharGroupVO localCharacterGroup = new LocalCharGroupVO();
                localCharacterGroup.Id = policyCharacterGroup.CharGroup.Id;
                localCharacterGroup.Name = policyCharacterGroup.CharGroup.Name;
                localCharacterGroup.Description = policyCharacterGroup.CharGroup.Description;
                localCharacterGroup.Characters = policyCharacterGroup.CharGroup.Characters;
                localCharacterGroup.IsUsedInCurrentPolicy = true;
                localCharacterGroup.MinimumCharacterCount = policyCharacterGroup.RequiredCharacterCount;
                localCharacterGroup.RegularExpresion = policyCharacterGroup.CharGroup.IsRegularExpression;
                localPolicy.CharacterGroups.Add(localCharacterGroup);
            }
            return localPolicy;
        }

        /// <summary>
        /// IsUsedInCurrentPolicy and MinimumCharacterCount are not set, so the result carries only
        /// the group definition and not its role in a policy. charGroup must be non-null.
        /// </summary>
        public static LocalCharGroupVO CreateLocalCharGroupVO(CharGroupVO charGroup)
        {
            LocalCharGroupVO localCharGroup = new LocalCharGroupVO(){Id = charGroup.Id,Name = charGroup.Name,Description = charGroup.Description,Characters = charGroup.Characters,RegularExpresion = charGroup.IsRegularExpression};
            return localCharGroup;
        }

        #endregion
    }
}
