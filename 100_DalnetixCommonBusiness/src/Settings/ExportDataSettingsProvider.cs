/*
 * Turns the export-grid-restrictions element of a module setting into a list of per-column export
 * restrictions. ParseSettings returns null for a setting whose root has no child elements.
 * Otherwise, ParseExportGridRestrictions builds one restriction per child element, parsing its
 * type and converting the value to an int for the two max-size types.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;

using Dalnetix.Common.Service.Contract.Settings;

namespace Dalnetix.Common.Business.Settings
{
    public class ExportDataSettingsProvider : BaseSettingsProvider<ExportDataSettings>
    {
        public const string ExportGridRestrictionsKey = "export-grid-restrictions";

        #region public_methods
        public override ExportDataSettings ParseSettings(Domain.ModuleSetting ms)
        {

            var s = new ExportDataSettings();
            // The ExportDataSettings created above is discarded here, so callers must handle a
            // null result for an empty setting.
            if (!ms.Data.Root.HasElements)
            {
                return null;
            }

            s.ExportGridRestrictions = this.ParseExportGridRestrictions(ms.Data,ms);
            
            return s;
        }
        #endregion

        #region private_methods
        private IList<ExportDataSettings.ExportGridRestriction> ParseExportGridRestrictions(XDocument ms,Dalnetix.Common.Domain.ModuleSetting tms)
        {
            IList<ExportDataSettings.ExportGridRestriction> fgs = new List<ExportDataSettings.ExportGridRestriction>();
            // A missing restrictions element yields an empty list, not null.
            var esOld = ms.Root.Element(ExportGridRestrictionsKey);
            
            
            if (esOld != null)
            {
               
                        // Only the direct child elements are read; text and comment nodes are
                        // skipped.
                        foreach (XElement el in esOld.Elements())
                        {
                            var fg = new ExportDataSettings.ExportGridRestriction();

                            fg.GridColumnKey = el.Attribute("columnkey")?.Value;
                            // Enum.Parse is case-sensitive here and throws when the type attribute
                            // is missing or names no enum member; a missing columnkey only leaves
                            // GridColumnKey null.
                            fg.RestrictionType = (ExportDataSettings.ExportGridRestrictionType)Enum.Parse(typeof(ExportDataSettings.ExportGridRestrictionType), el.Attribute("type")?.Value);
                            // Only MaxSizeTakeFirst and MaxSizeTakeLast store an int Value; an unparsable number
                            // leaves Value unset. All other types keep the raw string.
                            if (fg.RestrictionType != ExportDataSettings.ExportGridRestrictionType.MaxSizeTakeFirst 
                                && fg.RestrictionType != ExportDataSettings.ExportGridRestrictionType.MaxSizeTakeLast)
                            {
                                // The value attribute is required for every restriction, because
                                // its Value is read without a null check.
                                fg.Value = el.Attribute("value").Value;

                            }
                            else
                            {
                                int tempVal = 0;
                                // For example, value="100" stores the int 100, while value="abc"
                                // stores nothing.
                                if (int.TryParse(el.Attribute("value").Value, out tempVal))
                                {
                                    fg.Value = tempVal;
                                }
                            }
                            fgs.Add(fg);
                        }
       } 

            return fgs;
        }
        #endregion
    }
}
