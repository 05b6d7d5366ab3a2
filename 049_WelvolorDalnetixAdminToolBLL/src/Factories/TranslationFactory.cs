/*
 * Copies translation entries from the Core layer's TranslationVO into the admin tool's
 * TranslationVO, either into a new object or onto an existing one.
 */
namespace Welvolor.Dalnetix.AdminTool.BLL.Factories
{
    public class TranslationFactory
    {
        /// <summary>
        /// Builds an empty VO and fills it through SetupTranslation, so both paths copy the same
        /// fields.
        /// </summary>
        public static VO.TranslationVO CreateTranslation(welvolor.dalnetix.Core.Values.TranslationVO winClientTranslation)
        {
            VO.TranslationVO translation = new VO.TranslationVO();
            SetupTranslation(translation, winClientTranslation);

            return translation;
        }

        /// <summary>
        /// Overwrites Id, Key, Language and Value on the given target and leaves its other members
        /// unchanged. Both arguments are dereferenced, so neither may be null.
        /// </summary>
        public static void  SetupTranslation(VO.TranslationVO translation, welvolor.dalnetix.Core.Values.TranslationVO winClientTranslation)
        {
            translation.Id = winClientTranslation.Id;
            translation.Key = winClientTranslation.Key;
            translation.Language = winClientTranslation.Language;
            translation.Value = winClientTranslation.Value;
        }
    }
}
