/*
 * Holds the inputs Scoring.Calculate reads: KRAJ, four LOAN codes and DSOZAM, defaulting to empty
 * strings and NaN.
 */
namespace ScoringBusiness.ALVIVIK
{
    internal class DataCoef
    {
        public string KRAJ;              //kraj s okresom

        public double DSOZAM;               //DSOZAM v rokoch

        public string LOAN_NDVZ;

        public string LOAN_PRPO;

        public string LOAN_SOZAM;

        public string LOAN_STAV;

        public DataCoef()
        {
            KRAJ = string.Empty;
            // NaN survives the clamp and logarithm in Scoring.
            DSOZAM = double.NaN;
            LOAN_NDVZ = string.Empty;
            LOAN_PRPO = string.Empty;
            LOAN_SOZAM = string.Empty;
            LOAN_STAV = string.Empty;
        }
    }
}
