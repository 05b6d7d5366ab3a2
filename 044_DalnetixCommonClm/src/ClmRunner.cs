using System;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;

namespace Dalnetix.Common.Clm
{
    public class ClmPresentationConfig
    {
        public string Id { get; set; }                  //Id of the Presentation
        public string Configuration { get; set; }

        public string DataProviderClass { get; set; }

        public string RunnerClass { get; set; }
        public bool ShowBar { get; set; }

        /// <summary>
        /// Url, Data and Type are virtual, so a derived config can supply its own values.
        /// </summary>
        public virtual string Url { get; set; }
        public virtual string Data { get; set; }
        public virtual string Type { get; set; }
        public System.Collections.Generic.IList<ClmActionConfig> Actions { get; set; }
        public System.Collections.Generic.IList<string> ActivityTypes { get; set; }
    }

    public class ClmActionConfig
    {
        public string Id { get; set; }
        public bool IsInitialAction { get; set; }
        public string ActionClass { get; set; }
    }

    public class EventData
    {
        public string Name { get; set; }
        public JObject Data { get; set; }
        public string JsonData { get; set; }
        /// <summary>
        /// Leaves Name, Data and JsonData null so callers can set them one by one.
        /// </summary>
        public EventData() { }
        /// <summary>
        /// Parses a JSON text that holds a top-level "name" value and an "event" object, e.g.
        /// {"name":"tap","event":{"x":1}} gives Name "tap" and Data {"x":1}.
        /// </summary>
        public EventData(string Json)
        {
            var response = JObject.Parse(Json);

            // A missing "name" key yields null here, so ToString throws and no EventData is built.
            this.Name = response["name"].ToString();

            // The cast throws if "event" is present but not a JSON object; if "event" is absent,
            // Data is null and the next line throws.
            this.Data = (JObject)response["event"];

            // JsonData is Data written back out by Json.NET, so its text can differ from the input
            // in spacing and layout.
            this.JsonData = this.Data.ToString();
        }
    }

    public interface IClmAction
    {
        string Id { get; set; }
        bool IsInitial { get; set; }
        /// <summary>
        /// Each action gets the runner and its context, so it can use the runner's view and factory
        /// while it runs.
        /// </summary>
        Task<Object> Execute(string name, JObject data, IClmRunner runner, IClmContext context);
    }

    public interface IClmFactory
    {
        ClmPresentationConfig GetConfig(string presid, string manifest, string clmappsdirectory);
        IClmRunner GetRunner(string clmid, string manifest, string clmappsdirectory);
        IClmRunner GetRunner(string presid);
        IClmAction GetAction(ClmPresentationConfig config, string id);        
    }

    public interface IClmRunner
    {
        IClmViewAdapter ClmView { get; set; }
        ClmPresentationConfig Config { get; set; }
        IClmFactory Factory { get; set; }

        IClmContext GetContext();
        void Initialize(IClmContext context, Action cleanupcallback);
        void Run();
        Task<Object> ExecuteAction(string id, JObject data);
        void CleanUp();
    }

    public interface IClmViewAdapter
    {
        /// <summary>
        /// Listeners receive events as EventData, the same type the JSON constructor above builds.
        /// </summary>
        void AttachEventListener(Action<EventData> act);
        void RemoveEventListener();
        void FireEvent(string name, Object data);
        string Execute(string what);
        string Execute(string what, object[] args);
        Task<bool> Load(string url);
        void Close();
    }
}
