/*
 * Reads the first parameter of a validation error message as its key, or returns null when there
 * are no parameters.
 */
using System.Linq;
using Spring.Validation;

namespace Dalnetix.Contract.Service.StateMachine {
  public static class ValidationExtenstions {
    public static string GetKey(this ErrorMessage msg) {
      if ((msg.Parameters != null) && msg.Parameters.Any()) {
        return msg.Parameters[0].ToString();
      }

      return null;
    }
  }
}
