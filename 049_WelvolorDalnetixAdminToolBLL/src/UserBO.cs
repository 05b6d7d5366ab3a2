/*
 * Business-layer access to users through one shared instance, created on first use, that delegates
 * to UserDO and LicenseDO and rewraps exceptions as BusinessException with the same message. On
 * read, the stored password hash moves into HashedPassword and Password is replaced by a mask.
 * Save reverses this: a mask keeps the stored hash, and any other value is hashed. Save then
 * stamps the audit fields and brings the user's license record into line with what is attached.
 * Login and ChangePassword hash plain-text input the same way before it reaches the data layer.
 */
using Welvolor.Dalnetix.AdminTool.Common.Utils;
using System;
using System.Collections.Generic;
using Welvolor.Dalnetix.AdminTool.BLL;
using Welvolor.Dalnetix.AdminTool.DAL;
using Welvolor.Dalnetix.AdminTool.RPE.Providers;
using Welvolor.Dalnetix.AdminTool.VO;

namespace Welvolor.Dalnetix.AdminTool.BLL
{
    public class UserBO
    {
        /// <summary>
        /// Mask placed in Password on every read; Save treats receiving exactly this value as
        /// "password not changed".
        /// </summary>
        private const string EMPTY_PASSWORD_STRING = "********";

        private static UserBO _instance;

        /// <summary>
        /// Built on first access; the protected constructor keeps outside callers from creating
        /// other instances.
        /// </summary>
        public static UserBO Instance
        {
            get
            {
                if (_instance == null)
                    _instance = new UserBO();

                return _instance;
            }
        }

        protected UserBO()
        {
        }

        public List<UserVO> Find(UserVO pUser)
        {
            try
            {
                return UserDO.Instance.FindByData(pUser);
            }
            catch (Exception exc)
            {
                throw new BusinessException(exc.Message, exc);
            }
        }

        public UserVO FindById(int? id)
        {
            try
            {
                UserVO user = UserDO.Instance.FindById(id);

                // Keeps the stored hash so Save can write it back while Password still holds the
                // mask.
                user.HashedPassword = user.Password;
                user.Password = EMPTY_PASSWORD_STRING; //should not show real password to users screen

                return user;
            }
            catch (Exception exc)
            {
                throw new BusinessException(exc.Message, exc);
            }
        }

        public List<UserVO> List()
        {
            try
            {
                List<UserVO> lUsers = UserDO.Instance.List();

                // Licenses are loaded once and matched in memory by UserId; List.Find yields the
                // first match or null, so a user with no license gets a null License.
                List<ATLicenseVO> lLicenses = LicenseDO.Instance.List();
                foreach (UserVO user in lUsers)
                {
                    user.HashedPassword = user.Password;
                    user.Password = EMPTY_PASSWORD_STRING; //should not show real password to users screen
                    user.License = lLicenses.Find(l => (l.UserId == user.Id));
                }

                return lUsers;
            }
            catch (Exception exc)
            {
                throw new BusinessException(exc.Message, exc);
            }
        }

        public void Save(UserVO user)
        {
            try
            {
                //if password is empty_string then use hashedpassword value, else hash the password
                if (user.Password == EMPTY_PASSWORD_STRING)
                    user.Password = user.HashedPassword;
                else
                    user.Password = CryptographyHelper.GetHashedText(user.Password);

                // Add fields are set only for a new user; change fields are set on every save.
                if (user.Id == null)
                {
                    user.AddUser = UserIdentity.GetUserName();
                    user.AddDate = DateTime.Now;
                }
                user.ChangeUser = UserIdentity.GetUserName();
                user.ChangeDate = DateTime.Now;

                // The user is saved before the license step, which reads user.Id.Value as the
                // license owner.
                UserDO.Instance.Save(user);

                //save license for user if license is defined
                ATLicenseVO userLicense = LicenseDO.Instance.FindForUser(user.Id.Value);
                if (user.License != null)
                {
                    // Gives the attached license the Id of the user's stored license, if one
                    // exists.
                    if (userLicense != null)
                        user.License.Id = userLicense.Id;

                    user.License.UserId = user.Id.Value;
                    LicenseDO.Instance.Save(user.License);
                }
                else
                {
                    // With no license attached, any stored license for the user is deleted, so
                    // clearing License removes it.
                    if (userLicense != null)
                        LicenseDO.Instance.Delete(userLicense.Id.Value);
                }
            }
            catch (Exception exc)
            {
                throw new BusinessException(exc.Message, exc);
            }
        }

        public UserVO Login(string username, string password)
        {
            try
            {
                // Uses the same hash as Save, so the data layer receives a hash comparable to
                // stored passwords.
                password = CryptographyHelper.GetHashedText(password);

                int? userId = UserDO.Instance.Login(username, password);

                UserVO user = null;

                // A null id means no match, and the method returns null instead of throwing; a
                // found user goes through FindById, so its Password comes back masked.
                if (userId != null)
                    user = this.FindById(userId.Value);

                return user;
            }
            catch (Exception exc)
            {
                throw new BusinessException(exc.Message, exc);
            }
        }

        public void ChangePassword(UserVO user, string oldPassword, string newPassword)
        {
            try
            {
                // Both values are hashed with the helper Save uses before the data layer receives
                // them.
                oldPassword = CryptographyHelper.GetHashedText(oldPassword);
                newPassword = CryptographyHelper.GetHashedText(newPassword);

                UserDO.Instance.ChangePassword(user, oldPassword, newPassword);
            }
            catch (Exception exc)
            {
                throw new BusinessException(exc.Message, exc);
            }
        }

        /// <summary>
        /// Gets date of first opened(active) activity for user
        /// </summary>
        /// <param name="userId"></param>
        /// <returns></returns>
        public DateTime GetFODForUser(Guid userId)
        {
            // Unlike the other methods, exceptions here pass through without a BusinessException
            // wrapper.
            return TelsaVio.Data.Sql.ActivityDO.Instance.GetFODForUser(userId);
        }
    }
}
