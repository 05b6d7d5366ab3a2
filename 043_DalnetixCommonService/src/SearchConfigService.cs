/*
 * Reads, lists, saves and deletes search configurations whose payload is JSON, base64-encoded
 * inside a <config> XML element. Serialize and Deserialize convert between the DTO and the
 * entity's XML Data and must stay symmetric. The non-generic read, save and delete accept only
 * mobile search configs or SearchCriteriaDto and throw NotImplementedException otherwise. Save and
 * delete refuse read-only entities, save links the config to the current user, and delete removes
 * those links.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Service.Contract;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Core.Dao;
using System.Xml.Linq;
using System.Xml.Serialization;
using Dalnetix.Common.Dto.Helper;
using Dalnetix.Common.Service.Contract.Settings;
using Dalnetix.Security.Service.Contract;
using Newtonsoft.Json;
using Spring.Util;
using System.IO;
using System.Text;
using Dalnetix.Core.Domain;

namespace Dalnetix.Common.Service
{
    public class SearchConfigService : ISearchConfigService
    {
        private readonly ISearchConfigDao _searchConfigDao;
        private readonly IUserSearchConfigDao _userSearchConfigDao;
        private readonly ISecurityService _securityService;
        private readonly IOrgUnitSearchConfigDao _orgUnitSearchConfigDao;

        public SearchConfigService(ISearchConfigDao searchConfigDao, IUserSearchConfigDao userSearchConfigDao, ISecurityService securityService, IOrgUnitSearchConfigDao orgUnitSearchConfigDao)
        {
            _searchConfigDao = searchConfigDao;
            _userSearchConfigDao = userSearchConfigDao;
            _securityService = securityService;
            _orgUnitSearchConfigDao = orgUnitSearchConfigDao;
        }

        /// <summary>
        /// Unlike the non-generic overload, this returns the payload as stored, with no type check
        /// and without filling Name, Description or an empty Id from the entity.
        /// </summary>
        [Spring.Transaction.Interceptor.Transaction]
        public T GetSearchConfig<T>(Guid id, Guid? ownerid = default(Guid?)) where T : SearchConfigBase
        {
            var config = _searchConfigDao.Find(id);
            AssertUtils.ArgumentNotNull(config, "Config");
            return Deserialize<T>(config);
        }

        [Spring.Transaction.Interceptor.Transaction(ReadOnly = true)]
        public SearchConfigBase GetSearchConfig(Guid id)
        {
            var config = _searchConfigDao.Find(id);
            AssertUtils.ArgumentNotNull(config, "Config");
            // The entity is authoritative for Name and Description, and its row id fills an empty
            // payload Id, so a payload saved without an id still comes back addressable.
            if (config.Type.Id == ET.SearchConfigTypes.MobileSearchConfig.Id)
            {
                var deserialized = Deserialize<SearchCriteriaDto>(config);
                if (deserialized.Id == Guid.Empty)
                {
                    deserialized.Id = id;
                }

                deserialized.Name = config.Caption;
                deserialized.Description = config.Description;
                deserialized.EnsureDefaults();
                return deserialized;
            }

            throw new NotImplementedException();
        }

        [Spring.Transaction.Interceptor.Transaction]
        public IList<SearchConfigBase> ListSearchConfigs(Guid targetid, Guid type, DateTime? dateTime = default(DateTime?))
        {
            // Each entity from ListByUserId becomes a DTO through CreateDto.
            return _searchConfigDao.ListByUserId(targetid, type, dateTime).Select(x => x.CreateDto()).ToList();
        }

        [Spring.Transaction.Interceptor.Transaction(ReadOnly = true)]
        public IList<SearchConfigBase> ListSearchConfigsByOrgUnit(IEnumerable<Guid> orgunitids, Guid type, DateTime? dateTime = default(DateTime?))
        {
            return _searchConfigDao.ListByOrgUnit(orgunitids, type, dateTime).Select(x => x.CreateDto()).ToList();
        }

        [Spring.Transaction.Interceptor.Transaction]
        public SearchConfigBase SaveConfig(SearchConfigBase config)
        {
            // An id that is not found creates a new entity typed by config.TypeId; an existing one
            // is updated in place, and only a ReadOnly value of true blocks the update.
            var entity = _searchConfigDao.Find(config.Id);
            if (entity == null)
            {
                entity = new Common.Domain.SearchConfig
                {
                    Type = new Common.Domain.DramerexType(config.TypeId)
                };
            }
            else
            {
                if (entity.ReadOnly == true)
                    throw new Exception("Cannot edit read only config");
            }

            entity.Caption = config.Name;
            entity.Description = config.Description;
            // Defaults are filled before serializing so the stored payload carries them; any other
            // DTO type throws before anything is saved.
            if (config is SearchCriteriaDto c)
            {
                c.EnsureDefaults();
                XDocument xDoc = Serialize<SearchCriteriaDto>(c);
                entity.Data = xDoc;
            }
            else
            {
                throw new NotImplementedException();
            }

            // Save must precede StoreUserRel because the relation references the saved entity; its
            // id is copied back so a new config returns with its stored id.
            var sc = _searchConfigDao.Save(entity);
            StoreUserRel(sc, _securityService.CurrentUser.Id);
            config.Id = sc.Id;
            return config;
        }

        /// <summary>
        /// Reuses an active relation between the config and the user if one exists, otherwise
        /// creates one, so repeated saves by one user do not add a second relation.
        /// </summary>
        private void StoreUserRel(Common.Domain.SearchConfig scd, Guid currentUserId)
        {
            // check if there is already an existing user relation
            var userScd = _userSearchConfigDao.GetActive().Where(x => x.SearchConfig.Id == scd.Id && x.User.Id == currentUserId).FirstOrDefault();
            if (userScd == null)
            {
                userScd = new Common.Domain.UserSearchConfig();
                userScd.SearchConfig = scd;
                userScd.User = new Common.Domain.User(currentUserId);
            }

            _userSearchConfigDao.Save(userScd);
        }

        [Spring.Transaction.Interceptor.Transaction]
        public bool DeleteConfig(Guid id)
        {
            var entity = _searchConfigDao.Find(id);
            AssertUtils.ArgumentNotNull(entity, "Not found!");
            // Type and read-only checks run before any deletion, so a rejected call leaves the
            // config and its user relations untouched.
            var type = entity.Type.Id;
            if (type != ET.SearchConfigTypes.MobileSearchConfig?.Id)
                throw new NotImplementedException();
            if (entity.ReadOnly == true)
                throw new Exception("Cannot delete read only config");

            _searchConfigDao.Delete(entity);
            _userSearchConfigDao.DeleteAll(entity.Id);
            return true;
        }

        private T Deserialize<T>(Domain.SearchConfig config)
            where T : SearchConfigBase
        {
            // The root is turned back into text and read by XmlSerializer into
            // SerializationWrapper, whose Value holds base64 of UTF-8 JSON that is decoded into T.
            var xml = config.Data.Root.ToString();
            using (var ms = new MemoryStream(Encoding.UTF8.GetBytes(xml)))
            {
                var sr = new XmlSerializer(
                    typeof(SerializationWrapper), new XmlRootAttribute("config"));
                var cfg = (SerializationWrapper)sr.Deserialize(ms);
                return JsonConvert.DeserializeObject<T>(Encoding.UTF8.GetString(Convert.FromBase64String(cfg.Value)));
            }
        }

        private XDocument Serialize<T>(T config)
            where T : SearchConfigBase
        {
            var sc = new SerializationWrapper();
            var sr = new XmlSerializer(
                    typeof(SerializationWrapper), new XmlRootAttribute("config"));
            // Mirror of Deserialize: JSON, then UTF-8 bytes, then base64 stored in Value under a
            // <config> root.
            var jsonString = Newtonsoft.Json.JsonConvert.SerializeObject(config, new JsonSerializerSettings { ReferenceLoopHandling = ReferenceLoopHandling.Serialize });
            sc.Value = Convert.ToBase64String(Encoding.UTF8.GetBytes(jsonString));
            string xml;
            using (MemoryStream ms = new MemoryStream())
            {
                sr.Serialize(ms, sc);
                xml = Encoding.UTF8.GetString(ms.ToArray());
            }

            return XDocument.Parse(xml);
        }

        /// <summary>
        /// XmlSerializer needs a public type with a public parameterless constructor; Value becomes
        /// a child element of the &lt;config&gt; root.
        /// </summary>
        public class SerializationWrapper
        {
            public SerializationWrapper()
            {
            }

            public string Value { get; set; }
        }
    }
}
