/*
 * Builds presentation settings from an XML manifest and hands out runner and action objects that
 * it creates by reflection and caches. GetConfig reads the clm-app/settings element, resolves each
 * class key through the win-client class-configuration items, and joins the url to the apps
 * directory. GetRunner builds a config, then fetches or creates a runner keyed by presentation id
 * and runner class, and gives it that config and this factory. The runner then calls GetAction,
 * which finds the action config by id and returns an action from a second cache built the same
 * way. Neither cache ever removes an entry.
 */
using Dalnetix.Common.Clm;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace welvolor.dalnetix.Client.Win.App.Forms.Activity.CLM
{
    /// <summary>
    /// bir  clm,gerecinde üretilecek sınıflar,bu factory nin altındadır.
    /// </summary>
    public class ClmFactory:IClmFactory
    {
        /// <summary>
        /// Actions and runners are cached per presentation and class. Presentations that name the
        /// same runner class get separate runner instances.
        /// </summary>
        readonly Dictionary<string, IClmAction> _actions =new Dictionary<string,IClmAction>();
        readonly Dictionary<string, IClmRunner> _runners = new Dictionary<string, IClmRunner>();

        /// <summary>
        /// Action of the presentation with the given action id
        /// </summary>
        /// <param name="config"></param>
        /// <param name="id"></param>
        /// <returns></returns>
        /// 
        public IClmAction GetAction(ClmPresentationConfig config,string id)
        {
            // Ids are compared with ordinal, case-sensitive equality, and the first match wins if
            // the manifest repeats an id. An unknown id yields null rather than an exception.
            var action = config.Actions.FirstOrDefault(x=>x.Id==id);
            if (action == null)
            {
                return null;
            }
            // The key uses the config's presentation id, so the same class under two presentations
            // gives two instances. Two action ids in one presentation that name the same class
            // share one instance.
            return GetOrCreateActions(config.Id, action.ActionClass);

        }
        public ClmPresentationConfig  GetConfig(string presId,string manifest,string clmAppsDirectory)
        {
            // Element returns null for a missing child, so a manifest lacking clm-app, settings,
            // class-configuration or win-client throws a NullReferenceException here. The actions
            // element may be absent, because ParseActions accepts null.
            XElement el = XDocument.Parse(manifest).Element("clm-app").Element("settings");
            XElement acts = el.Element("actions");
            XElement classConfig = el.Element("class-configuration").Element("win-client");
            ClmPresentationConfig config = new ClmPresentationConfig();
            config.Actions = ParseActions(acts, classConfig);
            // runner-class and data-provider-class hold keys, not type names. Each is looked up
            // among the win-client items, and a key with no matching item leaves the class null.
            config.RunnerClass = GetClmClassFromClassConfiguration(classConfig,el.Element("runner-class").Value);
            config.DataProviderClass = GetClmClassFromClassConfiguration(classConfig,el.Element("data-provider-class").Value);
            // Path.Combine returns the second part unchanged when it is rooted. For example,
            // "index.html" under "C:\apps" gives "C:\apps\index.html", but "D:\x.html" stays
            // "D:\x.html".
            config.Url =System.IO.Path.Combine(clmAppsDirectory, el.Element("url").Value);
            var showbarEl = el.Element("show-bar");
            // show-bar is optional and defaults to true. When present, Boolean.Parse accepts only
            // "true" or "false" in any letter case and throws FormatException for anything else.
            if(showbarEl!=null)
            {
                config.ShowBar = Boolean.Parse(showbarEl.Value);
            }
            else
            {
                config.ShowBar = true;
            }
            config.ActivityTypes = ParseActivityTypes(el.Element("activity-types"));
            // The id comes from the caller, not from the manifest, and it forms the cache keys for
            // this presentation's runner and actions.
            config.Id = presId;
            return config;
        }

        /// <summary>
        /// Runner instance for the presentation id
        /// </summary>
        /// <param name="presid"></param>
        /// <returns></returns>
        public IClmRunner GetRunner(string presid)
        {
            var config =GetConfig(presid);
            if (config == null)
            {
                throw new ArgumentNullException("ClmPresentationConfig");
            }
            var runner = GetOrCreateRunner(config.Id, config.RunnerClass);
            // The runner is shared per presentation and class, so each GetRunner call overwrites
            // Config and Factory for every holder of that instance.
            runner.Config = config;
            runner.Factory = this;
            return runner;
        }
        public IClmRunner GetRunner(string clmId, string manifest, string clmAppsDirectory)
        {
            var config = GetConfig(clmId, manifest, clmAppsDirectory);
            // A repeated clmId reuses the cached runner but parses the manifest again, so the
            // runner's Config is replaced with the fresh result on each call.
            var runner = GetOrCreateRunner(config.Id, config.RunnerClass);
            runner.Config = config;
            runner.Factory = this;
            return runner;
        }
        public ClmPresentationConfig GetConfig(string presid)
        {
            throw new NotSupportedException();
        }
        IClmRunner GetOrCreateRunner(string presid, string runnerClass)
        {
            IClmRunner runner;
            var key = GetActionKey(presid, runnerClass);
            if(!this._runners.TryGetValue(key, out runner))
            {
                // Type.GetType needs an assembly-qualified name unless the type lives in the
                // calling assembly or mscorlib. A type that doesn't implement IClmRunner makes the
                // as cast yield null, and that null is stored under the key.
                runner=Activator.CreateInstance(Type.GetType(runnerClass)) as IClmRunner;
                _runners.Add(key, runner);
            }
            return runner;
        }
        IClmAction GetOrCreateActions(string presid,string actionClass)
        {
            IClmAction action;
            if(!_actions.TryGetValue(GetActionKey(presid,actionClass), out action))
            {
                action = Activator.CreateInstance(Type.GetType(actionClass)) as IClmAction;
                _actions.Add(GetActionKey(presid,actionClass), action);
            }
            return action;
        }
        string GetActionKey(string presid,string actionClass)
        {
            // For example, presentation "p1" and class "A.B, Lib" give the key "p1#A.B, Lib".
            return presid + "#" + actionClass;
        }
        List<ClmActionConfig> ParseActions(XElement acts,XElement classConfig)
        {
            var actionConfigs = new List<ClmActionConfig>();
            if(acts!=null)
            {
                // Each action element needs class, is-initial-action and id children, or the Value
                // read throws. is-initial-action must also parse as a boolean.
                foreach (XElement levelElement in acts.Elements("action").ToList())
                {
                    ClmActionConfig action = new ClmActionConfig();
                    action.ActionClass = GetClmClassFromClassConfiguration(classConfig, levelElement.Element("class").Value) ;
                    action.IsInitialAction = Boolean.Parse(levelElement.Element("is-initial-action").Value);
                    action.Id=levelElement.Element("id").Value;
                    actionConfigs.Add(action);
                    
                }
            }
            return actionConfigs;

        }
        List<string>ParseActivityTypes(XElement acttypes)
        {
            var list = new List<String>();
            if(acttypes!=null)
            {
                // Each key child becomes one activity type, in document order. A missing
                // activity-types element yields an empty list.
                list =acttypes.Elements("key").ToList().Select(x => x.Value).ToList();
            }
            return list;
        }
        string GetClmClassFromClassConfiguration(XElement config,string key)
        {
            if (config != null)
            {
                foreach (XElement item in config.Elements("item").ToList())
                {
                    // Keys match case-insensitively and the first matching item wins. Every item
                    // scanned before the match must have a key child.
                    if(key.Equals(item.Element("key").Value,StringComparison.OrdinalIgnoreCase))
                    {
                        return item.Element("class").Value;
                    }
                }
            }
            return null;

        }
    }
}
