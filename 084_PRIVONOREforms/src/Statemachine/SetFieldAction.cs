/*
 * Sets one field of a form to the result of an expression and persists it. SetParams splits a
 * "key=expression" string. At execution, SetField picks the value processor for the form's type,
 * reads the field and evaluates the expression against the whole form. It then writes the result
 * as both a text value and a typed value, saves it and returns the value read back from the
 * database.
 */
using Welvolor.StateMachine;
using PRIVONOR.Eforms.Contract.Dto;
using PRIVONOR.Eforms.Dto;
using Dalnetix.Common.Helpers;
using Dalnetix.Contract.Dao.Contract;
using Dalnetix.Resources;
using Dalnetix.Security.Service.Contract;
using Dalnetix.StateMachine;
using System.Linq;

namespace PRIVONOR.Eforms.Statemachine
{
    public class SetFieldAction  : DalnetixAction<FormProcess> 
    {
        #region Properties

        protected string FieldKey { get; set; }
        protected string Expression { get; set; }

        private readonly ICoValueDao _coValueDao;
        private readonly IFormValueProcessorFactory _formValueProcessorFactory;
        private readonly IEformService _eformService;
        private readonly SpringHelper _springHelper;

        #endregion Properties

        #region Constructors

        public SetFieldAction(
            ICoValueDao coValueDao,
            ICoFieldDao coFieldDao,
            IFormValueProcessorFactory formValueProcessorFactory,
            ISecurityService securityService,
            IEformService formService,
            SpringHelper springHelper
        )
        {
            _coValueDao = coValueDao;
            _formValueProcessorFactory = formValueProcessorFactory;
            _eformService = formService;
            _springHelper = springHelper;
        }
        #endregion Constructors

        #region Overrides

        /// <summary>
        /// With a non-empty key, the string is split only at the first '=', so the expression may
        /// contain more: "Total=A==B" gives key Total and expression "A==B". When fewer than two
        /// non-empty parts result, both properties keep their earlier values.
        /// </summary>
        public override void SetParams(string parameters)
        {
            base.SetParams(parameters);

            if (!string.IsNullOrEmpty(parameters))
            {
                var splited = parameters.Split('=', 2, System.StringSplitOptions.RemoveEmptyEntries);
                if (splited.Length == 2)
                {
                    FieldKey = splited[0];
                    Expression = splited[1];
                }
            }
        }

        protected override async System.Threading.Tasks.Task<IActionResult> InnerExecuteAsync(
            FormProcess ctx, 
            System.Threading.CancellationToken token = default(System.Threading.CancellationToken)
        )
        {
            var result = await SetField(ctx.Form, FieldKey, Expression).ConfigureAwait(false);

            // The flag is set for both Failed and OK results; any other state leaves it untouched.
            if (result.State == ResultState.Failed || result.State == ResultState.OK)
            {
                ctx.SkipNextAction = true;
            }

            return result;
        }

        #endregion Overrides

        public async System.Threading.Tasks.Task<IActionResult> SetField(FormDto currentForm, string fieldKey, string expression)
        {
            if (currentForm == null)
            {
                return AbstractAction.Fail("Form is null");
            }

            var processor = FormValueProcessorFactory.Get(currentForm.TypeId, _formValueProcessorFactory);

            FormFieldValueDto thisValue = processor.GetValue(currentForm, fieldKey);
            object value = _springHelper.GetValueByExpressionEvaluator(currentForm, expression);

            // A missing field together with a null result counts as success and returns Done with
            // no value.
            if (thisValue == null && value == null)
            {
                return AbstractAction.Done(thisValue);
            }
            // A missing field with a non-null result fails, with the expression and the key filled
            // into the message.
            if (thisValue == null)
            {
                return AbstractAction.Fail(string.Format(Dalnetix.Resources.SR.Messages.errSetFieldAction_FieldNotFound, expression, fieldKey));
            }

            // A null result sets the text value to null; the typed value is set from the same
            // object.
            thisValue.Value = value?.ToString();
            processor.SetTypedValue(thisValue, value);

            // The stored value whose field Id matches is passed to SaveValue; it is null when the
            // form has no stored value for the field yet.
            var dbValue = _coValueDao
                .ListValuesFor(currentForm.Id)
                .FirstOrDefault(v => v.Field.Id == thisValue.Id);

            _eformService.SaveValue(currentForm, thisValue, dbValue);

            // The value is read back after saving so that the result shows what the database
            // holds; Done carries null when nothing is found.
            var value2 = _coValueDao
                .GetValueForField(currentForm.Id, fieldKey)
                .FirstOrDefault();

            FormFieldValueDto retValue = null;
            if(value2 != null)
            {
                retValue = value2.CreateDto();
            }

            return AbstractAction.Done(retValue);
        }
    }
}
