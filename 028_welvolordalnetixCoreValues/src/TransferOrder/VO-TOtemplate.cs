/*
 * Two plain holders of strings: SearchColumnTranslation pairs a key and a value with a language,
 * and HideControl ties a control name and a role override to an FSM type key. Each constructor
 * copies its arguments unchanged, and every property stays settable afterwards.
 */
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Core.Values.TransferOrder
{
    public class SearchColumnTranslation
    {
        public SearchColumnTranslation(string key, string value, string language)
        {
            this.Key = key;
            this.Value = value;
            this.Language = language;
        }

        public string Key { get; set; }
        public string Value { get; set; }
        public string Language { get; set; }
    }

    public class HideControl
    {
        public HideControl(string fsmTypeKey, string controlName, string overrideRoleDefinition)
        {
            this.FSMTypeKey = fsmTypeKey;
            this.ControlName = controlName;
            this.OverrideRoleDefinition = overrideRoleDefinition;
        }

        public string FSMTypeKey { get; set; }
        public string ControlName { get; set; }
        public string OverrideRoleDefinition { get; set; }
    }
}
