using System.Collections.Generic;
using Dalnetix.Validation.Service.Contract.Exception;
using Dalnetix.Validation.Service.Contract.Dto;
using Dalnetix.Core;


namespace Dalnetix.Validation.Service.Contract
{
    public interface IValidationService
    {
        /// <summary>
        /// Settable so callers can replace the resolver on an existing service.
        /// </summary>
        IResolver Resolver { get; set; }
        
        /// <summary>
        /// Will perform validation
        /// </summary>
        /// <param name="context">Object that is passed as first parameter to validator's Validate() method</param>
        /// <param name="param">Param parameter to be passed as second parameter to validator's Validate() method</param>
        ValidationResultsDto Validate(object context, IDictionary<string, object> param);
        
        /// <summary>
        /// Will perform validation
        /// </summary>
        /// <param name="context">Object that is passed as first parameter to validator's Validate() method</param>
        /// <param name="name">Id of the validation specification</param>
        /// <param name="param">Param parameter to be passed as second parameter to validator's Validate() method</param>
        ValidationResultsDto Validate(object context, string name, IDictionary<string, object> param = null);
        
        /// <summary>
        /// Will verify that given validation name is associated with a valid validation resource.
        /// </summary>
        /// <param name="name">Id of the validation specification</param>
        bool IsValidationDefined(string name);
    }
}
