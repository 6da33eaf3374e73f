/*
 * Turns four financial figures into a rating string and a three-part score by placing values into
 * range tables. Calculate stores the input and lets Control record E701 or E702 for a negative
 * Zavazky or Majetek. It then throws the collected exception if that reports errors, and only
 * after that runs InnerCalculate. InnerCalculate derives two ratios and uses their bins to pick a
 * corrected value from a 2-D table. It then bins Prijmy, that value and Ziskovost to index a
 * 3×11×10 table. Results stay in public fields for the caller to read after Calculate returns.
 */
using System;

namespace ScoringBusiness.SIMPLE
{
	internal class Scoring
	{
		/// <summary>
		/// Value is the row index of the matching range, or int.MinValue if no row matched; Left
		/// and Right copy that row's bounds.
		/// </summary>
		internal class TableValue
		{
			public int			Value;
			public double		Left;
			public double		Right;

			public TableValue()
			{
				Value			= int.MinValue;
				Left			= double.NaN;
				Right			= double.NaN;
			}
		}

		/// <summary>
		/// Indexed as [Prijmy bin 0–2, corrected-value bin 0–10, Ziskovost bin 0–9], which matches
		/// the row counts of the three scoring range tables below.
		/// </summary>
		private string[,,] ScoringArray = new string[3,11,10] 
												{
													{	
														{"eB9", "eB9", "eB9", "eB8", "eB8", "eB8", "eB7", "eB7", "eB6", "eB6"},
														{"eB9", "eB9", "eB9", "eB8", "eB8", "eB8", "eB7", "eB7", "eB6", "eB6"},
														{"eB9", "eB9", "eB9", "eB8", "eB8", "eB8", "eB7", "eB7", "eB6", "eB6"},
														{"eB9", "eB9", "eB9", "eB8", "eB8", "eB8", "eB7", "eB7", "eB6", "eB6"},
														{"eB9", "eB9", "eB9", "eB8", "eB8", "eB8", "eB7", "eB7", "eB6", "eB6"},
														{"eB9", "eB9", "eB9", "eB8", "eB8", "eB8", "eB8", "eB7", "eB7", "eB7"},
														{"eB9", "eB9", "eB9", "eB8", "eB8", "eB8", "eB8", "eB8", "eB8", "eB7"},
														{"eB9", "eB9", "eB9", "eB9", "eB9", "eB8", "eB8", "eB8", "eB8", "eB8"},
														{"eB9", "eB9", "eB9", "eB9", "eB9", "eB8", "eB8", "eB8", "eB8", "eB8"},
														{"eB9", "eB9", "eB9", "eB9", "eB9", "eB9", "eB9", "eB9", "eB9", "eB9"},
														{"eB9", "eB9", "eB9", "eB9", "eB9", "eB9", "eB9", "eB9", "eB9", "eB9"}
													},
													{	
														{"eB9", "eB9", "eB9", "eB8", "eB8", "eB8", "eB7", "eB6", "eB5", "eB5"},
														{"eB9", "eB9", "eB9", "eB8", "eB8", "eB8", "eB7", "eB6", "eB5", "eB5"},
														{"eB9", "eB9", "eB9", "eB8", "eB8", "eB8", "eB7", "eB6", "eB5", "eB5"},
														{"eB9", "eB9", "eB9", "eB8", "eB8", "eB8", "eB7", "eB6", "eB6", "eB6"},
														{"eB9", "eB9", "eB9", "eB8", "eB8", "eB8", "eB7", "eB7", "eB6", "eB6"},
														{"eB9", "eB9", "eB9", "eB8", "eB8", "eB8", "eB7", "eB7", "eB7", "eB7"},
														{"eB9", "eB9", "eB9", "eB8", "eB8", "eB8", "eB8", "eB7", "eB7", "eB7"},
														{"eB9", "eB9", "eB9", "eB9", "eB9", "eB8", "eB8", "eB8", "eB7", "eB7"},
														{"eB9", "eB9", "eB9", "eB9", "eB9", "eB8", "eB8", "eB8", "eB8", "eB8"},
														{"eB9", "eB9", "eB9", "eB9", "eB9", "eB9", "eB9", "eB9", "eB9", "eB9"},
														{"eB9", "eB9", "eB9", "eB9", "eB9", "eB9", "eB9", "eB9", "eB9", "eB9"}
													},
													{	
														{"eB9", "eB9", "eB9", "eB7", "eB6", "eB5", "eB4", "eB4", "eB4", "eB4"},
														{"eB9", "eB9", "eB9", "eB7", "eB6", "eB5", "eB4", "eB4", "eB4", "eB4"},
														{"eB9", "eB9", "eB9", "eB7", "eB7", "eB6", "eB5", "eB4", "eB4", "eB4"},
														{"eB9", "eB9", "eB9", "eB8", "eB7", "eB6", "eB5", "eB5", "eB5", "eB5"},
														{"eB9", "eB9", "eB9", "eB8", "eB7", "eB6", "eB6", "eB6", "eB5", "eB5"},
														{"eB9", "eB9", "eB9", "eB8", "eB8", "eB7", "eB6", "eB6", "eB6", "eB6"},
														{"eB9", "eB9", "eB9", "eB8", "eB8", "eB7", "eB7", "eB7", "eB6", "eB6"},
														{"eB9", "eB9", "eB9", "eB9", "eB9", "eB8", "eB7", "eB7", "eB7", "eB7"},
														{"eB9", "eB9", "eB9", "eB9", "eB9", "eB8", "eB8", "eB8", "eB8", "eB8"},
														{"eB9", "eB9", "eB9", "eB9", "eB9", "eB9", "eB9", "eB9", "eB9", "eB9"},
														{"eB9", "eB9", "eB9", "eB9", "eB9", "eB9", "eB9", "eB9", "eB9", "eB9"}
													}
												};

		/// <summary>
		/// Rows follow the 12 bins of Zavazky/Majetek and columns the 7 bins of Prijmy/Zavazky. Row
		/// 0, a ratio of exactly zero, gives 0.3 in every column.
		/// </summary>
		private double [,] KorigovanaZadluzenostArray = new double[12,7] 
			{
				{0.3, 0.3, 0.3, 0.3, 0.3, 0.3, 0.3},
				{0.1, 0.1, 0.1, 0.1, 0.0, 0.0, 0.0},
				{0.2, 0.2, 0.2, 0.2, 0.2, 0.2, 0.0},
				{0.3, 0.3, 0.3, 0.2, 0.2, 0.2, 0.2},
				{0.4, 0.4, 0.4, 0.3, 0.3, 0.2, 0.2},
				{0.5, 0.5, 0.5, 0.3, 0.3, 0.3, 0.2},
				{0.6, 0.6, 0.6, 0.4, 0.4, 0.3, 0.2},
				{0.7, 0.7, 0.7, 0.5, 0.5, 0.3, 0.2},
				{0.8, 0.8, 0.8, 0.6, 0.6, 0.3, 0.2},
				{0.9, 0.9, 0.9, 0.7, 0.7, 0.3, 0.3},
				{1.0, 1.0, 0.9, 0.8, 0.8, 0.3, 0.3},
				{1.5, 1.0, 1.0, 0.9, 0.9, 0.3, 0.3}
			};
		/// <summary>
		/// Row 0 ends at 599999 inclusive, so 599999 falls in bin 0 and 599999.5 in bin 1.
		/// </summary>
		private double [,] CoordinateScoringPrijmyArray = new double[3,2]
			{
				{double.NegativeInfinity, 599999},
				{599999, 2000000},
				{2000000, double.PositiveInfinity}
			};
		private double [,] CoordinateScoringZiskovostArray = new double[10,2]
			{
				{double.NegativeInfinity, -0.5},
				{-0.5, -0.3},
				{-0.3, -0.2},
				{-0.2, -0.1},
				{-0.1, 0.0},
				{0, 0.1},
				{0.1, 0.2},
				{0.2, 0.3},
				{0.3, 0.5},
				{0.5, double.PositiveInfinity}
			};
		/// <summary>
		/// Values above 1.0 land in the last bin, so the 1.5 entry of the corrected-value table
		/// maps to bin 10.
		/// </summary>
		private double [,] CoordinateScoringKorZadluzenostArray = new double[11,2]
			{
				{0.0, 0.1},
				{0.1, 0.2},
				{0.2, 0.3},
				{0.3, 0.4},
				{0.4, 0.5},
				{0.5, 0.6},
				{0.6, 0.7},
				{0.7, 0.8},
				{0.8, 0.9},
				{0.9, 1.0},
				{1.0, double.PositiveInfinity}
			};
		//Prijmy/Zavazky
		private double [,] CoordinateKorZadluzenostPodilPZArray = new double[7,2]
			{
				{double.NegativeInfinity, 1},
				{1, 2},
				{2, 4},
				{4, 6},
				{6, 12},
				{12, 24},
				{24, double.PositiveInfinity}
			};
		//Zavazky to Majetek
		private double [,] CoordinateKorZadluzenostPodilZMArray = new double[12,2]
			{
				{0.0, 0.0},
				{0.0, 0.1},
				{0.1, 0.2},
				{0.2, 0.3},
				{0.3, 0.4},
				{0.4, 0.5},
				{0.5, 0.6},
				{0.6, 0.7},
				{0.7, 0.8},
				{0.8, 0.9},
				{0.9, 1.0},
				{1.0, double.PositiveInfinity}
			};
		public double PodilPZ;
		public double PodilZM;

		public string scoring;
		public string score;
		public string ScoringFunction;

		public TableValue CoordPrijem;
		public TableValue CoordKorZadl;
		public TableValue CoordZiskovost;
		public DataCoef DataIndicators;
		public double KorigovanaZadluzenost;

		/// <summary>
		/// Gathers the codes from Control; Throw raises this same instance.
		/// </summary>
		private ScoringBusinessSIMPLEException Exception;

		public Scoring()
		{
			scoring			= string.Empty;
			score			= string.Empty;
			ScoringFunction	= "SFSIMPLYMAY2006";
			Exception		= new ScoringBusinessSIMPLEException();
		}

		/// <summary>
		/// Control must run first. A negative Zavazky/Majetek ratio would match no bin of that
		/// table, and its int.MinValue index would throw on the array lookup.
		/// </summary>
		public void Calculate(DataCoef Data)
		{
			DataIndicators = Data;
			Control();
			Throw();
			InnerCalculate();
		}
		private void Control()
		{
			if (DataIndicators.Zavazky < 0)
			{
				Exception.AddErrorCode("E701");
			}
			if (DataIndicators.Majetek < 0)
			{
				Exception.AddErrorCode("E702");
			}
		}
		private void InnerCalculate()
		{
			// Zero Zavazky gives an infinite ratio instead of a division. With Prijmy >= 0 the
			// ratio is +∞ and lands in the last Prijmy/Zavazky bin, (24, +∞].
			if (DataIndicators.Zavazky == 0)
			{
				if (DataIndicators.Prijmy >= 0)
				{
					PodilPZ = Double.PositiveInfinity;
				}
				else
				{
					PodilPZ = Double.NegativeInfinity;
				}
			}
			else
			{
				PodilPZ = DataIndicators.Prijmy / DataIndicators.Zavazky;
			}
			// Zero Majetek sets the ratio to +∞ even when Zavazky is also zero, which puts it in
			// the last bin, (1.0, +∞].
			if (DataIndicators.Majetek == 0)
			{
				PodilZM = Double.PositiveInfinity;
			}
			else 
			{
				PodilZM = DataIndicators.Zavazky / DataIndicators.Majetek;
			}

			TableValue				_coordPodilPZ	= GetCoordinate(PodilPZ, CoordinateKorZadluzenostPodilPZArray);
			TableValue				_coordPodilZM	= GetCoordinate(PodilZM, CoordinateKorZadluzenostPodilZMArray);
			// Example: Prijmy 1,000,000, Zavazky 200,000 and Majetek 1,000,000 give PodilPZ 5 (bin
			// 3, (4,6]) and PodilZM 0.2 (bin 2, (0.1,0.2]), so the corrected value is row 2,
			// column 3 = 0.2.
			KorigovanaZadluzenost	= KorigovanaZadluzenostArray[_coordPodilZM.Value, _coordPodilPZ.Value];

			CoordPrijem				= GetCoordinate(DataIndicators.Prijmy, CoordinateScoringPrijmyArray);
			CoordKorZadl			= GetCoordinate(KorigovanaZadluzenost, CoordinateScoringKorZadluzenostArray);
			CoordZiskovost			= GetCoordinate(DataIndicators.Ziskovost, CoordinateScoringZiskovostArray);
			// Continuing the example: Prijmy falls in bin 1, 0.2 in bin 1 (0.1,0.2], and a
			// Ziskovost of 0.15 in bin 6, so scoring is block 1, row 1, column 6 = "eB7".
			scoring					= ScoringArray[CoordPrijem.Value, CoordKorZadl.Value, CoordZiskovost.Value];
			// The score shows one-based bins, so indices 1, 1, 6 give "2.2.7".
			int x = CoordPrijem.Value + 1;
			int y = CoordKorZadl.Value + 1;
			int z = CoordZiskovost.Value + 1;
			score					= x + "." + y + "." + z;
		}
		/// <summary>
		/// Row 0 is closed on both ends and later rows are open on the left, so a value on a shared
		/// border belongs to the lower row. NaN, or a value outside every row, leaves Value at
		/// int.MinValue, and the later array lookup then throws.
		/// </summary>
		private TableValue GetCoordinate(double number, double[,] borders)
		{
			TableValue				tVal = new TableValue();
			int						dims = borders.GetLength(0);
			for (int i = 0; i < dims; i++)
			{
				if (0 == i)
				{
					if (borders[i,0] <= number && number <= borders[i,1])
					{
						tVal.Value		= i;
						tVal.Left		= borders[i,0];
						tVal.Right		= borders[i,1];
					}
				}
				else
				{
					if (borders[i,0] < number && number <= borders[i,1])
					{
						tVal.Value		= i;
						tVal.Left		= borders[i,0];
						tVal.Right		= borders[i,1];
					}
				}
			}
			return tVal;
		}
		/// <summary>
		/// When ThrowException returns true, the collected codes are thrown and no results are
		/// computed.
		/// </summary>
		private void Throw()
		{
			if (Exception.ThrowException())
			{
				throw Exception;
			}
		}
	}
}
