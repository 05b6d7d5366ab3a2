/*
 * Wraps a rating value object, creating an empty one lazily when none was supplied, and forwards
 * lookup, save and delete to the shared RatingDO instance.
 */
using System;
using TelsaVio.Data.Sql.Report;
using TelsaVio.Core.Values;
using TelsaVio.Core.Values.Report;

namespace TelsaVio.Core.Objects.Report
{
    public class RatingBO : IBusinessObject
    {
        private RatingVO _vo;

        public RatingBO() { }
        public RatingBO(RatingVO pVo) { _vo = pVo == null ? new RatingVO() : pVo; }



        #region INTERFACE IMPLEMENTATION

        public RatingVO Values { get { if (_vo == null) _vo = new RatingVO(); return _vo; } set { _vo = value; } }
        public IValueObject ValuesVO { get { return Values; } }

        #endregion

        #region BO METHODS

        /// <summary>
        /// The id is written into Values before the lookup, so it stays set there even when find
        /// returns false.
        /// </summary>
        public bool find(Guid pId) { Values.Id = pId; return RatingDO.Instance.find(Values); }
        public bool saveUnique(string pLoginName) { return RatingDO.Instance.saveUnique(Values, pLoginName); }
        public bool delete(string pLoginName) { return RatingDO.Instance.delete(Values, pLoginName); }

        #endregion
    }
}
