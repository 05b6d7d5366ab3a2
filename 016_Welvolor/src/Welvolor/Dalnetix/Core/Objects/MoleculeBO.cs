/*
 * Business object for molecules that adds nothing to the base CRUD behavior.
 */
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;

using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Data.Sql;

namespace welvolor.dalnetix.Core.Objects
{
    public class MoleculeBO : BaseBO<MoleculeVO, MoleculeDO>
    {
        public MoleculeBO() : base() { }

		public MoleculeBO(MoleculeVO values) : base(values) { }
    }
}
