/*
 * Builds a tag index from the tag settings once and keeps it in the cache under "db_tags". Each
 * distinct tag name becomes one element shared by every object that carries it, so searches filter
 * objects by tag, and Select returns that shared element.
 */
using Dalnetix.Cache.Service.Contract;
using Dalnetix.Common.Service.Contract.Settings;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

namespace Dalnetix.Templates.Tag;

public class TagEngine
{
    private readonly ICacheService cache;
    private readonly TagStore tagstore;

    public TagEngine(ICacheService cache, TagStore tagStore)
    {
        this.cache = cache;
        tagstore = tagStore;
    }

    protected List<TaggedObject> store
    {
        get
        {
            return cache.Get<List<TaggedObject>>("db_tags");
        }
        set
        {
            cache.Add(value, "db_tags");
        }
    }

    /// <summary>
    /// The filter is deferred, but the list is taken from the cache now; the two- and three-tag
    /// overloads narrow this result, so every given tag must be present.
    /// </summary>
    public IEnumerable<TaggedObject> Search(string tag1)
    {
        EnsureInitialized();
        return store.Where(x => x.HasTag(tag1));
    }

    public IEnumerable<TaggedObject> Search(string tag1, string tag2)
    {
        return Search(tag1).Where(x => x.HasTag(tag2));
    }

    public IEnumerable<TaggedObject> Search(string tag1, string tag2, string tag3)
    {
        return Search(tag1, tag2).Where(x => x.HasTag(tag3));
    }
    public TagElement Select(string tag)
    {
        EnsureInitialized();
        return store.FirstOrDefault(x => x.HasTag(tag)).Describe().First(x => x.Is(tag));
    }

    private void EnsureInitialized()
    {
        if (store == null)
        {
            List<TagSettings> dbt = tagstore.Load();

            var tds = new HashSet<TagElement>();
            var dbts = new List<TaggedObject>();
            foreach (TagSettings tt in dbt)
            {
                TaggedObject dbto = new TaggedObject(tt.Id, tt.Name);
                foreach (string tg in tt.Tags)
                {
                    TagElement dbte = new TagElement(tg);
                    // Reusing the element already in the set keeps one element per name. For
                    // example, settings A with [x, y] and B with [X] give a single element x
                    // listing A and B.
                    if (tds.Contains(dbte))
                        dbte = tds.First(x => x.Equals(dbte));
                    else
                        tds.Add(dbte);
                    dbte.Add(dbto);
                }
                dbts.Add(dbto);
            }

            store = dbts;
        }
    }
}
