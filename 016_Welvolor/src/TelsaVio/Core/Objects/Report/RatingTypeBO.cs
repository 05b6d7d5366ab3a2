/*
 * Narrows the inherited TypeBO lookups to the rating group and hides the base Values, getList and
 * find with rating-typed versions.
 */
using System;
using System.Collections;
using TelsaVio.Data.Sql.Report;
using TelsaVio.Core.Values.Report;
using TelsaVio.Core.Values;

namespace TelsaVio.Core.Objects.Report
{
    public class RatingTypeBO : TypeBO, IBusinessObject
    {
        private RatingTypeVO _vo;
        public RatingTypeBO() { }
        public RatingTypeBO(RatingTypeVO pVo) { _vo = pVo == null ? new RatingTypeVO() : pVo; }

        /// <summary>
        /// Because this hides rather than overrides, code holding a TypeBO reference reads the base
        /// Values, not this object's _vo.
        /// </summary>
        public new RatingTypeVO Values { get { if (_vo == null) _vo = new RatingTypeVO(); return _vo; } set { _vo = value; } }
        public IValueObject ValuesVO { get { return Values; } }

        public new ArrayList getList() { return getList(TypeVO.TypeGroup.Rating); }
        public new RatingTypeVO find(Guid pId0023) { return (RatingTypeVO)find(pId0023, TypeVO.TypeGroup.Rating); }
    }
}
