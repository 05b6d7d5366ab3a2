/*
 * Mapped group box with a name and a key. Its visibility rules sit in Visibility, and the fields
 * it holds are reached through CoFieldGroupBox link rows in FieldGroupboxes.
 */
using System.Collections.Generic;
using Dalnetix.Core.Domain;

namespace Dalnetix.Contract.Dao.Contract.Domain
{
    public class CoGroupBox : BaseObject
    {
        public CoGroupBox()
        {
            BeTypeNumber = 3112;
        }

        public virtual IList<CoGroupBoxVisibility> Visibility { get; set; }

        public virtual string Name { get; set; }

        public virtual string Key { get; set; }

        public virtual IList<CoFieldGroupBox> FieldGroupboxes { get; set; }
    }
}
