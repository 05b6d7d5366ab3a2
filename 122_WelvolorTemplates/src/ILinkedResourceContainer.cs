/*
 * Declares an object that stores and hands back LinkedResource items.
 */
using System.Collections.Generic;
namespace Welvolor.Templates;

public interface ILinkedResourceContainer
{
   void SetLinkedResources(IList<LinkedResource> res);
   IEnumerable<LinkedResource> GetLinkedResources();
}
