namespace WebClient.Mobile.Common {
    /// <summary>
    ///   Třída prostředků pro vyhledávání lokalizovaných řetězců atd.
    /// </summary>
    // Tato třída byla automaticky generována aplikací StronglyTypedResourceBuilder
    // třídou nástroje ResGen nebo aplikací Visual Studio.
    // Chcete-li přidat nebo odebrat člena, upravte soubor .ResX a 
    // spusťte aplikaci ResGen s parametrem /str, nebo svůj projekt sestavte po novu.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Texts {
        static global::System.Resources.ResourceManager resourceMan;
        
        static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Texts() {
        }
        
        /// <summary>
        ///   Vrátí mezipaměť ResourceManager používanou touto třídou.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("WebClient.Mobile.Common.Texts", typeof(Texts).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Přepíše vlastnost CurrentUICulture aktuálního vlákna pro všechna
        ///   vyhledávání prostředků pomocí této třídy pevného typu.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec, který je aktuálně
        ///   nastaven v jazyce: Friday.
        ///
        ///  PHP Code context: (ok) _('Friday')
        /// </summary>
        internal static string pgpd_friday {
            get {
                return ResourceManager.GetString("pgpd_friday", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec, který je aktuálně
        ///   nastaven v jazyce: Monday.
        ///
        ///  PHP Code context: (ok) _('Monday')
        /// </summary>
        internal static string pgpd_monday {
            get {
                return ResourceManager.GetString("pgpd_monday", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec, který je aktuálně
        ///   nastaven v jazyce: Saturday.
        ///
        ///  PHP Code context: (ok) _('Saturday')
        /// </summary>
        internal static string pgpd_saturday {
            get {
                return ResourceManager.GetString("pgpd_saturday", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec, který je aktuálně
        ///   nastaven v jazyce: Sunday.
        ///
        ///  PHP Code context: (ok) _('Sunday')
        /// </summary>
        internal static string pgpd_sunday {
            get {
                return ResourceManager.GetString("pgpd_sunday", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec, který je aktuálně
        ///   nastaven v jazyce: Thursday.
        ///
        ///  PHP Code context: (ok) _('Thursday')
        /// </summary>
        internal static string pgpd_thursday {
            get {
                return ResourceManager.GetString("pgpd_thursday", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec, který je aktuálně
        ///   nastaven v jazyce: Tuesday.
        ///
        ///  PHP Code context: (ok) _('Tuesday')
        /// </summary>
        internal static string pgpd_tuesday {
            get {
                return ResourceManager.GetString("pgpd_tuesday", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec, který je aktuálně
        ///   nastaven v jazyce: Wednesday.
        ///
        ///  PHP Code context: (ok) _('Wednesday')
        /// </summary>
        internal static string pgpd_wednesday {
            get {
                return ResourceManager.GetString("pgpd_wednesday", resourceCulture);
            }
        }
    }
}
