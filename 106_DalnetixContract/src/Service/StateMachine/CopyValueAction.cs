/*
 * Copies one contract value into another field, with the source and target field keys read from
 * the action's comma-separated parameters. The copy only happens when the target value is missing
 * or empty and the source has a value; a target that already holds a value is left as it is.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using Dalnetix.Contract.Dao.Contract;
using Dalnetix.Contract.Service.Contract.Dto;
using Dalnetix.Contract.Service.Dto.Helper;
using Dalnetix.Core.Dao;

using Welvolor.StateMachine;
using Dalnetix.Contract.Dao.Contract.Domain;

namespace Dalnetix.Contract.Service.StateMachine {
  public class CopyValueAction : ContractAction {
    private const string EmptyDto = "EmptyDto";

    public ICoFieldDao CoFieldDao { get; set; }

    protected override Task<IActionResult> InnerExecuteAsync(ContractProcess context, CancellationToken ct = default(CancellationToken)) {
      // With parameters "A,B" the source key is "A" and the target key is "B". "A,B,C" or "A"
      // throws, and no trimming is done, so "A, B" looks for the key " B".
      var pp = m_params.Split(',');
      if (pp.Length != 2) {
        throw new ArgumentOutOfRangeException("parameters", pp, "Lenght must be 2. [0] for source, [1] for target");
      }

      string copyFrom = pp[0];
      string copyTo = pp[1];
      if (string.IsNullOrEmpty(copyFrom)) {
        throw new ArgumentException("Source field is empty");
      }

      if (string.IsNullOrEmpty(copyTo)) {
        throw new ArgumentException("Target field is empty");
      }

      var cr = context.Contract;
      if (cr == null) {
        // A process without a contract fails with the EmptyDto marker, not an exception.
        return Task.FromResult(Fail(EmptyDto));
      }
      var cvSrc = cr.Values.FirstOrDefault(cv => cv.Field.Key == copyFrom);
      var cvTarget = cr.Values.FirstOrDefault(cv => cv.Field.Key == copyTo);

      if ((cvTarget == null) || string.IsNullOrEmpty(cvTarget.Value)) {
        if ((cvSrc == null) || string.IsNullOrEmpty(cvSrc.Value)) {
          // The failure text names the source key, for example "A|EMPTY".
          return Task.FromResult(Fail(copyFrom + "|EMPTY"));
        }
        else {
          if (cvTarget == null) {
            // A missing target is built from the source value, but its Field comes from the target
            // key so that it is stored under the target field.
            cvTarget = new ContractValueDto {
              Contract = cvSrc.Contract,
              Label = cvSrc.Label,
              Value = cvSrc.Value,
              Type = cvSrc.Type,
              Field = CoFieldDao.Find(copyTo).CreateDto(),
              IsDirty = cvSrc.IsDirty,
              IsEnabled = cvSrc.IsEnabled
            };

            cr.Values.Add(cvTarget);
          }
          else {
            // An existing but empty target keeps its own field and flags; only the label and value
            // are overwritten.
            cvTarget.Label = cvSrc.Label;
            cvTarget.Value = cvSrc.Value;
          }
          
        }
      }

      // Done is returned both after a copy and when the target already had a value.
      return Task.FromResult(Done(cr));
    }
  }
}
