namespace Welvolor.SalesDataProcessor.Service.Providers.Providers.CZ.Phoenix
{
    using System.Xml.Serialization;

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    public partial class results {
        
        private resultsResult[] resultField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("result")]
        public resultsResult[] result {
            get {
                return this.resultField;
            }
            set {
                this.resultField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public partial class resultsResult {
        
        private string ocField;
        
        private int kodField;
        
        private string nazevField;
        
        private string suklField;
        
        private string eanField;
        
        private string skupinaField;
        
        private string mjField;
        
        private decimal dphField;
        
        private int cispartField;
        
        private string jmenoField;
        
        private string icoField;
        
        private int typField;
        
        private string uliceField;
        
        private string mestoField;
        
        private string pscField;
        
        private string retField;
        
        private decimal mnozstviField;
        
        private decimal ncenaField;
        
        private decimal pcenaField;
        
        private System.DateTime datumField;
        
        /// <remarks/>
        public string oc {
            get {
                return this.ocField;
            }
            set {
                this.ocField = value;
            }
        }

        public int kod
        {
            get
            {
                return this.kodField;
            }
            set
            {
                this.kodField = value;
            }
        }

        /// <remarks/>
        public string nazev {
            get {
                return this.nazevField;
            }
            set {
                this.nazevField = value;
            }
        }

        public string sukl
        {
            get
            {
                return this.suklField;
            }
            set
            {
                this.suklField = value;
            }
        }

        public string ean
        {
            get
            {
                return this.eanField;
            }
            set
            {
                this.eanField = value;
            }
        }
        
        /// <remarks/>
        public string skupina {
            get {
                return this.skupinaField;
            }
            set {
                this.skupinaField = value;
            }
        }
        
        /// <remarks/>
        public string mj {
            get {
                return this.mjField;
            }
            set {
                this.mjField = value;
            }
        }
        
        /// <remarks/>
        public decimal dph {
            get {
                return this.dphField;
            }
            set {
                this.dphField = value;
            }
        }
        
        /// <remarks/>
        public int cispart {
            get {
                return this.cispartField;
            }
            set {
                this.cispartField = value;
            }
        }
        
        /// <remarks/>
        public string jmeno {
            get {
                return this.jmenoField;
            }
            set {
                this.jmenoField = value;
            }
        }
        
        /// <remarks/>
        public string ico {
            get {
                return this.icoField;
            }
            set {
                this.icoField = value;
            }
        }
        
        /// <remarks/>
        public int typ {
            get {
                return this.typField;
            }
            set {
                this.typField = value;
            }
        }
        
        /// <remarks/>
        public string ulice {
            get {
                return this.uliceField;
            }
            set {
                this.uliceField = value;
            }
        }
        
        /// <remarks/>
        public string mesto {
            get {
                return this.mestoField;
            }
            set {
                this.mestoField = value;
            }
        }
        
        /// <remarks/>
        public string psc {
            get {
                return this.pscField;
            }
            set {
                this.pscField = value;
            }
        }
        
        /// <remarks/>
        public string ret {
            get {
                return this.retField;
            }
            set {
                this.retField = value;
            }
        }
        
        /// <remarks/>
        public decimal mnozstvi {
            get {
                return this.mnozstviField;
            }
            set {
                this.mnozstviField = value;
            }
        }
        
        /// <remarks/>
        public decimal ncena {
            get {
                return this.ncenaField;
            }
            set {
                this.ncenaField = value;
            }
        }
        
        /// <remarks/>
        public decimal pcena {
            get {
                return this.pcenaField;
            }
            set {
                this.pcenaField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="date")]
        public System.DateTime datum {
            get {
                return this.datumField;
            }
            set {
                this.datumField = value;
            }
        }
    }
}
