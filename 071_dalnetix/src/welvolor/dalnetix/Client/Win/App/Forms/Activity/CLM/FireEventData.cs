/*
 * Holds one event sent from page script, parsed from JSON of the form {name, data}.
 */
using Newtonsoft.Json.Linq;

namespace welvolor.dalnetix.Client.Win.App.Forms.Activity.CLM
{
    public class FireEventData
    {
        public string Name
        {
            get;
            set;
        }
        public JObject Data
        {
            get;
            set;
        }
        public string JsonData
        {
            get;
            set;
        }

        public FireEventData()
        {
        }
        public FireEventData(string Json)
        {
            //Json={"name": event namei,data={} jsonobj}
            JObject jobj = JObject.Parse(Json);
            this.Name = jobj["name"].ToString();
            // The as cast gives null when data is absent or isn't a JSON object, and JsonData is
            // then null too.
            Data = jobj["data"] as JObject;
            this.JsonData = Data?.ToString();
        }
    }
}
