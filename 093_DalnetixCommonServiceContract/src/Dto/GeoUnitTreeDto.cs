/*
 * Three geographic units, at root, parent and child level, grouped under one id. Each reference
 * may be null.
 */
using Dalnetix.Core.Dto;

namespace Dalnetix.Common.Service.Contract.Dto
{
    public class GeoUnitTreeDto : ObjectWithIdDto
    {
        #region PROPERTIES
        public GeoUnitDto Root { get; set; }
        public GeoUnitDto Parent { get; set; }
        public GeoUnitDto Child { get; set; }
        #endregion
    }
}
