/*
 * Join object that pairs a TranslationVO with an ActivityTypeDetailVO. It has only a parameterless
 * constructor and no logic; ActivityTypeDetailVO keeps a list of these in TranslationAssignments.
 */
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Core.Values
{
    public class ActivityTypeDetailTranslationVO : BaseVO
    {
        #region Properties
        public TranslationVO Translation
        {
            get { return _Translation; }
            set { _Translation = value; }
        }

        public ActivityTypeDetailVO ActivityTypeDetail
        {
            get { return _ActivityTypeDetail; }
            set { _ActivityTypeDetail = value; }
        }
        #endregion Properties

        #region Construcors
        public ActivityTypeDetailTranslationVO()
        {
        }
        #endregion Construcors

        #region Member variables

        private TranslationVO _Translation;
        private ActivityTypeDetailVO _ActivityTypeDetail;


        #endregion Member variables
    }
}
