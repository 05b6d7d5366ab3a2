/*
 * Value object for a pack, bundling Atc4 and Atc5 TypeVO references, a product type, a molecule
 * and a manufacturer with the Sukl and Pack strings.
 */
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Core.Values
{
    public class ImsPackVO: BaseVO
    {
        public TypeVO Atc4 { get; set; }
        public TypeVO Atc5 { get; set; }
        public TypeVO ImsProduct { get; set; }
        public MoleculeVO Molecule { get; set; }
        public ManufacturerVO Manufacturer { get; set; }
        public string Sukl { get; set; }
        public string Pack { get; set; }
    }
}
