using System.Collections.Generic;
using System.Data;
using TelsaVio.Core.Values;
using TelsaVio.Core.Objects;
using welvolor.dalnetix.Core.Values.SearchConfig;
using welvolor.dalnetix.Data.Sql;
using welvolor.dalnetix.Data.Sql.SearchConfig;

namespace welvolor.dalnetix.Core.Objects.SearchConfig
{
    /// <summary>
    /// Provides all business operations on user search config value object.
    /// </summary>
    public class SearchConfigUserBO
    {
        private SearchConfigUserVO _vo;
        private SearchConfigBO _configBO = null;
        
        public SearchConfigUserVO Values
        {
            get { return _vo; }
            set { _vo = value; }
        }

        /// <summary>
        /// Created lazily from Values.Config on first access and then cached, so later replacing
        /// Values leaves it pointing at the old config.
        /// </summary>
        public SearchConfigBO ConfigBO
        {
            get
            {
                if (_configBO == null)
                {
                    _configBO = new SearchConfigBO(Values.Config);
                }
                return _configBO;
            }
        }
        

        /// <summary>
        /// Creates a new instance of SearchConfigUserBO
        /// </summary>
        public SearchConfigUserBO()
        {

        }

        public SearchConfigUserBO(SearchConfigUserVO pVo)
        {
            Values = pVo;
        }

        /// <summary>
        /// Loads both the user record and its config, and only when Values is not yet marked
        /// loaded.
        /// </summary>
        public void ensureLoaded()
        {
            if (!Values.IsLoaded)
                Load();
        }

        public bool Save(UserVO pChangeUser)
        {
            return Save(pChangeUser, true);
        }
        /// <summary>
        /// Saves configuration and configuration collector into DB. 
        /// </summary>	
        /// <returns>True/False.</returns>
        public bool Save(UserVO pChangeUser, bool saveConfig)
        {
            bool result = true;
            if (saveConfig)
            {
                if (Values.Config.Type == null)
                {
                    Values.Config.Type = SearchConfigTypeBO.getItemByKey(
                        SearchConfigVO.mapConfigKeyToStr(Values.Config.CfgKey));                        
                }

                result = ConfigBO.Save(pChangeUser);
            }
            if (result)
            {
                result = SearchConfigUserDO.Instance.Save(Values, pChangeUser);
            }
            return result;
        }

        /// <summary>
        /// Synchronously save search config user
        /// </summary>
        public static bool SyncSave(SearchConfigUserVO pVO)
        {
            return SearchConfigUserDO.Instance.SyncSave(pVO);
        }

        /// <summary>
        /// Synchronously save search config user
        /// </summary>
        public static bool SyncSave(DataRow pData)
        {
            return SearchConfigUserDO.Instance.SyncSave(pData);
        }

        /// <summary>
        /// Deletes user configuration.
        /// </summary>	
        /// <returns>True/False.</returns>	 
        public bool Delete(UserVO pChangeUser)
        {
            return Delete(pChangeUser, false);
        }

        /// <summary>
        /// The config deletion result is ignored; the return value reflects only the user record
        /// deletion.
        /// </summary>
        public bool Delete(UserVO pChangeUser, bool deleteConfig)
        {
            if(deleteConfig)
            {
                ConfigBO.Delete(pChangeUser);
            }
            return SearchConfigUserDO.Instance.delete(Values, pChangeUser);
        }

        /// <summary>
        /// Searches for user search config based on userId and configId. 
        /// </summary>
        /// <returns>True if search config found, false otherwise</returns>
        public bool Load()
        {
            return Load(true);
        }
        /// <summary>
        /// Returns false when the user record is not found, and then the config is not loaded even
        /// if loadConfig is true.
        /// </summary>
        public bool Load(bool loadConfig)
        {
            if (SearchConfigUserDO.Instance.Find(Values))
            {
                if (loadConfig)
                {
                    // The config is loaded directly through SearchConfigDO and does not go through
                    // the cached ConfigBO.
                    return SearchConfigDO.Instance.Find(Values.Config, false);
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns all user configs for specified cofnig (user.config.Key)
        /// </summary>
        public List<SearchConfigUserVO> findByConfig(SearchConfigVO pVO)
        {
            return SearchConfigUserDO.Instance.findByConfig(pVO);
        }

        // Returns all users configurations
        public static IEnumerable<SearchConfigUserVO> List()
        {
            return SearchConfigUserDO.Instance.List();
        }
    }
}
