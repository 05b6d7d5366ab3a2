/*
 * Keeps the risk parameters loaded for one person and fills each one's Name and Value from the
 * user profile by its Key as the parameter is added.
 */
using System.Collections.Generic;

namespace Dalnetix.Consulting.Business.RisksAndPensions
{
  public class PersonYesNoCollection
  {
    private readonly List<RiskParameterBase> collection = [];

    public List<RiskParameterBase> Collection => collection;

    public void Add(RiskParameterBase parameter, UserDfProfile profile)
    {
      collection.Add(parameter);
      parameter.Name = profile.GetName(parameter.Key);
      parameter.SuppressSaving = true;
      parameter.Value = profile.GetString(parameter.Key);
      parameter.SuppressSaving = false;
    }
  }
}
