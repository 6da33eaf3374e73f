using System.Collections;

namespace ScoringBusiness.SIMPLE
{
	/// <summary>
	/// Same contract as the ALVIVIK error interface, kept separately for the SIMPLE namespace.
	/// </summary>
	internal interface IErrorCode
	{
		bool HasError();
		ArrayList getError();
	}


}
