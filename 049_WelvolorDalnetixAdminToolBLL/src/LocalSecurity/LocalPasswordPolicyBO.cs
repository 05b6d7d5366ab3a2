/*
 * Connects the admin tool's local password-policy and character-group objects to the core
 * PasswordPolicyBO, converting in both directions through LocalSecurityVOFactory. Reading reloads
 * the current policy, converts it, then appends each known character group that the policy does
 * not already contain, so callers see one list with all groups. Saving converts back, stores the
 * policy under the user from CreateChangeUser, then removes the policy links of groups flagged as
 * not used. Every method rethrows any failure as a BusinessException carrying the original message
 * and inner exception.
 */
using System;

using Welvolor.Dalnetix.AdminTool.VO.LocalSecurity;

using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;
using Welvolor.Dalnetix.AdminTool.BLL.Factories;

namespace Welvolor.Dalnetix.AdminTool.BLL.LocalSecurity
{
    public class LocalPasswordPolicyBO :BaseBO
    {
        /// <summary>
        /// Backing field for Instance, created on the first read of that property and reused after
        /// that.
        /// </summary>
        private static LocalPasswordPolicyBO instance;

        public static LocalPasswordPolicyBO Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new LocalPasswordPolicyBO();
                }
                return LocalPasswordPolicyBO.instance;
            }
        }

        /// <summary>
        /// Private, so Instance is the only way to get an object; it is needed only for
        /// SaveCurrentPasswordPolicy, the one instance method.
        /// </summary>
        private LocalPasswordPolicyBO() { }

        public static LocalPasswordPolicyVO GetCurrentPasswordPolicy()
        {
            try
            {
                PasswordPolicyBO lPWPolicyBO = PasswordPolicyBO.CurrentPasswordPolicy;
                // Refreshes the policy's values before conversion; when no current policy exists
                // the null-conditional skips the reload and the factory receives null values.
                lPWPolicyBO?.reload();
                LocalPasswordPolicyVO returnVO = LocalSecurityVOFactory.CreateLocalPasswordPolicyVO(lPWPolicyBO?.Values);
                // Merges all known groups into the result: if the policy holds groups A and B and
                // the full list is A, B, C, then A and B keep their policy entries and only C is
                // appended at the end.
                foreach (LocalCharGroupVO locCharGroupVO in GetCharGroupList())
                {
                    if (!IsCharGroupInPolicy(locCharGroupVO,returnVO))
                    {
                        returnVO.CharacterGroups.Add(locCharGroupVO);
                    }
                }
                return returnVO;
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }

        public void SaveCurrentPasswordPolicy(LocalPasswordPolicyVO localPolicy)
        {
            try
            {
                PasswordPolicyVO VOtoSave = LocalSecurityVOFactory.CreatePasswordPolicyVO(localPolicy);
                UserVO lChangeUser = CreateChangeUser();

                // Takes the current policy, or a new one when none exists, so the save below
                // always has an object to write to.
                PasswordPolicyBO currentPolicyBO = PasswordPolicyBO.CurrentPasswordPolicyOrCreateNew;
                currentPolicyBO.Values = VOtoSave;
                // The policy is saved before the group links are removed, and each removal below
                // points at the same VOtoSave.
                currentPolicyBO.save(lChangeUser);

                // Each group whose IsUsedInCurrentPolicy is false has its link to this policy
                // deleted; the other groups get no separate write here.
                foreach (LocalCharGroupVO charGroup in localPolicy.CharacterGroups)
                {
                    if (charGroup.IsUsedInCurrentPolicy == false)
                    {
                        PolicyCharGroupVO pcg = LocalSecurityVOFactory.CreatePolicyCharGroupVO(charGroup);
                        pcg.PasswordPolicy = VOtoSave;
                        PasswordPolicyBO.deletePolicyCharGroup(pcg, lChangeUser);
                    }
                }
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }

        /// <summary>
        /// Converts the local group to a core CharGroupVO and saves it under the current change
        /// user.
        /// </summary>
        public static void saveCharGroup(LocalCharGroupVO localCharGroup)
        {
            try
            {
                CharGroupVO charGroupToSave = LocalSecurityVOFactory.CreateCharGroupVO(localCharGroup);
                UserVO user = CreateChangeUser();
                PasswordPolicyBO.saveCharGroup(charGroupToSave, user);
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }

        /// <summary>
        /// Converts the local group and deletes it under the current change user, with the same
        /// conversion as saveCharGroup.
        /// </summary>
        public static void deleteCharGroup(LocalCharGroupVO localCharGroup)
        {
            try
            {
                CharGroupVO charGroupToDelete = LocalSecurityVOFactory.CreateCharGroupVO(localCharGroup);
                UserVO user = CreateChangeUser();
                PasswordPolicyBO.deleteCharGroup(charGroupToDelete, user);
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }

        /// <summary>
        /// Builds the local list by converting each core group in the order
        /// PasswordPolicyBO.GetCharGroupList returns them.
        /// </summary>
        public static LocalCharGroupVOCollection GetCharGroupList()
        {
            try
            {
                LocalCharGroupVOCollection charGroupCollection = new LocalCharGroupVOCollection();
                foreach (CharGroupVO charGroupVO in PasswordPolicyBO.GetCharGroupList())
                {
                    charGroupCollection.Add(LocalSecurityVOFactory.CreateLocalCharGroupVO(charGroupVO));
                }
                return charGroupCollection;
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }
        /// <summary>
        /// Matches by Id through Equals; a null policy or one with no groups gives false without
        /// looping.
        /// </summary>
        private static bool IsCharGroupInPolicy(LocalCharGroupVO charGroup, LocalPasswordPolicyVO policy)
        {
            try
            {
                if (policy==null || policy.CharacterGroups.Count == 0)
                {
                    return false;
                }
                foreach (LocalCharGroupVO group in policy.CharacterGroups)
                {
                    if (group.Id.Equals(charGroup.Id))
                    {
                        return true;
                    }
                }
                return false;
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }
    }
}
