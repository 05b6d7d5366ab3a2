/*
 * Pairs a person with that person's UserDfProfile so household code can carry both together.
 * Identity depends on the person Id alone.
 */
using TelsaVio.Core.Values;

namespace Dalnetix.Consulting.Business;

public class PersonWithProfile
{
    public PersonVO PersonVO => personVO;
    private readonly PersonVO personVO;

    public UserDfProfile Profile => profile;
    private readonly UserDfProfile profile;

    public PersonWithProfile(PersonVO personVO, UserDfProfile profile)
    {
        this.personVO = personVO;
        this.profile = profile;
    }

    public override string ToString()
    {
        return personVO.DisplayName;
    }

    public override bool Equals(object? obj)
    {
        if (obj == null)
            return false;

        PersonWithProfile? p = obj as PersonWithProfile;
        if (p == null)
            return false;

        // Two wrappers with the same person Id are equal even when their profiles differ.
        // GetHashCode uses that same Id, so hashed sets and dictionaries treat them as one.
        return this.personVO.Id == p.personVO.Id;
    }
    public override int GetHashCode()
    {
        return personVO.Id.GetHashCode();
    }
}
