using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using Dalnetix.Contract.Dao.Contract.Domain;
using PRIVONOR.Eforms.Contract.Dto;
using System.Globalization;

namespace PRIVONOR.Eforms
{
    /// <summary>
    /// Reads, writes and translates form field values according to the form's context.
    /// </summary>
    public interface IFormValueProcessor
    {
        void Write(FormDto dto, FormValueProcessorContext context);

        FormDto ProcessValues(FormDto dto, FormValueProcessorContext context);
        FormFieldValueDto ProcessValue(FormDto dto, FormFieldValueDto valueDto, FormValueProcessorContext context);

        /// <summary>
        /// A key can map to several field values, so lists are returned.
        /// </summary>
        IList<FormFieldValueDto> TranslateAndSetValue(FormDto dto, string key, Object value);
        IList<FormFieldValueDto> Translate(FormDto dto, string key);

        FormFieldValueDto GetValue(FormDto dto, string key);
        /// <summary>
        /// Without a culture the value is converted in the processor's default way.
        /// </summary>
        void SetTypedValue(FormFieldValueDto adto, object dval, CultureInfo culture = null);

        /// <summary>
        /// provede potřebné kroky před tím, než se dto odešle do notifikace.
        /// na zakladě nastaveného template se vyhodnoti, které hodnoty mohou být použity v notifikaci
        /// </summary>
        void PrepareForNotification(FormDto dto, FormValueProcessorContext context);

        /// <summary>
        /// Vygeneruje název přílohy pojmenované podle template 
        /// </summary>
        string GenerateAttchName(FormDto dto, string template);
    }
}
