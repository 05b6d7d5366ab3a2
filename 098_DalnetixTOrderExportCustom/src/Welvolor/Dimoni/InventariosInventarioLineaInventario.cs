using System;
using System.Xml.Serialization;

namespace Welvolor.Dimoni 
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class InventariosInventarioLineaInventario {
        
        private string almacenField;
        
        private string articuloField;
        
        private InventariosInventarioLineaInventarioPartida_Serie partida_SerieField;
        
        private double ecoTeorField;
        
        private double ecoRealField;
        
        private double maniTeorField;
        
        private double maniRealField;
        
        private string claveInventarioField;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Almacen {
            get {
                return this.almacenField;
            }
            set {
                this.almacenField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Articulo {
            get {
                return this.articuloField;
            }
            set {
                this.articuloField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public InventariosInventarioLineaInventarioPartida_Serie Partida_Serie {
            get {
                return this.partida_SerieField;
            }
            set {
                this.partida_SerieField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public double EcoTeor {
            get {
                return this.ecoTeorField;
            }
            set {
                this.ecoTeorField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public double EcoReal {
            get {
                return this.ecoRealField;
            }
            set {
                this.ecoRealField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public double ManiTeor {
            get {
                return this.maniTeorField;
            }
            set {
                this.maniTeorField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public double ManiReal {
            get {
                return this.maniRealField;
            }
            set {
                this.maniRealField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ClaveInventario {
            get {
                return this.claveInventarioField;
            }
            set {
                this.claveInventarioField = value;
            }
        }
    }
}
