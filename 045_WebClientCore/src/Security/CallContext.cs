namespace WebClient.Core.Security
{
    using System.Collections.Generic;
    using System.Security.Principal;
    using System.Threading;

    /// <summary>
    /// Summary description for CallContext.
    /// </summary>
    public static class CallContext
    {
        /// <summary>
        /// AsyncLocal gives each async flow its own dictionary, so per-request values follow awaits
        /// but do not leak between concurrent requests.
        /// </summary>
        private static AsyncLocal<Dictionary<string, object>> state = new AsyncLocal<Dictionary<string,object>>();

        /// <summary>
        /// Set Session state.
        /// </summary>
        /// <param name="name"></param>
        /// <param name="data"></param>
        public static void SetData(string name, object data)
        {
            // The dictionary is created lazily in the current flow. A child flow that starts
            // before this point will not see it.
            if (state.Value == null)
                state.Value = new Dictionary<string, object>();
            state.Value[name] = data;
        }

        /// <summary>
        /// Get session state.
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public static object GetData(string name)
        {
            // Unknown names and a flow with no dictionary both return null rather than throwing.
            if (state.Value != null && state.Value.ContainsKey(name))
                return state.Value[name];
            return null;
        }
    }
}
