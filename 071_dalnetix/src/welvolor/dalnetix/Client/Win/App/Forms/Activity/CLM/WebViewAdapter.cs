/*
 * Connects a CLM page hosted in a WinForms WebBrowser to the CLM runner. Calls from the runner
 * become InvokeScript calls on the page. Page events arrive through a JsBridge exposed as the
 * scripting object and go to a single handler. Loading and firing events from this side throw
 * NotSupportedException.
 */
using Dalnetix.Common.Clm;
using System;
using System.Threading.Tasks;
using System.Windows.Controls;
using System.Windows.Forms;

namespace welvolor.dalnetix.Client.Win.App.Forms.Activity.CLM
{
    public class WebViewAdapter : IClmViewAdapter
    {
        private IClmView webView;
        private JsBridge bridge = new JsBridge();
        private Action<EventData> eventhandler;
        private Action close;
        public WebViewAdapter(IClmView view, Action close)
        {
            webView = view;
            this.close = close;
            // Assigned before any script runs, so the page can reach the bridge via
            // window.external.
            webView.WebBrowser.ObjectForScripting = bridge;
        }

        /// <summary>
        /// Only one handler is kept. Events reaching OnEventFired are passed to it.
        /// </summary>
        public void AttachEventListener(Action<EventData> act)
        {
            this.eventhandler = act;
            bridge.EventFired += OnEventFired;
        }

        public void RemoveEventListener()
        {
            bridge.EventFired -= OnEventFired;
        }

        public void Close()
        {
            close();
        }

        public string Execute(string what)
        {
            return Execute(what, null);
        }

        public string Execute(string what, object[] args)
        {
            // The script's result is turned into a string, and null stays null. InitAction relies
            // on this when it checks the template id read from bridge_getClmValues.
            var result = webView.WebBrowser.Document.InvokeScript(what, args);
            return result == null ? null : result.ToString();
        }

        public void FireEvent(string name, object data)
        {
            throw new NotSupportedException();
        }

        public Task<bool> Load(string url)
        {
            throw new NotSupportedException();
        }

        void OnEventFired(FireEventData eventdata)
        {
            eventhandler(new EventData() { Name = eventdata.Name, Data = eventdata.Data, JsonData = eventdata.JsonData });
        }
    }
}
