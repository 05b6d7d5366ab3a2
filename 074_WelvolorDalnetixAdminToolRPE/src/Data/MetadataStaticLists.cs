/*
 * Holds five lists of request-engine metadata rows (application entity elements, SQL entities,
 * parameter mappings, modification script templates and validation script templates) and builds
 * dictionary indexes over them for lookups. The shared instance is loaded lazily through
 * RequestData.MetadataStaticListsRetrieve. The constructor builds every index once, and all
 * getters read only those indexes. Lookups differ on a miss: application entity lookups throw
 * InvalidOperationException, single-row SQL entity, mapping and validation lookups return null,
 * and list lookups return an empty list. Duplicate ids in the single-key id indexes make
 * construction fail.
 */
using Welvolor.Dalnetix.AdminTool.RPE.Serialization;
using Serilog;
using System;
using System.Collections.Generic;

namespace Welvolor.Dalnetix.AdminTool.RPE.Data;

public class MetadataStaticLists : CachedLists
{

    /// <summary>
    /// Logger tied to this class; the index builders write a Debug entry for each row they add.
    /// </summary>
    private static readonly ILogger Log = Serilog.Log.ForContext<MetadataStaticLists>();

    /// <summary>
    /// Null until the first successful read of Instance; after that, every caller gets the same
    /// object.
    /// </summary>
    private static MetadataStaticLists instance;

    public static MetadataStaticLists Instance
    {
        get
        {
            // Every read takes the lock, so only one thread can run the retrieval. If the
            // retrieval returns null, the field stays null and the next read tries again.
            lock (typeof(MetadataStaticLists))
            {
                if (instance == null)
                {
                    instance = RequestData.MetadataStaticListsRetrieve();
                }
            }
            return instance;
        }
    }

    /// <summary>
    /// Indexes below are filled only by RebuildIndexes from the five lists and are not changed by
    /// any getter.
    /// </summary>
    private Dictionary<int, AppEntityElementRow> appEntityElementByIdIndex;
    private Dictionary<Type, AppEntityElementRow> appEntityElementByObjectTypeIndex;
    private Dictionary<int, SqlEntityRow> sqlEntityByIdIndex;
    /// <summary>
    /// Three-level key: application entity element id, then change type id, then the data version
    /// string, leading to one SqlEntityRow.
    /// </summary>
    private Dictionary<int, Dictionary<int, Dictionary<string, SqlEntityRow>>> sqlEntityByAppEntityElementIdAndChangeTypeIdAndDataVersionIndex;
    /// <summary>
    /// Keyed by SQL entity id and then by SqlName. Mapping rows with an empty SqlName are not
    /// indexed.
    /// </summary>
    private Dictionary<int, Dictionary<string, SqlEntityParamMappingRow>> sqlEntityParamMappingBySqlEntityIdAndSqlNameIndex;
    private Dictionary<int, List<ModificationScriptTemplateRow>> modificationScriptTemplatesBySqlEntityIdIndex;
    private Dictionary<int, ValidationScriptTemplateRow> validationScriptTemplateByIdIndex;
    private Dictionary<int, List<ValidationScriptTemplateRow>> validationScriptTemplatesBySqlEntityIdIndex;

    /// <summary>
    /// Source lists the indexes are built from. The properties are get-only, but the lists
    /// themselves are not copied.
    /// </summary>
    private List<AppEntityElementRow> AppEntityElements { get; }
    private List<SqlEntityRow> SqlEntities { get; }
    private List<SqlEntityParamMappingRow> SqlEntityParamMappings { get; }
    private List<ModificationScriptTemplateRow> ModificationScriptTemplates { get; }
    private List<ValidationScriptTemplateRow> ValidationScriptTemplates { get; }

    public MetadataStaticLists(
        List<AppEntityElementRow> appEntityElements,
        List<SqlEntityRow> sqlEntities,
        List<SqlEntityParamMappingRow> sqlEntityParamMappings,
        List<ModificationScriptTemplateRow> modificationScriptTemplates,
        List<ValidationScriptTemplateRow> validationScriptTemplates)
    {
        // A null argument becomes an empty list, so the index builders can iterate without null
        // checks and the indexes simply come out empty.
        this.AppEntityElements = appEntityElements ?? [];
        this.SqlEntities = sqlEntities ?? [];
        this.SqlEntityParamMappings = sqlEntityParamMappings ?? [];
        this.ModificationScriptTemplates = modificationScriptTemplates ?? [];
        this.ValidationScriptTemplates = validationScriptTemplates ?? [];
        // Must run after all five lists are assigned, because each builder reads them.
        RebuildIndexes();
    }

    /// <summary>
    /// Each builder reads only the source lists and not another index, so the order of these
    /// assignments does not matter.
    /// </summary>
    private void RebuildIndexes()
    {
        this.appEntityElementByIdIndex = CreateAppEntityElementByIdIndex();
        this.appEntityElementByObjectTypeIndex = CreateAppEntityElementByObjectTypeIndex();
        this.sqlEntityByIdIndex = CreateSqlEntityByIdIndex();
        this.sqlEntityByAppEntityElementIdAndChangeTypeIdAndDataVersionIndex = CreateSqlEntityByAppEntityElementIdAndChangeTypeIdAndDataVersionIndex();
        this.sqlEntityParamMappingBySqlEntityIdAndSqlNameIndex = CreateSqlEntityParamMappingBySqlEntityIdAndSqlNameIndex();
        this.modificationScriptTemplatesBySqlEntityIdIndex = CreateModificationScriptTemplatesBySqlEntityIdIndex();
        this.validationScriptTemplateByIdIndex = CreateValidationScriptTemplatesByIdIndex();
        this.validationScriptTemplatesBySqlEntityIdIndex = CreateValidationScriptTemplateBySqlEntityIdIndex();
    }

    private Dictionary<int, AppEntityElementRow> CreateAppEntityElementByIdIndex()
    {
        Dictionary<int, AppEntityElementRow> appEntityElementById = [];
        foreach (var appEntityElement in AppEntityElements)
        {
            Log.Debug("Add {AppEntityElementId}", appEntityElement.AppEntityElementId);
            // Dictionary.Add throws ArgumentException on a repeated key, so two rows with the same
            // AppEntityElementId stop construction.
            appEntityElementById.Add(appEntityElement.AppEntityElementId, appEntityElement);
        }
        return appEntityElementById;
    }

    private Dictionary<Type, AppEntityElementRow> CreateAppEntityElementByObjectTypeIndex()
    {
        Dictionary<Type, AppEntityElementRow> appEntityElementByObjectType = [];
        foreach (var appEntityElement in AppEntityElements)
        {
            // Type.GetType resolves the stored type name and returns null when it cannot be found.
            Type objectType = Type.GetType(appEntityElement.ObjectType);
            if (objectType == null)
            {
                // Rows whose type does not resolve are skipped. They can still be found by id but
                // not by type.
                continue;
            }
            // Checked before Add so the error names the duplicated type string. Two rows with
            // differently written names that resolve to the same Type also end up here.
            if (appEntityElementByObjectType.ContainsKey(objectType))
            {
                throw new Exception($"Type {appEntityElement.ObjectType} is duplicit in the metadata");
            }
            appEntityElementByObjectType.Add(objectType, appEntityElement);
        }
        return appEntityElementByObjectType;
    }

    private Dictionary<int, SqlEntityRow> CreateSqlEntityByIdIndex()
    {
        var sqlEntityById = new Dictionary<int, SqlEntityRow>();
        foreach (var SqlEntity in SqlEntities)
        {
            Log.Debug("add {SqlEntityId}", SqlEntity.SqlEntityId);
            // A repeated SqlEntityId makes Add throw and fails construction.
            sqlEntityById.Add(SqlEntity.SqlEntityId, SqlEntity);
        }
        return sqlEntityById;
    }

    private Dictionary<int, Dictionary<int, Dictionary<string, SqlEntityRow>>> CreateSqlEntityByAppEntityElementIdAndChangeTypeIdAndDataVersionIndex()
    {
        var sqlEntityByAppEntityElementIdAndChangeTypeIdAndDataVersion = new Dictionary<int, Dictionary<int, Dictionary<string, SqlEntityRow>>>();
        foreach (var sqlEntity in SqlEntities)
        {
            Log.Debug("add {AppEntityElementId}, {ChangeTypeId}, {DataVersion}", sqlEntity.AppEntityElementId, sqlEntity.ChangeTypeId, sqlEntity.DataVersion);

            // Passes the three keys in outer-to-inner order, matching the order
            // GetSqlEntitiesByAppEntityElementIdAndChangeTypeIdAndDataVersion walks them.
            AddMultipleValueToIndex(
                sqlEntityByAppEntityElementIdAndChangeTypeIdAndDataVersion,
                sqlEntity.AppEntityElementId,
                sqlEntity.ChangeTypeId,
                sqlEntity.DataVersion,
                sqlEntity
            );
        }
        return sqlEntityByAppEntityElementIdAndChangeTypeIdAndDataVersion;
    }

    public AppEntityElementRow GetAppEntityElementById(int id)
    {
        // A missing id throws rather than returning null, so callers do not need a null check but
        // must pass an existing id.
        if (appEntityElementByIdIndex.ContainsKey(id))
        {
            return appEntityElementByIdIndex[id];
        }
        throw new InvalidOperationException($"Request Process Engine does not contain Application Entity with ID : {id}");
    }

    public AppEntityElementRow GetAppEntityElementByObjectType(Type objectType)
    {
        // Keys are the Type objects resolved at build time. A null objectType makes ContainsKey
        // throw ArgumentNullException.
        if (appEntityElementByObjectTypeIndex.ContainsKey(objectType))
        {
            return appEntityElementByObjectTypeIndex[objectType];
        }
        throw new InvalidOperationException($"Request Process Engine's application entity list does not contain {objectType.Name} object type");
    }

    public SqlEntityRow GetSqlEntityById(int id)
    {
        // Returns null for an unknown id, so callers must check the result.
        if (sqlEntityByIdIndex.ContainsKey(id))
        {
            return sqlEntityByIdIndex[id];
        }
        return null;
    }


    /// <summary>
    /// Walks the three levels in turn and returns null at the first missing key. For example, with
    /// element 5 and change type 2 present but no "1.0" under them, (5, 2, "1.0") gives null. A
    /// null dataVersion throws ArgumentNullException once the first two levels match.
    /// </summary>
    public SqlEntityRow GetSqlEntitiesByAppEntityElementIdAndChangeTypeIdAndDataVersion(int appElementEntityId, int changeTypeId, string dataVersion)
    {
        if (sqlEntityByAppEntityElementIdAndChangeTypeIdAndDataVersionIndex.ContainsKey(appElementEntityId))
        {
            var sqlEntityById = sqlEntityByAppEntityElementIdAndChangeTypeIdAndDataVersionIndex[appElementEntityId];
            if (!sqlEntityById.ContainsKey(changeTypeId))
            {
                return null;
            }
            var sqlEntityByCtID = sqlEntityById[changeTypeId];
            if (!sqlEntityByCtID.ContainsKey(dataVersion))
            {
                return null;
            }
            return sqlEntityByCtID[dataVersion];
        }
        return null;
    }

    private Dictionary<int, Dictionary<string, SqlEntityParamMappingRow>> CreateSqlEntityParamMappingBySqlEntityIdAndSqlNameIndex()
    {
        var sqlEntityParamMappingBySqlEntityIdAndSqlName = new Dictionary<int, Dictionary<string, SqlEntityParamMappingRow>>();

        foreach (var sqlEntityParamMapping in SqlEntityParamMappings)
        {
            // Mappings with a null or empty SqlName are left out, so they can never be found
            // through GetSqlEntityParamMappingBySqlEntityIdAndSqlName.
            if (string.IsNullOrEmpty(sqlEntityParamMapping.SqlName))
            {
                continue;
            }
            Log.Debug("add {SqlEntityId}, {SqlName}", sqlEntityParamMapping.SqlEntityId, sqlEntityParamMapping.SqlName);

            AddMultipleValueToIndex(
                sqlEntityParamMappingBySqlEntityIdAndSqlName,
                sqlEntityParamMapping.SqlEntityId,
                sqlEntityParamMapping.SqlName,
                sqlEntityParamMapping
            );
        }
        return sqlEntityParamMappingBySqlEntityIdAndSqlName;
    }


    private Dictionary<int, List<ModificationScriptTemplateRow>> CreateModificationScriptTemplatesBySqlEntityIdIndex()
    {
        var modificationScriptTemplatesBySqlEntityId = new Dictionary<int, List<ModificationScriptTemplateRow>>();

        foreach (var modificationScriptTemplate in ModificationScriptTemplates)
        {
            Log.Debug("add {modificationScriptTemplate.SqlEntityId}", modificationScriptTemplate.SqlEntityId);

            // Groups templates by SqlEntityId, so one SQL entity can have several templates.
            AddMultipleValueToIndex(
                modificationScriptTemplatesBySqlEntityId,
                modificationScriptTemplate.SqlEntityId,
                modificationScriptTemplate
            );
        }
        return modificationScriptTemplatesBySqlEntityId;
    }

    private Dictionary<int, ValidationScriptTemplateRow> CreateValidationScriptTemplatesByIdIndex()
    {
        var validationScriptTemplateByIdIndex = new Dictionary<int, ValidationScriptTemplateRow>();

        foreach (var validationScriptTemplate in ValidationScriptTemplates)
        {
            Log.Debug("add {ValidationScriptTemplateId}", validationScriptTemplate.ValidationScriptTemplateId);
            // A repeated ValidationScriptTemplateId makes Add throw and fails construction.
            validationScriptTemplateByIdIndex.Add(validationScriptTemplate.ValidationScriptTemplateId, validationScriptTemplate);
        }
        return validationScriptTemplateByIdIndex;
    }

    /// <summary>
    /// Indexes the same validation template list a second time, grouped by SqlEntityId, next to the
    /// by-id index.
    /// </summary>
    private Dictionary<int, List<ValidationScriptTemplateRow>> CreateValidationScriptTemplateBySqlEntityIdIndex()
    {
        var validationScriptTemplatesBySqlEntityId = new Dictionary<int, List<ValidationScriptTemplateRow>>();

        foreach (var validationScriptTemplate in ValidationScriptTemplates)
        {
            Log.Debug("add {validationScriptTemplate.SqlEntityId}", validationScriptTemplate.SqlEntityId);

            AddMultipleValueToIndex(
                validationScriptTemplatesBySqlEntityId,
                validationScriptTemplate.SqlEntityId,
                validationScriptTemplate
            );
        }
        return validationScriptTemplatesBySqlEntityId;
    }



    public SqlEntityParamMappingRow GetSqlEntityParamMappingBySqlEntityIdAndSqlName(int sqlEntityId, string sqlName)
    {
        // Two-level walk, first SQL entity id and then SqlName, returning null when either key is
        // missing.
        if (sqlEntityParamMappingBySqlEntityIdAndSqlNameIndex.ContainsKey(sqlEntityId))
        {
            var sqlEntityParamMappingBySqlName = sqlEntityParamMappingBySqlEntityIdAndSqlNameIndex[sqlEntityId];
            if (!sqlEntityParamMappingBySqlName.ContainsKey(sqlName))
            {
                return null;
            }
            return sqlEntityParamMappingBySqlName[sqlName];
        }
        return null;
    }
    public List<ModificationScriptTemplateRow> GetModificationScriptTemplatesBySqlEntityId(int sqlEntityId)
    {
        // A miss returns a new empty list. A hit returns the list stored in the index, so changes
        // made by the caller show up in later lookups.
        if (!modificationScriptTemplatesBySqlEntityIdIndex.ContainsKey(sqlEntityId))
        {
            return [];
        }
        return modificationScriptTemplatesBySqlEntityIdIndex[sqlEntityId];
    }

    public ValidationScriptTemplateRow GetValidationScriptTemplateById(int id)
    {
        if (!validationScriptTemplateByIdIndex.ContainsKey(id))
        {
            return null;
        }
        return validationScriptTemplateByIdIndex[id];
    }


    public List<ValidationScriptTemplateRow> GetValidationScriptTemplatesBySqlEntityId(int sqlEntityId)
    {
        // Same miss and hit behavior as GetModificationScriptTemplatesBySqlEntityId: a new empty
        // list, or the stored list itself.
        if (!validationScriptTemplatesBySqlEntityIdIndex.ContainsKey(sqlEntityId))
        {
            return [];
        }
        return validationScriptTemplatesBySqlEntityIdIndex[sqlEntityId];
    }

}
