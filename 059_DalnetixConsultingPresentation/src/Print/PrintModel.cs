/*
 * Holds the print templates offered to the user and the one chosen. PrintTemplateModel wraps a
 * template value object, exposing its id and name, and carries DOC and PDF availability flags that
 * the caller sets.
 */
using System;
using System.Collections.Generic;
using welvolor.dalnetix.Core.Values;

namespace Dalnetix.Consulting.Presentation.Print
{
    public class PrintModel
    {
        public IList<PrintTemplateModel> Templates
        {
            get;
            set;
        }
        public PrintTemplateModel Selected
        {
            get;
            set;
        }
      
    }

    public class PrintTemplateModel
    {
        /// <summary>
        /// Every Id and Name read goes to this object, so it must not be null.
        /// </summary>
        private readonly PrintTemplateVO vo;

        public PrintTemplateModel(PrintTemplateVO vo)
        {
            this.vo = vo;
        }

        public PrintTemplateVO Template
        {
            get
            {
                return this.vo;
            }
        }

        public Guid Id 
        {
            get 
            {
                return this.vo.Id;
            }
        }

        /// <summary>
        /// These flags are not derived from the template; whoever builds the model sets them.
        /// </summary>
        public bool CanPrintDoc
        {
            get;
            set;
        }
        public bool CanPrintPdf
        {
            get;
            set;
        }
        
        public string Name
        {
            get 
            {
                return this.vo.Name;
            }
        }        
    }
}
