/*
 * Contract for objects that report whether errors occurred and list them.
 */
using System.Collections;

namespace ScoringBusiness.ALVIVIK
{
    internal interface IErrorCode
    {
        bool HasError();
        ArrayList getError();
    }

}
