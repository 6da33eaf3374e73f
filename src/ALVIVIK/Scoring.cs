/*
 * Turns one DataCoef into a probability and a grade label. Calculate stores the input, runs the
 * empty Control step, lets Throw raise the shared exception object if it reports errors, and only
 * then runs InnerCalculate. That method turns each code into a numeric level by matching it
 * against the List of LOAN_KRAJ, LOAN_NDVZ, LOAN_PRPO, LOAN_SOZAM or LOAN_STAV, takes a capped
 * logarithm of DSOZAM, weights all six with the Beta constants and applies the logistic function.
 * GetCoordinate then finds the probability's band in CoordinateScoring, whose index picks the
 * label from ScoringArray.
 */
using System;
using System.Collections.Generic;

namespace ScoringBusiness.ALVIVIK
{
    internal class Scoring
    {
        #region DATA

        #region Constans

        public const double intercept = -4.3369;                     //intercept of tree function
        public const double Beta_LOAN_NDVZ = 0.5981;
        public const double Beta_LOAN_PRPO = 0.8734;
        public const double Beta_LOAN_SOZAM = 0.3629;
        public const double Beta_LOAN_STAV = 0.533;
        public const double Beta_ADKO_KRAJ = 0.609;
        public const double Beta_DSOZAM = 0.4911;

        #endregion

        //Score and existing coeficient are returning as CoefValue in scoring tree is changed. (trees borders)
        public TableValue LOAN_NDVZ_A;
        public TableValue LOAN_PRPO_A;
        public TableValue LOAN_SOZAM_A;
        public TableValue LOAN_STAV_A;
        public TableValue ADKO_KRAJ_A;
        public TableValue DSOZAM_A;
        /// <summary>
        /// Holds the raw probability until GetCoordinate replaces the whole object; afterwards
        /// Value is the band index into ScoringArray.
        /// </summary>
        public TableValue score;
        public string scoring;
        public string ScoringFunction;
        /// <summary>
        /// Kept by reference from the last Calculate call; InnerCalculate takes no arguments and
        /// reads it here.
        /// </summary>
        public DataCoef DataIndicators;

        //exception class ScoringBusinessALVIVIKException
        ScoringBusinessALVIVIKException Exception;

        //Find interval in scoring table 
        private string[] ScoringArray = new string[] { "eB9", "eB8", "eB7", "eB6", "eB5", "eB4" };

        //Scoring coeficient borders
        private double[,] CoordinateScoring = new double[,]{{0, 0.8406}, {0.8406, 0.9005}, {0.9005, 0.9357}, {0.9357, 0.9574}, {0.9574, 0.9722}, {0.9722, 1}};

        #endregion

        //Constructor
        public Scoring()
        {
            scoring = string.Empty;
            score = new TableValue();
            ScoringFunction = "SFRT02";
            LOAN_NDVZ_A = new TableValue();
            LOAN_PRPO_A = new TableValue();
            LOAN_SOZAM_A = new TableValue();
            LOAN_STAV_A = new TableValue();
            ADKO_KRAJ_A = new TableValue();
            DSOZAM_A = new TableValue();

            // Shared by Throw and the E801 handler across every Calculate on this instance.
            Exception = new ScoringBusinessALVIVIKException();
        }

        //Scoring calculator
        public void Calculate(DataCoef Data)
        {
            DataIndicators = Data;

            Control();
            // Runs before InnerCalculate, so E801 raised there is recorded but not thrown by this
            // call.
            Throw();

            InnerCalculate();
        }
        
        //Control part (only call controled class - control must be done there directly)
        private void Control()
        {

        }

        //Calculate part
        private void InnerCalculate()
        {
            //LOAN_KRAJ
            ADKO_KRAJ_A.Left = 1.5;
            ADKO_KRAJ_A.Right = 2.5;
            // DECODE returns its weight only on an exact match, so the sum is the matching entry's
            // weight: 1.5 for entries 0 to 4, 2.0 for 5 to 11, 2.5 for 12 to 14, 0 for no match. A
            // KRAJ equal to List[6] adds 0.609 × 2.0 = 1.218 to z.
            ADKO_KRAJ_A.CoefValue = DECODE(DataIndicators.KRAJ, LOAN_KRAJ.List[0], 1.5) +
                                     DECODE(DataIndicators.KRAJ, LOAN_KRAJ.List[1], 1.5) +
                                     DECODE(DataIndicators.KRAJ, LOAN_KRAJ.List[2], 1.5) +
                                     DECODE(DataIndicators.KRAJ, LOAN_KRAJ.List[3], 1.5) +
                                     DECODE(DataIndicators.KRAJ, LOAN_KRAJ.List[4], 1.5) +
                                     DECODE(DataIndicators.KRAJ, LOAN_KRAJ.List[5], 2.0) +
                                     DECODE(DataIndicators.KRAJ, LOAN_KRAJ.List[6], 2.0) +
                                     DECODE(DataIndicators.KRAJ, LOAN_KRAJ.List[7], 2.0) +
                                     DECODE(DataIndicators.KRAJ, LOAN_KRAJ.List[8], 2.0) +
                                     DECODE(DataIndicators.KRAJ, LOAN_KRAJ.List[9], 2.0) +
                                     DECODE(DataIndicators.KRAJ, LOAN_KRAJ.List[10], 2.0) +
                                     DECODE(DataIndicators.KRAJ, LOAN_KRAJ.List[11], 2.0) +
                                     DECODE(DataIndicators.KRAJ, LOAN_KRAJ.List[12], 2.5) +
                                     DECODE(DataIndicators.KRAJ, LOAN_KRAJ.List[13], 2.5) +
                                     DECODE(DataIndicators.KRAJ, LOAN_KRAJ.List[14], 2.5);

            //LOAN_NDVZ
            LOAN_NDVZ_A.Left = 1.0;
            LOAN_NDVZ_A.Right = 3.0;
            // Entries are tested out of index order: List[0] carries the top level 3.0, List[3]
            // gives 2.0, and List[1] and List[2] give 1.0.
            LOAN_NDVZ_A.CoefValue = DECODE(DataIndicators.LOAN_NDVZ, LOAN_NDVZ.List[1], 1.0) +
                                    DECODE(DataIndicators.LOAN_NDVZ, LOAN_NDVZ.List[2], 1.0) +
                                    DECODE(DataIndicators.LOAN_NDVZ, LOAN_NDVZ.List[3], 2.0) +
                                    DECODE(DataIndicators.LOAN_NDVZ, LOAN_NDVZ.List[0], 3.0);

            //LOAN_PRPO
            LOAN_PRPO_A.Left = 1.0;
            LOAN_PRPO_A.Right = 2.0;
            LOAN_PRPO_A.CoefValue = DECODE(DataIndicators.LOAN_PRPO, LOAN_PRPO.List[0], 1.0) +
                                    DECODE(DataIndicators.LOAN_PRPO, LOAN_PRPO.List[1], 1.0) +
                                    DECODE(DataIndicators.LOAN_PRPO, LOAN_PRPO.List[2], 1.0) +
                                    DECODE(DataIndicators.LOAN_PRPO, LOAN_PRPO.List[3], 1.8) +
                                    DECODE(DataIndicators.LOAN_PRPO, LOAN_PRPO.List[4], 2.0);

            //LOAN_SOZAM
            LOAN_SOZAM_A.Left = 1.0;
            LOAN_SOZAM_A.Right = 4.0;
            // Levels rise with index: 1.0 for entries 0 to 4, 2.0 for 5 to 8, 2.5 for 9 and 4.0
            // for 10 to 14.
            LOAN_SOZAM_A.CoefValue = DECODE(DataIndicators.LOAN_SOZAM, LOAN_SOZAM.List[0], 1.0) +
                                     DECODE(DataIndicators.LOAN_SOZAM, LOAN_SOZAM.List[1], 1.0) +
                                     DECODE(DataIndicators.LOAN_SOZAM, LOAN_SOZAM.List[2], 1.0) +
                                     DECODE(DataIndicators.LOAN_SOZAM, LOAN_SOZAM.List[3], 1.0) +
                                     DECODE(DataIndicators.LOAN_SOZAM, LOAN_SOZAM.List[4], 1.0) +
                                     DECODE(DataIndicators.LOAN_SOZAM, LOAN_SOZAM.List[5], 2.0) +
                                     DECODE(DataIndicators.LOAN_SOZAM, LOAN_SOZAM.List[6], 2.0) +
                                     DECODE(DataIndicators.LOAN_SOZAM, LOAN_SOZAM.List[7], 2.0) +
                                     DECODE(DataIndicators.LOAN_SOZAM, LOAN_SOZAM.List[8], 2.0) +
                                     DECODE(DataIndicators.LOAN_SOZAM, LOAN_SOZAM.List[9], 2.5) +
                                     DECODE(DataIndicators.LOAN_SOZAM, LOAN_SOZAM.List[10], 4.0) +
                                     DECODE(DataIndicators.LOAN_SOZAM, LOAN_SOZAM.List[11], 4.0) +
                                     DECODE(DataIndicators.LOAN_SOZAM, LOAN_SOZAM.List[12], 4.0) +
                                     DECODE(DataIndicators.LOAN_SOZAM, LOAN_SOZAM.List[13], 4.0) +
                                     DECODE(DataIndicators.LOAN_SOZAM, LOAN_SOZAM.List[14], 4.0);

            //LOAN_STAV
            LOAN_STAV_A.Left = 1.0;
            LOAN_STAV_A.Right = 2.0;
            LOAN_STAV_A.CoefValue = DECODE(DataIndicators.LOAN_STAV, LOAN_STAV.List[0], 1.0) +
                                    DECODE(DataIndicators.LOAN_STAV, LOAN_STAV.List[1], 1.0) +
                                    DECODE(DataIndicators.LOAN_STAV, LOAN_STAV.List[2], 2.0) +
                                    DECODE(DataIndicators.LOAN_STAV, LOAN_STAV.List[3], 2.0);

            //DSOZAM
            DSOZAM_A.Left = Math.Log(1, Math.E);
            // Bounds are ln 1 = 0 and ln 5 ≈ 1.609; they are only stored, and CoefValue is
            // computed separately below.
            DSOZAM_A.Right = Math.Log(5, Math.E);
            // Caps DSOZAM at 5: 7.5 becomes 5, while 2 and negative values pass unchanged; NaN
            // also passes, since NaN > 5 is false.
            double next = DataIndicators.DSOZAM > 5 ? 5 : DataIndicators.DSOZAM;
            // Adding 1 makes 0 years give ln 1 = 0; with the cap the term is at most ln 6 ≈ 1.792.
            DSOZAM_A.CoefValue = Math.Log(next + 1, Math.E);

            #region SCORING

            //Scoring
            try
            {
                // With every code level 1.0 and DSOZAM 0, z = -4.3369 + 0.609 + 0.5981 + 0.8734 +
                // 0.3629 + 0.533 = -1.3605.
                double z = intercept + Beta_ADKO_KRAJ * ADKO_KRAJ_A.CoefValue +
                                       Beta_DSOZAM * DSOZAM_A.CoefValue +
                                       Beta_LOAN_NDVZ * LOAN_NDVZ_A.CoefValue +
                                       Beta_LOAN_PRPO * LOAN_PRPO_A.CoefValue +
                                       Beta_LOAN_SOZAM * LOAN_SOZAM_A.CoefValue +
                                       Beta_LOAN_STAV * LOAN_STAV_A.CoefValue;
                // Logistic transform: z = -1.3605 gives 1 / (1 + e^1.3605) ≈ 0.204, which falls in
                // band 0 and yields eB9.
                score.CoefValue = 1.0 / (1.0 + Math.Exp(-z));
            }
            catch
            {
                // Fallback keeps a defined probability of 0 and records E801 on the shared
                // exception object without throwing.
                score.CoefValue = 0;
                Exception.AddErrorCode("E801");
            }

            // If no band holds the value, as for NaN, Value stays int.MinValue and the
            // ScoringArray index below throws IndexOutOfRangeException.
            score = GetCoordinate(score.CoefValue, CoordinateScoring);

            // ScoringArray and CoordinateScoring have one entry per band, six each: row 0 (0 to
            // 0.8406) maps to eB9, row 5 (0.9722 to 1) to eB4.
            scoring = ScoringArray[score.Value];
            #endregion
        }

        //Find borders scoring in coeficient arrays
        private TableValue GetCoordinate(double number, double[,] borders)
        {
            // No early exit, so the last matching row would win. Row 0 is closed at both ends so 0
            // falls in it; later rows are open on the left, so a shared border like 0.9005 goes to
            // row 1, the lower band.
            TableValue result = new TableValue();
            int size = borders.GetLength(0);

            for (int i = 0; i < size; i++)
            {
                if (i == 0)
                {
                    if ((borders[i, 0] <= number) && (number <= borders[i, 1]))
                    {
                        result.Value = i;
                        result.Left = borders[i, 0];
                        result.Right = borders[i, 1];
                        result.CoefValue = number;
                    }
                }
                else if (((borders[i, 0] < number) && (number <= borders[i, 1])))
                {
                    result.Value = i;
                    result.Left = borders[i, 0];
                    result.Right = borders[i, 1];
                    result.CoefValue = number;
                }
            }

            return result;
        }

        //Test if coeficient value ok
        private double DECODE(string vstup, string podmienka, double vystup)
        {
            // string.Compare without options is culture-sensitive and case-sensitive; two nulls
            // compare equal, so a null input matches a null list entry.
            if (string.Compare(vstup, podmienka) == 0)
            {
                return vystup;
            }
            else return 0;
        }

        //call throw function from ScoringBusinessALVIVIKException class
        private void Throw()
        {
            if (Exception.ThrowException())
                throw Exception;
        }


        #region Class Value
        /// <summary>
        /// One value with its interval: CoefValue, bounds Left and Right, and band index Value,
        /// which only score gets set here.
        /// </summary>
        internal class TableValue
        {
            public int Value;
            public double Left;
            public double Right;
            public double CoefValue;

            public TableValue()
            {
                Value = int.MinValue;
                CoefValue = double.NaN;
                Left = double.NaN;
                Right = double.NaN;
            }

        }


        #endregion
    }
}
