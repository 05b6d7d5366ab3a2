/*
 * Maps the template entity, which holds a name, a dynamic flag and a note, and points to two type
 * rows for its type and its state. It owns four child collections keyed by its own id column, and
 * each collection loads by a separate select when it is first read.
 */
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.GrossToNet.Domain;

namespace Dalnetix.GrossToNet.Dao.Mapping
{
    public class G2NTemplateMapping : BaseMap<G2NTemplate>
    {
        public G2NTemplateMapping()
            : base(670, Cluster.VersionId_3, true, true)
        {
            Table("`T0670_G2N_TEMPLATE`");
            Schema("dbo");
            
            References(x => x.Type).Class(typeof (DramerexType)).Column(      "ID_0023_TYPE").Fetch.Select();
            
            Map(x => x.Name, 	 	 "NAME_0670"); 	
            
       		Map(x => x.IsDynamic, 	 "ISDYNAMIC_0670");
            Map(x => x.Note, 		 "NOTE_0670");
       	    
            // Inverse leaves the foreign key to each child's own Template reference, so adding an
            // item only to this bag writes no key. Bags keep no order and allow duplicates.
            HasMany(x => x.Items).KeyColumn("ID_0670_TEMPLATE").Inverse().Fetch.Select().AsBag();
            HasMany(x => x.Privileges).KeyColumn("ID_0670_TEMPLATE").Inverse().Fetch.Select().AsBag();
            HasMany(x => x.Chains).KeyColumn("ID_0670_TEMPLATE").Inverse().Fetch.Select().AsBag();
            HasMany(x => x.Boundaries).KeyColumn("ID_0670_TEMPLATE").Inverse().Fetch.Select().AsBag();
            
            // State and Type both reference DramerexType, through separate columns.
            References(x => x.State).Class(typeof(DramerexType)).Column("ID_0023_STATE").Fetch.Select();
        }
    }
}
