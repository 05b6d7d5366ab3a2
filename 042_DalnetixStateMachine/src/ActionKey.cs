namespace Dalnetix.StateMachine
{
    using System.Collections.Generic;

    /// <summary>The action key.</summary>
    public class ActionKey
    {
        #region Constructors and Destructors

        /// <summary>Initializes a new instance of the <see cref="ActionKey"/> class. 
        /// Initializes a new instance of the ActionKey class.</summary>
        public ActionKey()
        {
            this.Params = new List<string>();
        }

        /// <summary>Initializes a new instance of the <see cref="ActionKey"/> class. Initializes a new instance of the
        ///     ActionKey class.</summary>
        /// <param name="key">The key.</param>
        /// <param name="par">The par.</param>
        public ActionKey(string key, string par)
            : this()
        {
            this.Key = key;
            // An empty parameter is not stored, so HasParams stays false for "key:".
            if (!string.IsNullOrEmpty(par))
            {
                this.AddParam(par);
            }
        }

        #endregion

        #region Public Properties

        /// <summary>Gets or sets the key.</summary>
        public string Key { get; set; }

        /// <summary>Gets or sets the params.</summary>
        protected IList<string> Params { get; set; }

        #endregion

        #region Public Methods and Operators

        /// <summary>The add param.</summary>
        /// <param name="p">The p.</param>
        public void AddParam(string p)
        {
            this.Params.Add(p);
        }

        /// <summary>The get params.</summary>
        /// <returns>The <see cref="IList"/>.</returns>
        public IList<string> GetParams()
        {
            return this.Params;
        }

        /// <summary>Gets a value indicating whether has params.</summary>
        public bool HasParams => this.Params.Count > 0;

        /// <summary>Gets the first param.</summary>
        public string FirstParam => this.Params[0];

        /// <summary>The parse.</summary>
        /// <param name="act">The act.</param>
        /// <returns>The <see cref="IList"/>.</returns>
        public static IList<ActionKey> Parse(string act)
        {
            // Format "key:param|key:param"; empty segments are dropped, text after a second colon
            // is ignored, and a null string throws.
            var ks = act.Split('|', System.StringSplitOptions.RemoveEmptyEntries);

            IList<ActionKey> l = new List<ActionKey>();

            foreach(var k in ks)
            {
                var pl = k.Split(':');
                var key = pl[0];
                string par = null;
                if (pl.Length > 1)
                {
                    par = pl[1];
                }

                l.Add(new ActionKey(key, par));
            }

            return l;
        }

        #endregion
    }
}
