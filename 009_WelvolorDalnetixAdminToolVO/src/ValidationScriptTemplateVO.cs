/*
 * Describes one validation-script template tied to a SQL entity and a change type: the script
 * text, texts for the pass and fail outcomes, a severity, a flag and an execute-first option.
 * Properties other than ExecuteFirst are virtual over protected fields and start null.
 * ExecuteFirst is a plain auto-property that starts false.
 */
using System;

namespace Welvolor.Dalnetix.AdminTool.VO
{
    /// <summary>
    /// Model class for table ValidationScriptTemplate.
    /// </summary>
    [Serializable]
    public class ValidationScriptTemplateVO : _BaseVO
    {
        protected Int32? _Id;

        /// <summary>
        /// Shares the SqlEntityVO instance rather than holding a key, so edits to the entity are
        /// visible through every template that references it.
        /// </summary>
        protected SqlEntityVO _SqlEntity;

        /// <summary>
        /// Null means no change type is set.
        /// </summary>
        protected ChangeTypeVO _ChangeType;

        protected String _Name;

        protected String _Description;

        /// <summary>
        /// Held as raw text; this class neither runs nor checks it.
        /// </summary>
        protected String _Script;

        protected String _ResultTextOk;

        protected String _ResultTextFail;

        /// <summary>
        /// Stored as a string, so no ordering or allowed values are enforced here.
        /// </summary>
        protected String _Severity;

        protected String _Flag;

        #region Properties

        public virtual Int32? Id
        {
            get { return this._Id; }
            set
            {
                this._Id = value;
            }
        }

        public virtual SqlEntityVO SqlEntity
        {
            get { return this._SqlEntity; }
            set
            {
                this._SqlEntity = value;
            }
        }

        public virtual ChangeTypeVO ChangeType
        {
            get { return this._ChangeType; }
            set
            {
                this._ChangeType = value;
            }
        }

        public virtual String Name
        {
            get { return this._Name; }
            set
            {
                this._Name = value;
            }
        }

        public virtual String Description
        {
            get { return this._Description; }
            set
            {
                this._Description = value;
            }
        }

        public virtual String Script
        {
            get { return this._Script; }
            set
            {
                this._Script = value;
            }
        }

        public virtual String ResultTextOk
        {
            get { return this._ResultTextOk; }
            set
            {
                this._ResultTextOk = value;
            }
        }

        public virtual String ResultTextFail
        {
            get { return this._ResultTextFail; }
            set
            {
                this._ResultTextFail = value;
            }
        }

        public virtual String Severity
        {
            get { return this._Severity; }
            set
            {
                this._Severity = value;
            }
        }

        public virtual String Flag
        {
            get { return this._Flag; }
            set
            {
                this._Flag = value;
            }
        }

        /// <summary>
        /// Declared without a virtual modifier or backing field, so subclasses cannot override it
        /// the way they can the other properties.
        /// </summary>
        public bool ExecuteFirst { get; set; }

        #endregion

        #region Constructors

        public ValidationScriptTemplateVO() : base()
        {

        }

        /// <summary>
        /// Assigns _Id directly, bypassing the virtual Id setter.
        /// </summary>
        public ValidationScriptTemplateVO(Int32? pId) : base()
        {
            this._Id = pId;
        }

        #endregion
    }
}
