/*
 * Runs one presentation. It holds the context and cleanup callback given to Initialize, listens to
 * the view adapter for events, and turns each event and each initial action into a call through
 * Factory.GetAction. Initialize sets the view to null, so ClmView must be assigned after it.
 * Config and Factory must be set before Run or any event, because ExecuteAction reads both.
 */
using System;
using System.Threading.Tasks;
using Dalnetix.Common.Clm;
using Newtonsoft.Json.Linq;

namespace welvolor.dalnetix.Client.Win.App.Forms.Activity.CLM
{
    /// <summary>
    /// herbir clm nesnesi için çalışır bu altındaki actionlar yazdırlıdır ve manifest te verilir
    /// </summary>
    public class ClmWebViewRunner:IClmRunner
    {
        IClmContext _context;
        IClmViewAdapter _view;
        Action _cleanup;

        public void CleanUp()
        {
            UnregisterEvents();
            // UnregisterEvents and Close both use the view, so CleanUp needs ClmView to be set.
            // The cleanup callback runs last, after the view is closed.
            _view.Close();
            if (_cleanup!=null)
            {
                _cleanup();
            }
        }

        public IClmViewAdapter ClmView
        { 
            get { return _view; }
            set
            {
                _view = value;
                // Assigning a view attaches OnEventFired to it. Assigning null only drops the
                // reference and detaches nothing.
                if(_view!=null)
                {
                    RegisterEvents();
                }
            }
        }

        public ClmPresentationConfig Config
        {
            get;
            set;
        }

        public System.Threading.Tasks.Task<object> ExecuteAction(string id, Newtonsoft.Json.Linq.JObject data)
        {
           
            // Returns the action's task, or null when Config has no action with this id, so
            // callers check for null before awaiting.
            var act = this.Factory.GetAction(this.Config, id);
            if (act!=null)
            {
                return act.Execute(id, data, this, this.GetContext()); 
            }
            return null;
        }

        public IClmFactory Factory
        {
            get;
            set;
        }

        public IClmContext GetContext()
        {
            return _context;
        }

        public void Initialize(IClmContext context, Action cleanupCallback)
        {
            _context = context;
            _view = null;
            _cleanup = cleanupCallback;
        }

        public void Run()
        {
           
            ExecuteInitActions();
        }

        void RegisterEvents()
        {
            this.ClmView.AttachEventListener(OnEventFired);
        }

        void UnregisterEvents()
        {
            this.ClmView.RemoveEventListener();
        }

        void OnEventFired(EventData obj)
        {
            this.ExecuteAction(obj.Name, obj.Data);
        }

        void ExecuteInitActions()
        {
            if (this.Config!=null)
            {
                // Initial actions run in manifest order with null data. Their tasks are not
                // awaited, so asynchronous actions can overlap.
                foreach (var action in Config.Actions)
                {
                    if (action.IsInitialAction)
                    {
                        this.ExecuteAction(action.Id, null);
                    }
                }
            }
        }
    }
}
