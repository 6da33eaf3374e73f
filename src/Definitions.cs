/*
 * Holds definitions for two scoring modules, SIMPLE and ALVIVIK: enums for application kinds and
 * templates, exception types that collect error codes, fixed number formats, lists of allowed
 * values, and per-template classes that turn a record into coefficients. In SIMPLE, each
 * DataStruct subclass reads a double array indexed by its Field enum into the inherited
 * datacoefficients (Prijmy, Zavazky, Majetek, Ziskovost). It also records sign and balance errors
 * as codes on the inherited Exception. In ALVIVIK, AccountingStatementTransformer picks a
 * DataStruct from the template. That DataStruct's Calculate runs Control, throws the collected
 * codes if there are any, and only then runs InnerCalculate on an object array. Validation goes
 * through ValidateClass, which checks values against the LOAN_* lists and numeric ranges and
 * gathers every failure code instead of stopping at the first.
 */
using System;
using System.Collections;
using System.Globalization;

namespace ScoringBusiness
{
	/// <summary>
	/// Has only a private constructor and no members, so it cannot be instantiated and carries
	/// nothing at run time.
	/// </summary>
	public class ErrorCodes
	{
		#region Constructors
		private ErrorCodes()
		{
		}
		#endregion
	}
	
	#region SIMPLE definitions

	namespace SIMPLE
	{
		/// <summary>
		/// Names the SIMPLE templates; Unknown stands for anything not listed.
		/// </summary>
		internal sealed class DefinitionType 
		{
			#region Constructors
			public DefinitionType()
			{
			}
			#endregion
			public enum apptype
			{
				Internal_eB,
				External_eB
			}
			public enum template
			{
				SPPOPU01,
				SPPOPUZ01,
				SPOSVCDE01,
				SPOSVCPAU01,
				SPOSVCPU01,
				SPOSVCPUZ01,
				DE01,
				Unknown
			}
		}
	}
	
	namespace SIMPLE
	{
		/// <summary>
		/// Collects validation error codes rather than failing on the first. Each AddErrorCode
		/// appends a code and sets the throw flag. The flag stays set because nothing ever removes
		/// a code.
		/// </summary>
		internal class ScoringBusinessSIMPLEException : Exception 
		{
			private ArrayList ErrorCode;
			/// <summary>
			/// False until the first AddErrorCode; callers read it through ThrowException to decide
			/// whether to throw this instance.
			/// </summary>
			private bool ThrowThisException;
			#region Constructors
			public ScoringBusinessSIMPLEException() : base()
			{
				ThrowThisException = false;
				ErrorCode = new ArrayList();
			}
			#endregion
			/// <summary>
			/// Returns the exception's own list, not a copy, so changes made by the caller show up
			/// in the exception.
			/// </summary>
			public ArrayList GetErrorCode()
			{
				return ErrorCode;
			}

			public void AddErrorCode(string Code)
			{
				ErrorCode.Add(Code);
				ThrowThisException = true;
			}

			public bool ThrowException()
			{
				return ThrowThisException;
			}
		}
	}
	
	namespace SIMPLE
	{
		/// <summary>
		/// Builds three shared NumberFormatInfo objects once, in the static constructor, before any
		/// getter is first used. Dot2 and Dot4 use a point with 2 or 4 decimal digits, Line uses a
		/// comma with 2, and none of them groups digits.
		/// </summary>
		internal class CultureDefinition
		{
			static CultureDefinition()
			{
				myNFIDot2 = new NumberFormatInfo();
				// Infinite values, such as the negative infinity the DataStructs set for
				// Ziskovost, print as -Inf or Inf when formatted with this object.
				myNFIDot2.NegativeInfinitySymbol = "-Inf";
				myNFIDot2.PositiveInfinitySymbol = "Inf";
				myNFIDot2.NumberDecimalDigits = 2;
				myNFIDot2.NumberDecimalSeparator = ".";
				// A group size of 0 with an empty separator turns digit grouping off. So
				// 1234567.891 formatted with "N" gives 1234567.89 under Dot2 and 1234567,89 under
				// Line.
				myNFIDot2.NumberGroupSizes = new int[] { 0 };
				myNFIDot2.NumberGroupSeparator = "";

				myNFIDot4 = new NumberFormatInfo();
				myNFIDot4.NegativeInfinitySymbol = "-Inf";
				myNFIDot4.PositiveInfinitySymbol = "Inf";
				myNFIDot4.NumberDecimalDigits = 4;
				myNFIDot4.NumberDecimalSeparator = ".";
				myNFIDot4.NumberGroupSizes = new int[] { 0 };
				myNFIDot4.NumberGroupSeparator = "";
			
				myNFILine = new NumberFormatInfo();
				myNFILine.NegativeInfinitySymbol = "-Inf";
				myNFILine.PositiveInfinitySymbol = "Inf";
				myNFILine.NumberDecimalDigits = 2;
				myNFILine.NumberDecimalSeparator = ",";
				myNFILine.NumberGroupSizes = new int[] { 0 };
				myNFILine.NumberGroupSeparator = "";
			}
		
			/// <summary>
			/// Each getter returns the same instance to every caller, so changing a property on it
			/// changes formatting for everyone who uses that getter.
			/// </summary>
			static public NumberFormatInfo GetmyNFIDot2()
			{
				return myNFIDot2;
			}
		
			static public NumberFormatInfo GetmyNFIDot4()
			{
				return myNFIDot4;
			}
		
			static public NumberFormatInfo GetmyNFILine()
			{
				return myNFILine;
			}
		
			#region Data members
			static private NumberFormatInfo myNFIDot2;
			static private NumberFormatInfo myNFIDot4;
			static private NumberFormatInfo myNFILine;
			#endregion Data members
		}
	}

	#region SIMPLE
	namespace SIMPLE
	{
		/// <summary>
		/// Reads a six-item statement whose positions follow Field order, SP001 at index 0 through
		/// SP006 at index 5.
		/// </summary>
		internal class DataStructSPPOPUZ01 : DataStruct
		{
			/// <summary>
			/// Equals the member count of Field. Control loops up to it, so the array must hold at
			/// least this many items.
			/// </summary>
			public const int NumberOfAccountingStatementItems = 6;
		
			#region Constructors
			public DataStructSPPOPUZ01()
			{
			}
			#endregion
			public enum Field
			{
				SP001, SP002, SP003,
				SP004, SP005, SP006
			}
	
			public override void InnerCalculate(double[] AccountingStatement)
			{
				datacoefficients.Prijmy  = AccountingStatement[(int) Field.SP003];
				datacoefficients.Zavazky = AccountingStatement[(int) Field.SP004] + 
					AccountingStatement[(int) Field.SP005];
				datacoefficients.Majetek = AccountingStatement[(int) Field.SP006];
				// SP001 is the divisor, so a zero or negative SP001 gives negative infinity
				// instead of a division. Example: SP001 = 200 and SP002 = 150 give (200 - 150) /
				// 200 = 0.25.
				if (AccountingStatement[(int) Field.SP001] <= 0)
				{
					datacoefficients.Ziskovost = double.NegativeInfinity;
				}
				else
				{
					datacoefficients.Ziskovost = 
						(AccountingStatement[(int) Field.SP001] - AccountingStatement[(int) Field.SP002])
						/
						AccountingStatement[(int) Field.SP001];
				}
				// Scaling runs after Ziskovost is set, so only the three amounts are multiplied
				// and the ratio stays as computed.
				Correction();
			}
		
			/// <summary>
			/// Multiplies each amount by 1000, so Majetek 12.5 becomes 12500. Running it twice
			/// would scale by a million.
			/// </summary>
			private void Correction()
			{
				datacoefficients.Prijmy *= 1000d;
				datacoefficients.Zavazky *= 1000d;
				datacoefficients.Majetek *= 1000d;
			}
		
			/// <summary>
			/// Records codes on the inherited Exception and does not throw itself.
			/// </summary>
			public override void Control(double[] AccountingStatement)
			{
				// all coefficients should be >= 0
				for (int i = 1; i < NumberOfAccountingStatementItems; i++)
				{
					// Index 0 (SP001) is not checked here; a non-positive SP001 is instead turned
					// into negative infinity by InnerCalculate. The code is E15 followed by the
					// one-based position, so i = 1 gives E152 and i = 5 gives E156.
					if (AccountingStatement[i] < 0) Exception.AddErrorCode("E15" + (i + 1).ToString());
				}

				// Adds E160 when SP006 is below SP004 + SP005, for example 100 against 60 + 50.
				// Equality passes.
				if (AccountingStatement[(int) Field.SP006] <
					AccountingStatement[(int) Field.SP004] + AccountingStatement[(int) Field.SP005])
				{
					Exception.AddErrorCode("E160");
				}
			}
		}
	}
	
	namespace SIMPLE
	{
		/// <summary>
		/// Reads a nine-item statement: SP002 is used only in Ziskovost, SP003 and SP004 make
		/// Zavazky, and SP005 through SP009 make Majetek.
		/// </summary>
		internal class DataStructSPOSVCDE01 : DataStruct
		{
			public const int NumberOfAccountingStatementItems = 9;
		
			#region Constructors
			public DataStructSPOSVCDE01()
			{
			}
			#endregion
			public enum Field
			{
				SP001, SP002, SP003,
				SP004, SP005, SP006,
				SP007, SP008, SP009
			}
		
			public override void InnerCalculate(double[] AccountingStatement)
			{
				datacoefficients.Prijmy  = AccountingStatement[(int) Field.SP001];
				datacoefficients.Zavazky = AccountingStatement[(int) Field.SP003] + 
					AccountingStatement[(int) Field.SP004];
				datacoefficients.Majetek = AccountingStatement[(int) Field.SP005] +
					AccountingStatement[(int) Field.SP006] +
					AccountingStatement[(int) Field.SP007] +
					AccountingStatement[(int) Field.SP008] +
					AccountingStatement[(int) Field.SP009];
				// Only exact zero is guarded here, so a negative SP001 still divides. Example:
				// SP001 = -100 and SP002 = -50 give (-100 + 50) / -100 = 0.5. Control reports that
				// negative SP001 as E251.
				if (AccountingStatement[(int) Field.SP001] == 0)
				{
					datacoefficients.Ziskovost = double.NegativeInfinity;
				}
				else
				{
					datacoefficients.Ziskovost = 
						(AccountingStatement[(int) Field.SP001] - AccountingStatement[(int) Field.SP002])
						/
						AccountingStatement[(int) Field.SP001];
				}
				Correction();
			}
		
			private void Correction()
			{
				datacoefficients.Prijmy *= 1000d;
				datacoefficients.Zavazky *= 1000d;
				datacoefficients.Majetek *= 1000d;
			}
		
			public override void Control(double[] AccountingStatement)
			{
				// all coefficients should be >= 0
				for (int i = 0; i < NumberOfAccountingStatementItems; i++)
				{
					// Checks every index, SP001 included. The code is E25 followed by the
					// one-based position, so i = 0 gives E251 and i = 8 gives E259.
					if ((AccountingStatement[i] < 0)) Exception.AddErrorCode("E25" + (i + 1).ToString());
				}
			}
		}
	}
	
	namespace SIMPLE
	{
		/// <summary>
		/// Uses the same nine-item layout, formulas, zero guard and E251–E259 codes as
		/// DataStructSPOSVCDE01.
		/// </summary>
		internal class DataStructSPOSVCPAU01 : DataStruct
		{
			public const int NumberOfAccountingStatementItems = 9;
		
			#region Constructors
			public DataStructSPOSVCPAU01()
			{
			}
			#endregion
			public enum Field
			{
				SP001, SP002, SP003,
				SP004, SP005, SP006,
				SP007, SP008, SP009
			}
		
			public override void InnerCalculate(double[] AccountingStatement)
			{
				datacoefficients.Prijmy  = AccountingStatement[(int) Field.SP001];
				datacoefficients.Zavazky = AccountingStatement[(int) Field.SP003] + 
					AccountingStatement[(int) Field.SP004];
				datacoefficients.Majetek = AccountingStatement[(int) Field.SP005] +
					AccountingStatement[(int) Field.SP006] +
					AccountingStatement[(int) Field.SP007] +
					AccountingStatement[(int) Field.SP008] +
					AccountingStatement[(int) Field.SP009];
				// Guards only exact zero, as in DataStructSPOSVCDE01; a negative SP001 divides
				// normally.
				if (AccountingStatement[(int) Field.SP001] == 0)
				{
					datacoefficients.Ziskovost = double.NegativeInfinity;
				}
				else
				{
					datacoefficients.Ziskovost = 
						(AccountingStatement[(int) Field.SP001] - AccountingStatement[(int) Field.SP002])
						/
						AccountingStatement[(int) Field.SP001];
				}
				Correction();
			}
		
			private void Correction()
			{
				datacoefficients.Prijmy *= 1000d;
				datacoefficients.Zavazky *= 1000d;
				datacoefficients.Majetek *= 1000d;
			}
			
			public override void Control(double[] AccountingStatement)
			{
				// all coefficients should be >= 0
				for (int i = 0; i < NumberOfAccountingStatementItems; i++)
				{
					// Position 1 gives E251 and position 9 gives E259, the same codes the DE
					// layout uses.
					if ((AccountingStatement[i] < 0)) Exception.AddErrorCode("E25" + (i + 1).ToString());
				}
			}
		}
	}
	
	namespace SIMPLE
	{
		/// <summary>
		/// Uses the same six-item layout, formulas, E152–E156 codes and E160 balance check as
		/// DataStructSPPOPUZ01.
		/// </summary>
		internal class DataStructSPOSVCPU01 : DataStruct
		{
			public const int NumberOfAccountingStatementItems = 6;
		
			#region Constructors
			public DataStructSPOSVCPU01()
			{
			}
			#endregion
			public enum Field
			{
				SP001, SP002, SP003,
				SP004, SP005, SP006
			}
		
			public override void InnerCalculate(double[] AccountingStatement)
			{
				datacoefficients.Prijmy  = AccountingStatement[(int) Field.SP003];
				datacoefficients.Zavazky = AccountingStatement[(int) Field.SP004] + 
					AccountingStatement[(int) Field.SP005];
				datacoefficients.Majetek = AccountingStatement[(int) Field.SP006];
				// A non-positive SP001 gives negative infinity rather than a ratio.
				if (AccountingStatement[(int) Field.SP001] <= 0)
				{
					datacoefficients.Ziskovost = double.NegativeInfinity;
				}
				else
				{
					datacoefficients.Ziskovost = 
						(AccountingStatement[(int) Field.SP001] - AccountingStatement[(int) Field.SP002])
						/
						AccountingStatement[(int) Field.SP001];
				}
				Correction();
			}
		
			private void Correction()
			{
				datacoefficients.Prijmy *= 1000d;
				datacoefficients.Zavazky *= 1000d;
				datacoefficients.Majetek *= 1000d;
			}
		
			public override void Control(double[] AccountingStatement)
			{
				// all coefficients should be >= 0
				for (int i = 1; i < NumberOfAccountingStatementItems; i++)
				{
					if (AccountingStatement[i] < 0) Exception.AddErrorCode("E15" + (i + 1).ToString());
				}
				
				if (AccountingStatement[(int) Field.SP006] <
					AccountingStatement[(int) Field.SP004] + AccountingStatement[(int) Field.SP005])
				{
					Exception.AddErrorCode("E160");
				}
			}
		}
	}
	
	namespace SIMPLE
	{
		/// <summary>
		/// Uses the same six-item layout and checks as DataStructSPOSVCPU01 and
		/// DataStructSPPOPUZ01.
		/// </summary>
		internal class DataStructSPOSVCPUZ01 : DataStruct
		{
			public const int NumberOfAccountingStatementItems = 6;
		
			#region Constructors
			public DataStructSPOSVCPUZ01()
			{
			}
			#endregion
			public enum Field
			{
				SP001, SP002, SP003,
				SP004, SP005, SP006
			}

			public override void InnerCalculate(double[] AccountingStatement)
			{
				datacoefficients.Prijmy  = AccountingStatement[(int) Field.SP003];
				datacoefficients.Zavazky = AccountingStatement[(int) Field.SP004] + 
					AccountingStatement[(int) Field.SP005];
				datacoefficients.Majetek = AccountingStatement[(int) Field.SP006];
				if (AccountingStatement[(int) Field.SP001] <= 0)
				{
					datacoefficients.Ziskovost = double.NegativeInfinity;
				}
				else
				{
					datacoefficients.Ziskovost = 
						(AccountingStatement[(int) Field.SP001] - AccountingStatement[(int) Field.SP002])
						/
						AccountingStatement[(int) Field.SP001];
				}
				Correction();
			}
		
			private void Correction()
			{
				datacoefficients.Prijmy *= 1000d;
				datacoefficients.Zavazky *= 1000d;
				datacoefficients.Majetek *= 1000d;
			}
			
			public override void Control(double[] AccountingStatement)
			{
				// all coefficients should be >= 0
				for (int i = 1; i < NumberOfAccountingStatementItems; i++)
				{
					if (AccountingStatement[i] < 0) Exception.AddErrorCode("E15" + (i + 1).ToString());
				}
				// The balance check runs even when the sign loop has already added codes, so one
				// statement can report both kinds.
				if (AccountingStatement[(int) Field.SP006] <
					AccountingStatement[(int) Field.SP004] + AccountingStatement[(int) Field.SP005])
				{
					Exception.AddErrorCode("E160");
				}
			}
		}
	}
	
	namespace SIMPLE
	{
		/// <summary>
		/// Reads twelve items named differently from the SP layouts. D010 and D011 feed Ziskovost,
		/// Z010, Z011 and Z014 sum to Zavazky, and Z001 plus Z003 through Z008 sum to Majetek.
		/// </summary>
		internal class DataStructDE01 : DataStruct
		{
			public const int NumberOfAccountingStatementItems = 12;
		
			#region Constructors
			public DataStructDE01()
			{
			}
			#endregion
			public enum Field
			{
				D010, D011, Z001,
				Z003, Z004, Z005,
				Z006, Z007, Z008,
				Z010, Z011, Z014
			}
		
			public override void InnerCalculate(double[] AccountingStatement)
			{
				datacoefficients.Prijmy  = AccountingStatement[(int) Field.D010];
				datacoefficients.Zavazky = AccountingStatement[(int) Field.Z010] + 
					AccountingStatement[(int) Field.Z011] +
					AccountingStatement[(int) Field.Z014];
				datacoefficients.Majetek = AccountingStatement[(int) Field.Z001] +
					AccountingStatement[(int) Field.Z003] +
					AccountingStatement[(int) Field.Z004] +
					AccountingStatement[(int) Field.Z005] +
					AccountingStatement[(int) Field.Z006] +
					AccountingStatement[(int) Field.Z007] +
					AccountingStatement[(int) Field.Z008];
				// Same guard as the six-item layouts: a D010 at or below zero gives negative
				// infinity.
				if (AccountingStatement[(int) Field.D010] <= 0)
				{
					datacoefficients.Ziskovost = double.NegativeInfinity;
				}
				else
				{
					datacoefficients.Ziskovost = 
						(AccountingStatement[(int) Field.D010] - AccountingStatement[(int) Field.D011])
						/
						AccountingStatement[(int) Field.D010];
				}
			}
		
			private void Correction()
			{
				datacoefficients.Prijmy *= 1000d;
				datacoefficients.Zavazky *= 1000d;
				datacoefficients.Majetek *= 1000d;
			}
		
			public override void Control(double[] AccountingStatement)
			{
				// all coefficients should be >= 0
				for (int i = 0; i < NumberOfAccountingStatementItems; i++)
				{
					// The code is E followed by 450 plus the one-based position. So i = 0 (D010)
					// gives E451 and i = 11 (Z014) gives E462.
					if (AccountingStatement[i] < 0) Exception.AddErrorCode("E" + (450 + (i + 1)).ToString());
				}
			}
		}
	}

	#endregion

	#endregion
	
	#region ALVIVIK definitions

	namespace ALVIVIK
	{
		/// <summary>
		/// FONP01 is the only template AccountingStatementTransformer accepts. Unknown, like any
		/// other value, makes it throw with code E000.
		/// </summary>
		internal sealed class DefinitionType 
		{
			#region Constructors
			public DefinitionType()
			{
			}
			#endregion
			public enum apptype
			{
				Internal_eB,
				External_eB
			}

			public enum template
			{
				FONP01,
				Unknown
			}
		}
	}

	namespace ALVIVIK
	{
		/// <summary>
		/// Works the same way as the SIMPLE exception: DataStruct.Throw raises it once any code has
		/// been added.
		/// </summary>
		internal class ScoringBusinessALVIVIKException : Exception
		{
			private ArrayList ErrorCode;
			private bool ThrowThisException;
			#region Constructors
			public ScoringBusinessALVIVIKException() : base()
			{
				ThrowThisException = false;
				ErrorCode = new ArrayList();
			}
			#endregion
			public ArrayList GetErrorCode()
			{
				return ErrorCode;
			}
			public void AddErrorCode(string Code)
			{
				ErrorCode.Add(Code);
				ThrowThisException = true;
			}
			public bool ThrowException()
			{
				return ThrowThisException;
			}
		}
	}
	
	namespace ALVIVIK
	{
		/// <summary>
		/// Each Field member sits at the same index as its own name in List, so
		/// List[(int)Field.LOAN_NDVZ_Basic] is "LOAN_NDVZ_Basic". A new value must go into both at
		/// the same position. DataStructFONP01 checks field M017 against this list, with error
		/// E352.
		/// </summary>
		internal sealed class LOAN_NDVZ
		{
			#region Constructors
			private LOAN_NDVZ()
			{
			}
			#endregion

			public enum Field
			{
				LOAN_NDVZ_University, LOAN_NDVZ_Skilled, LOAN_NDVZ_Basic,
				LOAN_NDVZ_HighSchoolWithExam
			}
		
			/// <summary>
			/// Read on every call to CreateArrayList and IsInList, so changes to its contents show
			/// up there.
			/// </summary>
			public static string[] List =
				new string[] { "LOAN_NDVZ_University", "LOAN_NDVZ_Skilled", "LOAN_NDVZ_Basic", 
								 "LOAN_NDVZ_HighSchoolWithExam" };
		
			/// <summary>
			/// Builds a new ArrayList on each read. This matters because ValidateCatValue appends
			/// to the list it receives.
			/// </summary>
			static public ArrayList GetArrayList
			{
				get
				{
					return CreateArrayList();
				}
			}
		
			static public ArrayList CreateArrayList()
			{
				ArrayList AL = new ArrayList();
				foreach (string value in List)
				{
					AL.Add(value);
				}
				return AL;
			}
		
			/// <summary>
			/// Compares the whole string, case-sensitively and with culture rules. The loop goes on
			/// after a match, but the result is the same. A null argument matches nothing and
			/// returns false.
			/// </summary>
			static public bool IsInList(string listtype)
			{
				bool state = false;
				for (int i = 0; i < List.Length; i++)
				{
					if (string.Compare(listtype,List[i]) == 0)
					{
						state = true;
					}
				}
				return state;
			}
		}
	}
	
	namespace ALVIVIK
	{
		/// <summary>
		/// Same structure as LOAN_NDVZ, with five values kept in the same order in Field and List.
		/// DataStructFONP01 checks field M018 against it, with error E352's neighbour E353.
		/// </summary>
		internal sealed class LOAN_PRPO
		{
			#region Constructors
			private LOAN_PRPO()
			{
			}
			#endregion

			public enum Field
			{
				LOAN_PRPO_Unempl, LOAN_PRPO_Enterpreneur, LOAN_PRPO_FreeOcc,
				LOAN_PRPO_SpecifDur, LOAN_PRPO_NonspecifDur
			}
		
			public static string[] List =
				new string[] { "LOAN_PRPO_Unempl", "LOAN_PRPO_Enterpreneur", "LOAN_PRPO_FreeOcc", 
								 "LOAN_PRPO_SpecifDur", "LOAN_PRPO_NonspecifDur" };
		
			static public ArrayList GetArrayList
			{
				get
				{
					return CreateArrayList();
				}
			}
		
			static public ArrayList CreateArrayList()
			{
				ArrayList AL = new ArrayList();
				foreach (string value in List)
				{
					AL.Add(value);
				}
				return AL;
			}
		
			static public bool IsInList(string listtype)
			{
				bool state = false;
				for (int i = 0; i < List.Length; i++)
				{
					if (string.Compare(listtype,List[i]) == 0)
					{
						state = true;
					}
				}
				return state;
			}
		}
	}
	
	namespace ALVIVIK
	{
		/// <summary>
		/// Same structure as LOAN_NDVZ, with fifteen values whose Field and List order must match.
		/// DataStructFONP01 checks field M030 against it, with error E355.
		/// </summary>
		internal sealed class LOAN_SOZAM
		{
			#region Constructors
			private LOAN_SOZAM()
			{
			}
			#endregion

			public enum Field
			{
				LOAN_SOZAM_NonQual, LOAN_SOZAM_Worker, LOAN_SOZAM_Craftsman,
				LOAN_SOZAM_Service, LOAN_SOZAM_Unempl, LOAN_SOZAM_ServAndTrade,
				LOAN_SOZAM_RetiredOldAge, LOAN_SOZAM_Student, LOAN_SOZAM_Mother,
				LOAN_SOZAM_Manager, LOAN_SOZAM_RetiredInvalid, LOAN_SOZAM_Army,
				LOAN_SOZAM_Scie, LOAN_SOZAM_Tech, LOAN_SOZAM_Admin
			}
		
			public static string[] List =
				new string[] { "LOAN_SOZAM_NonQual", "LOAN_SOZAM_Worker", "LOAN_SOZAM_Craftsman", 
								 "LOAN_SOZAM_Service", "LOAN_SOZAM_Unempl", "LOAN_SOZAM_ServAndTrade", 
								 "LOAN_SOZAM_RetiredOldAge", "LOAN_SOZAM_Student", "LOAN_SOZAM_Mother", 
								 "LOAN_SOZAM_Manager", "LOAN_SOZAM_RetiredInvalid", "LOAN_SOZAM_Army", 
								 "LOAN_SOZAM_Scie", "LOAN_SOZAM_Tech", "LOAN_SOZAM_Admin" };
		
			static public ArrayList GetArrayList
			{
				get
				{
					return CreateArrayList();
				}
			}
		
			static public ArrayList CreateArrayList()
			{
				ArrayList AL = new ArrayList();
				foreach (string value in List)
				{
					AL.Add(value);
				}
				return AL;
			}
		
			static public bool IsInList(string listtype)
			{
				bool state = false;
				for (int i = 0; i < List.Length; i++)
				{
					if (string.Compare(listtype,List[i]) == 0)
					{
						state = true;
					}
				}
				return state;
			}
		}
	}
	
	namespace ALVIVIK
	{
		/// <summary>
		/// Same structure as LOAN_NDVZ, with four values. DataStructFONP01 checks field M019
		/// against it, with error E354.
		/// </summary>
		internal sealed class LOAN_STAV
		{
			#region Constructors
			private LOAN_STAV()
			{
			}
			#endregion

			public enum Field
			{
				LOAN_STAV_Divorced, LOAN_STAV_Widow, LOAN_STAV_Single,
				LOAN_STAV_Married
			}

			public static string[] List =
				new string[] { "LOAN_STAV_Divorced", "LOAN_STAV_Widow", "LOAN_STAV_Single", 
								 "LOAN_STAV_Married" };
		
			static public ArrayList GetArrayList
			{
				get
				{
					return CreateArrayList();
				}
			}
		
			static public ArrayList CreateArrayList()
			{
				ArrayList AL = new ArrayList();
				foreach (string value in List)
				{
					AL.Add(value);
				}
				return AL;
			}
		
			static public bool IsInList(string listtype)
			{
				bool state = false;
				for (int i = 0; i < List.Length; i++)
				{
					if (string.Compare(listtype,List[i]) == 0)
					{
						state = true;
					}
				}
				return state;
			}
		}
	}

	namespace ALVIVIK
	{
		/// <summary>
		/// Same structure as LOAN_NDVZ, with two values in matching order.
		/// </summary>
		internal sealed class LOAN_SEPAR
		{
			#region Constructors
			private LOAN_SEPAR()
			{
			}
			#endregion

			public enum Field
			{
				LOAN_SEPAR_No, LOAN_SEPAR_Yes
			}
		
			public static string[] List =
				new string[] { "LOAN_SEPAR_No", "LOAN_SEPAR_Yes" };
		
			static public ArrayList GetArrayList
			{
				get
				{
					return CreateArrayList();
				}
			}
		
			static public ArrayList CreateArrayList()
			{
				ArrayList AL = new ArrayList();
				foreach (string value in List)
				{
					AL.Add(value);
				}
				return AL;
			}
		
			static public bool IsInList(string listtype)
			{
				bool state = false;
				for (int i = 0; i < List.Length; i++)
				{
					if (string.Compare(listtype,List[i]) == 0)
					{
						state = true;
					}
				}
				return state;
			}
		}
	}
	
	namespace ALVIVIK
	{
		/// <summary>
		/// Same structure as LOAN_NDVZ, with eight values in matching order.
		/// </summary>
		internal sealed class LOAN_DRBY
		{
			#region Constructors
			private LOAN_DRBY()
			{
			}
			#endregion

			public enum Field
			{
				LOAN_DRBY_CoopHouseOrApartm, LOAN_DRBY_Other, LOAN_DRBY_Hostel,
				LOAN_DRBY_Rent2, LOAN_DRBY_MunicipalOrStateApar, LOAN_DRBY_Rent,
				LOAN_DRBY_OwnHouseOrApartm, LOAN_DRBY_WithParents
			}
		
			public static string[] List =
				new string[] { "LOAN_DRBY_CoopHouseOrApartm", "LOAN_DRBY_Other", 
								 "LOAN_DRBY_Hostel", "LOAN_DRBY_Rent2", 
								 "LOAN_DRBY_MunicipalOrStateApar", "LOAN_DRBY_Rent", 
								 "LOAN_DRBY_OwnHouseOrApartm", "LOAN_DRBY_WithParents" };
		
			static public ArrayList GetArrayList
			{
				get
				{
					return CreateArrayList();
				}
			}
		
			static public ArrayList CreateArrayList()
			{
				ArrayList AL = new ArrayList();
				foreach (string value in List)
				{
					AL.Add(value);
				}
				return AL;
			}
		
			static public bool IsInList(string listtype)
			{
				bool state = false;
				for (int i=0; i < List.Length; i++)
				{
					if (string.Compare(listtype,List[i]) == 0)
					{
						state = true;
					}
				}
				return state;
			}
		}
	}
	
	namespace ALVIVIK
	{
		/// <summary>
		/// Same structure as LOAN_NDVZ, with fifteen codes. DataStructFONP01 checks field M014
		/// against it with error E351, and there an empty string also passes.
		/// </summary>
		internal sealed class LOAN_KRAJ
		{
			#region Constructors
			private LOAN_KRAJ()
			{
			}
			#endregion

			public enum Field
			{
				CZ031, CZ032, CZ051, CZ071, CZ072, CZ011, CZ042, CZ052, CZ053,
				CZ061, CZ081, CZ999, CZ021, CZ041, CZ062
			}
		
			public static string[] List =
				new string[] { "CZ031", "CZ032", "CZ051", "CZ071", "CZ072", "CZ011", "CZ042",
								 "CZ052", "CZ053", "CZ061", "CZ081", "CZ999", "CZ021", "CZ041",
								 "CZ062"};
		
		
			static public ArrayList GetArrayList
			{
				get
				{
					return CreateArrayList();
				}
			}
		
			static public ArrayList CreateArrayList()
			{
				ArrayList AL = new ArrayList();
				foreach (string value in List)
				{
					AL.Add(value);
				}
				return AL;
			}
		
			static public bool IsInList(string listtype)
			{
				bool state = false;
				for (int i=0; i < List.Length; i++)
				{
					if (string.Compare(listtype,List[i]) == 0)
					{
						state = true;
					}
				}
				return state;
			}
		}
	}
	
	namespace ALVIVIK
	{
		/// <summary>
		/// A range check with no list. IsInList is true from 0 to 99 inclusive, so 99 passes while
		/// 99.5 and -1 fail. NaN fails because both comparisons are false.
		/// </summary>
		internal sealed class DSOZAM
		{
			// no enum
			private const double MinValue = 0;
			private const double MaxValue = 99;

			#region Constructors
			private DSOZAM()
			{
			}
			#endregion
		
			static public bool IsInList(double listtype)
			{
				bool state = false;
				if (MinValue <= listtype && listtype <= MaxValue) 
				{
					state = true;
				}
				return state;
			}
		}
	}
	
	namespace ALVIVIK
	{
		/// <summary>
		/// Builds the same three formats as the SIMPLE CultureDefinition, but as separate
		/// instances, so changing one class's objects does not affect the other's.
		/// </summary>
		internal class CultureDefinition
		{
			static CultureDefinition()
			{
				myNFIDot2 = new NumberFormatInfo();
				myNFIDot2.NegativeInfinitySymbol = "-Inf";
				myNFIDot2.PositiveInfinitySymbol = "Inf";
				myNFIDot2.NumberDecimalDigits = 2;
				myNFIDot2.NumberDecimalSeparator = ".";
				myNFIDot2.NumberGroupSizes = new int[] { 0 };
				myNFIDot2.NumberGroupSeparator = "";
			
				myNFIDot4 = new NumberFormatInfo();
				myNFIDot4.NegativeInfinitySymbol = "-Inf";
				myNFIDot4.PositiveInfinitySymbol = "Inf";
				myNFIDot4.NumberDecimalDigits = 4;
				myNFIDot4.NumberDecimalSeparator = ".";
				myNFIDot4.NumberGroupSizes = new int[] { 0 };
				myNFIDot4.NumberGroupSeparator = "";
			
				myNFILine = new NumberFormatInfo();
				myNFILine.NegativeInfinitySymbol = "-Inf";
				myNFILine.PositiveInfinitySymbol = "Inf";
				myNFILine.NumberDecimalDigits = 2;
				myNFILine.NumberDecimalSeparator = ",";
				myNFILine.NumberGroupSizes = new int[] { 0 };
				myNFILine.NumberGroupSeparator = "";
			}
		
			static public NumberFormatInfo GetmyNFIDot2()
			{
				return myNFIDot2;
			}
		
			static public NumberFormatInfo GetmyNFIDot4()
			{
				return myNFIDot4;
			}
		
			static public NumberFormatInfo GetmyNFILine()
			{
				return myNFILine;
			}

		    #region Data members
			static private NumberFormatInfo myNFIDot2;
			static private NumberFormatInfo myNFIDot4;
			static private NumberFormatInfo myNFILine;
			#endregion Data members
		}
	}

	namespace ALVIVIK
	{
		/// <summary>
		/// Gathers error codes across several checks. Each failed check appends its code and
		/// returns false, so a caller can run every check and read GetErrorList once.
		/// </summary>
		internal class ValidateClass
		{
			private ArrayList colection;

			#region Constructors
			public ValidateClass()
			{
				colection = new ArrayList();
			}
			#endregion

			public bool IsEmpty
			{
				get
				{
					if (colection.Count == 0)
					{
						return true; 
					}
					else
					{
						return false;
					}
				}
			}

			public ArrayList GetErrorList
			{
				get
				{
					return colection;
				}
			}

			/// <summary>
			/// Set-only: assigning any value, even null, clears the list, and the assigned value is
			/// ignored.
			/// </summary>
			public ArrayList ClearErrorList
			{
				set
				{
					colection.Clear();
				}
			}

			/// <summary>
			/// Passes when hodnota equals an item of the list under a case-sensitive, culture-aware
			/// comparison. A null hodnota never matches, because no item is null.
			/// </summary>
			public bool ValidateCatValue(bool allowEmpty, string hodnota, ArrayList list, string chyba)
			{
				bool state = false;
				// Adds an empty string to the caller's list so an empty value passes. The list is
				// modified, so callers pass a fresh copy (GetArrayList builds a new one on each
				// read); passing a shared list would grow it on every call.
				if (allowEmpty) list.Add(string.Empty);
				foreach (string Item in list)
				{
					if (string.Compare(hodnota,Item) == 0)
					{
						state = true;
					}
				}
				if (!state) 
				{
					this.colection.Add(chyba);
				}
				return state;
			}

			/// <summary>
			/// Checks hodnota against min and max. Luzavreny and Ruzavreny make each bound
			/// inclusive when true and exclusive when false, and cele requires a whole number.
			/// Example with min 0, max 100, both inclusive, cele false: 100 and 3.7 pass, while
			/// 100.5 fails and adds chyba.
			/// </summary>
			public bool ValidateNumValue(bool povinnost, double hodnota, 
				double min, double max, 
				bool Luzavreny, bool Ruzavreny, bool cele,
				string chyba)
			{
				bool state = false;
				if ( 
					(hodnota < min && Luzavreny) 
					|| (hodnota <= min && !Luzavreny)
					|| (hodnota > max && Ruzavreny) 
					|| (hodnota >= max && !Ruzavreny) 
					|| (Math.Floor(hodnota) != hodnota && cele) 
					) 
				{ 
					state = false;
				}
				else 
				{
					state = true;
				}
				// When povinnost is false, NaN counts as a missing value and passes whatever the
				// range checks decided.
				if (!povinnost && double.IsNaN(hodnota))
				{
					state = true;
				}
				if (!state)
				{
					colection.Add(chyba);
				}
				return state;
			}
		}
	}
	
	namespace ALVIVIK
	{
		/// <summary>
		/// Picks the DataStruct for a template once, in the constructor. So an unsupported template
		/// fails when the object is built, with code E000, and not later on Calculate.
		/// </summary>
		internal class AccountingStatementTransformer
		{
			#region Data members
			DataStruct datastruct;
			#endregion Data members

			#region Constructors
			public AccountingStatementTransformer(DefinitionType.template Template)
			{
				datastruct = ChooseDataStruct(Template);
			}
			#endregion 

			private DataStruct ChooseDataStruct(DefinitionType.template Template)
			{
				DataStruct retval;
				switch (Template)
				{
					case DefinitionType.template.FONP01:
						retval = new DataStructFONP01(); break;
					default:
						ScoringBusinessALVIVIKException Exception = new ScoringBusinessALVIVIKException();
						Exception.AddErrorCode("E000"); throw Exception;
				}
				return retval;
			}

			public void Calculate(object[] AccountingStatement)
			{
				// Can throw ScoringBusinessALVIVIKException from validation; on that path
				// InnerCalculate does not run and no coefficients are written.
				datastruct.Calculate(AccountingStatement);
			}

			/// <summary>
			/// Returns the object InnerCalculate fills. It is the same instance on every call, so a
			/// later Calculate overwrites its fields.
			/// </summary>
			public DataCoef GetCoef()
			{
				return datastruct.GetCoef();
			}
		}
	}

	namespace ALVIVIK
	{
		/// <summary>
		/// Base class for the ALVIVIK templates. Subclasses override Control to record codes on
		/// Exception and InnerCalculate to fill datacoefficients, and Calculate fixes the order in
		/// which the two run.
		/// </summary>
		internal class DataStruct
		{
			#region Data members
			public DataCoef datacoefficients;
			/// <summary>
			/// Created once per DataStruct and never cleared. Codes recorded by one Calculate stay
			/// for later calls on the same object, and Throw will raise them again.
			/// </summary>
			public ScoringBusinessALVIVIKException Exception;
			#endregion Data members

			#region Constructors
			public DataStruct()
			{
				datacoefficients = new DataCoef();
				Exception = new ScoringBusinessALVIVIKException();
			}
			#endregion 

			public void Calculate(object[] AccountingStatement)
			{
				// Validation runs first: Throw raises the collected codes before InnerCalculate
				// reads and casts the values.
				Control(AccountingStatement);
				Throw();
				InnerCalculate(AccountingStatement);
			}

			/// <summary>
			/// Empty in the base class, so a plain DataStruct passes validation and computes
			/// nothing.
			/// </summary>
			public virtual void InnerCalculate(object[] AccountingStatement)
			{
			}

			public virtual void Control(object[] AccountingStatement)
			{
			}

			public DataCoef GetCoef()
			{
				return datacoefficients;
			}

			private void Throw()
			{
				if (Exception.ThrowException())
				{
					throw (Exception);
				}
			}
		}
	}
	
	namespace ALVIVIK
	{
		/// <summary>
		/// Maps a 46-item application record of mixed strings and doubles onto DataCoef fields.
		/// Only seven positions are read, and Control checks six of them.
		/// </summary>
		internal class DataStructFONP01 : DataStruct
		{
			public const int NumberOfAccountingStatementItems = 46;
		
			#region Constructors
			public DataStructFONP01()
			{
			}
			#endregion
			public enum Field
			{
				M001, M002, M003, M004, M005, M006, M007, M008, M009, 
				M010, M011, M012, M013, M014, M015, M016, M017, M018,
				M019, M020, M021, M022, M023, M024, M025, M026, M027, 
				M028, M029, M030, M031, M032, M033, M034, M035, M036, 
				M037, M038, M039, M040, M041, M042, M043, M044, M045, 
				M046
			}
		
			/// <summary>
			/// Reports the expected element type for each position. The eleven fields M021–M029,
			/// M031 and M032 are double, and all others are string. The casts in Control and
			/// InnerCalculate depend on the array following this.
			/// </summary>
			public static Type GetFieldType(Field Field)
			{
				switch (Field)
				{
					case Field.M021:
					case Field.M022:
					case Field.M023:
					case Field.M024:
					case Field.M025:
					case Field.M026:
					case Field.M027:
					case Field.M028:
					case Field.M029:
					case Field.M031:
					case Field.M032:
						return typeof(double);
					default:
						return typeof(string);
				}
			}
	
			public override void InnerCalculate(object[] AccountingStatement)
			{
				// M031 is index 30. A null or non-double value there makes the unboxing cast
				// throw; Control performs the same cast first, so it fails there.
				datacoefficients.DSOZAM = (double) AccountingStatement[(int) Field.M031];
				datacoefficients.LOAN_NDVZ  = (string) AccountingStatement[(int) Field.M017];
				datacoefficients.LOAN_PRPO  = (string) AccountingStatement[(int) Field.M018];
				datacoefficients.LOAN_SOZAM  = (string) AccountingStatement[(int) Field.M030];
				datacoefficients.LOAN_STAV  = (string) AccountingStatement[(int) Field.M019];

				// Region falls back to M009 when M014 is empty. M014 itself passes control when
				// empty, because Control passes true to ValidateCatValue for it, which admits the
				// empty string; M009 is not validated here.
				if (string.Compare((string)AccountingStatement[(int) Field.M014],string.Empty) == 0)
				{
					datacoefficients.KRAJ = (string)AccountingStatement[(int) Field.M009];
				}
				else
				{
					datacoefficients.KRAJ = (string)AccountingStatement[(int) Field.M014];
				}
			}
		
			public override void Control(object[] AccountingStatement)
			{
				// A fresh ValidateClass on each call, so its error list starts empty. Its codes
				// are copied into this instance's Exception at the end.
				ValidateClass Ve = new ValidateClass();
				// Only M014 passes true for allowEmpty, so an empty M014 is accepted; the other
				// four lists reject the empty string.
				Ve.ValidateCatValue(true,(string) AccountingStatement[(int) Field.M014], LOAN_KRAJ.GetArrayList,"E351");
				Ve.ValidateCatValue(false,(string)AccountingStatement[(int) Field.M017], LOAN_NDVZ.GetArrayList,"E352");
				Ve.ValidateCatValue(false,(string)AccountingStatement[(int) Field.M018], LOAN_PRPO.GetArrayList,"E353");
				Ve.ValidateCatValue(false,(string)AccountingStatement[(int) Field.M019], LOAN_STAV.GetArrayList,"E354");
				Ve.ValidateCatValue(false,(string)AccountingStatement[(int) Field.M030], LOAN_SOZAM.GetArrayList,"E355");
				// M031 must lie between 0 and 100 inclusive and need not be whole. NaN passes
				// because povinnost is false. For example, 45.5 passes and 100.5 adds E356.
				Ve.ValidateNumValue(false,(double)AccountingStatement[(int) Field.M031],
					0,
					100,
					true,
					true,
					false,
					"E356");
				// Every failure is transferred, so one call can report several codes, for example
				// E352 and E356 together.
				foreach (string Item in Ve.GetErrorList)
				{
					this.Exception.AddErrorCode(Item);
				}
			}
		}
	}

	#endregion

}
