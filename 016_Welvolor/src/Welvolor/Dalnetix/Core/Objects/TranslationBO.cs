/*
 * Holds one TranslationVO and forwards saving, lookup and listing to the TranslationDO singleton.
 * Apart from Values and ValuesVO, the instance methods act on the value objects they receive, not
 * on the held one.
 */
using System.Collections.Generic;
using System.Linq;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Data.Sql;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Core.Objects
{
    /// <summary>
    /// Business object for Translation.
    /// </summary>
    public class TranslationBO : IBusinessObject
    {
        private TranslationVO _vo = new TranslationVO();

        public TranslationVO Values
        {
            get { return _vo; }
            set { _vo = value; }
        }

        public IValueObject ValuesVO { get { return _vo; } }

        public TranslationBO()
        {
        }

        public TranslationBO(TranslationVO pVO)
        {
            _vo = pVO ?? new TranslationVO();
        }

        public bool SyncSave(TranslationVO pTranslation)
        {
            return TranslationDO.Instance.SyncSave(pTranslation);
        }

        /// <summary>
        /// When TranslationDO.Find reports success, the same instance passed in is returned;
        /// otherwise null is returned, so callers test for null.
        /// </summary>
        public TranslationVO? Find(TranslationVO pTranslation)
        {
            if (TranslationDO.Instance.Find(pTranslation))
                return pTranslation;
            else
                return null;
        }

        public List<TranslationVO> List()
        {
            // ToList builds a new list, so the caller can change it without affecting the sequence
            // the DO returned.
            return TranslationDO.Instance.List().ToList();
        }

        /// <summary>
        /// Dohvaća prijevode za određeni detalj aktivnosti.
        /// </summary>
        /// <param name="pVO">Detalj aktivnosti.</param>
        public static List<TranslationVO> ListForActivityDetail(ActivityTypeDetailVO pVO)
        {
            // pVO must not be null, since its Id is read directly.
            return TranslationDO.Instance.GetListForActivityDetail(pVO.Id);
        }
    }
}
