/*
 * Person lookup as a singleton. The private constructor leaves Instance as the only object, and
 * GetPerson passes the value object to PersonDO's find and returns its bool.
 */
using Dalnetix.Core.Values.Consulting;
using TelsaVio.Core.Values;
using TelsaVio.Data.Sql;
using Serilog;
using System.Data.Common;

namespace Dalnetix.Consulting.Business;

public class PersonService
{
    private PersonService() {}
    public static PersonService Instance => instance;

    public bool GetPerson(PersonVO person)
    {
        return PersonDO.Instance.find(person);
    }
    private static readonly ILogger log = Serilog.Log.ForContext<PersonService>();
    private static readonly PersonService instance = new();
}
