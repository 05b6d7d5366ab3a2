/*
 * Contract getting and setting a settings string stored under a nullable Guid key.
 */
using System;

namespace Dalnetix.Core;

public interface IUserCultureHelper
{
    string GetSettings(Guid? key);

    void SetSettings(Guid? key, string settings);
}
