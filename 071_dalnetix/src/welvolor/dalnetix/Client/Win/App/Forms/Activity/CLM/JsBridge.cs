/*
 * Connects page script to .NET. Script defines Mt.App.fireEvent, which packs a name and data into
 * JSON and passes it to window.external.CallFromExternal. CallFromExternal parses that JSON into
 * FireEventData and raises EventFired for subscribers.
 */
using System.Runtime.InteropServices;
using System.Security.Permissions;

namespace welvolor.dalnetix.Client.Win.App.Forms.Activity.CLM
{
    /// <summary>
    /// Html sayjda js in manifest deki eventlk için çağırdığı method
    /// </summary>
    public class JsBridge
    {
    #pragma warning disable 108,114

        /// <summary>
        /// The bridge_ functions only forward to setClmValues and getClmValues, which the page
        /// itself must define.
        /// </summary>
        public static readonly string Script = @"
                function bridge_setClmValues(data){
                  this.setClmValues(data);
                }

                function bridge_getClmValues(){
                  return this.getClmValues();
                }

                var Mt=
                {
                  App:{
                    fireEvent : function(name, data){
    
                      var res = {
                              name : name,
                              data: data
                            }
                      var jsonData = JSON.stringify(res);
                      window.external.CallFromExternal(jsonData);
                    }
                  }
                }";
    
    #pragma warning restore 108,114

         /// <summary>
         /// ComVisible lets the browser's scripting host reach this method through window.external.
         /// The JSON must have the shape fireEvent builds, or FireEventData's parsing throws before
         /// any subscriber runs.
         /// </summary>
         [ComVisible(true)]
         [PermissionSet(SecurityAction.Demand, Name = "FullTrust")] 
         public void CallFromExternal(string jsonData)
        {
            FireEventData data = new FireEventData(jsonData);
            OnEventFired(data);

        }

        public delegate void EventFiredHandler(FireEventData eventdata);
        public event EventFiredHandler EventFired;

        /// <summary>
        /// js  in tetiklediği event modele basıyor
        /// </summary>
        /// <param name="e"></param>
        public void OnEventFired(FireEventData e)
        {
            if (EventFired != null)
            {
                EventFired(e);
            }
        }
    }
}
