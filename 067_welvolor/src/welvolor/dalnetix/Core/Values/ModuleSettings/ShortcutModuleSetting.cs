/*
 * Builds a map from key-combination strings to shortcut actions out of the shortcut settings XML.
 * Hotkeys triggers Initialize on first access and then returns the cached dictionary. Initialize
 * reads each element's keys, type, target, method and parameter children into a ShortcutAction.
 * GetActionType turns the type text into ShortcutActionType, with Unknown for anything it cannot
 * parse.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace welvolor.dalnetix.Core.Values.ModuleSettings
{
    public class ShortcutModuleSetting : ModuleSettingVO
    {
        public override string SettingsKey {get {return "SHORTCUTS";}}


        private Dictionary<string, ShortcutAction> _hotkeys;
        public Dictionary<string, ShortcutAction> Hotkeys { get { if (_hotkeys == null) {Initialize();} return _hotkeys; } }

        private void Initialize()
        {
            _hotkeys = new Dictionary<string,ShortcutAction>();

            // Walks every descendant element at any depth; elements without a "keys" attribute are
            // skipped.
            foreach (var element in Data.Root.Descendants())
            {
                var keys = GetValue(element.Attribute("keys"));
                // The first element to claim a keys string wins, so later duplicates are ignored
                // instead of making Add throw.
                if (keys == null || _hotkeys.ContainsKey(keys)) continue; // no keys specified or keys already assigned to some action

                var acType = GetValue(element.Attribute("type"));
                var target = GetValue(element.Attribute("target"));
                var method = GetValue(element.Attribute("method"));
                var parametersElement = element.Element("parameters");
                // Each parameter element must carry "key" and "value" attributes, and a repeated
                // key makes ToDictionary throw.
                var parameters = parametersElement == null ? new Dictionary<string, string>() : parametersElement.Descendants().Cast<XElement>().Select(keyEl => keyEl)
                        .ToDictionary(e => e.Attribute("key").Value, e => e.Attribute("value").Value);
                
                var action = new ShortcutAction()
                                {
                                    Parameters = parameters,
                                    Target = string.IsNullOrEmpty(target) ? null : Type.GetType(target),
                                    Type = GetActionType(acType),
                                    AppCommanderMethod = method
                                };

                _hotkeys.Add(keys, action);
            }
        }

        private static ShortcutActionType GetActionType(string type)
        {
            try
            {
                // Enum.Parse is case-sensitive here; a null type throws ArgumentNullException,
                // which is an ArgumentException and so also maps to Unknown.
                return (ShortcutActionType)Enum.Parse(typeof(ShortcutActionType), type);
            }
            catch (ArgumentException)
            {
                return ShortcutActionType.Unknown;
            }
        }

        public enum ShortcutActionType { Unknown, FormShow, FormShowDialog }

        public class ShortcutAction
        {
            public string AppCommanderMethod { get; set; }
            public ShortcutActionType Type { get; set; }
            public Type Target { get; set; }
            public Dictionary<string, string> Parameters { get; set; }
        } 

        private static string GetValue(XAttribute attr)
        {
            return attr != null ? attr.Value : null;
        }
    }
}
