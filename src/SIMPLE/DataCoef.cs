/*
 * Holds four figures for scoring, each NaN until set, so an unset figure matches no scoring range.
 */
namespace ScoringBusiness.SIMPLE
{
	internal class DataCoef
	{
		public double Zavazky;
		public double Majetek;
		public double Prijmy;
		public double Ziskovost;

		public DataCoef()
		{
			Zavazky			= double.NaN;
			Majetek			= double.NaN;
			Prijmy			= double.NaN;
			Ziskovost		= double.NaN;
		}
	}
}
