/*
 * Turns the parsed accounting items of a template in the SIMPLE namespace into the DataCoef
 * coefficients used for scoring. AccountingStatementTransformer picks a DataStruct subclass by
 * template in its constructor and throws E000 for an unknown one. DataStruct.Calculate validates
 * first and throws all collected codes before computing anything, so coefficients are filled only
 * for input that passed Control.
 */
using System;
using ScoringBusiness;

namespace ScoringBusiness.SIMPLE
{
	/// <summary>
	/// Summary description for AccountingStatementTransformer.
	/// </summary>
	internal class AccountingStatementTransformer
	{
		private DataStruct datastruct;


		/// <summary>
		/// Konstruktor
		/// </summary>
		public AccountingStatementTransformer(DefinitionType.template Template)
		{
			datastruct = ChooseDataStruct(Template);
		}

		private DataStruct ChooseDataStruct(DefinitionType.template Template)
		{
			DataStruct datastrucloc;
			// Lists the same seven templates as the parser selection, so a template that passes
			// parsing also finds a DataStruct here.
			switch (Template)
			{
				case DefinitionType.template.SPPOPU01:
					datastrucloc = new DataStructSPPOPU01();
					break;
				case DefinitionType.template.SPPOPUZ01:
					datastrucloc = new DataStructSPPOPUZ01();
					break;
				case DefinitionType.template.SPOSVCDE01:
					datastrucloc = new DataStructSPOSVCDE01();
					break;
				case DefinitionType.template.SPOSVCPAU01:
					datastrucloc = new DataStructSPOSVCPAU01();
					break;
				case DefinitionType.template.SPOSVCPU01:
					datastrucloc = new DataStructSPOSVCPU01();
					break;
				case DefinitionType.template.SPOSVCPUZ01:
					datastrucloc = new DataStructSPOSVCPUZ01();
					break;
				case DefinitionType.template.DE01:
					datastrucloc = new DataStructDE01();
					break;
				default:
					ScoringBusinessSIMPLEException ThrowingException = new ScoringBusinessSIMPLEException();
					ThrowingException.AddErrorCode("E000");
					throw ThrowingException;
			}
			return datastrucloc;		
		}

		public void Calculate(double[] AccountingStetement)
		{
			datastruct.Calculate(AccountingStetement);
		}

		public DataCoef GetCoef()
		{
			return datastruct.GetCoef();
		}
	}
	
	#region HierarchyClasses
	
	/// <summary>
	/// Hierarchy class --> all Structures overwhelm this class - POZN.Transformeru
	/// </summary>
	internal class DataStruct 
	{
		/// <summary>
		/// Filled by InnerCalculate; GetCoef returns this same object. Each DataStruct gets a fresh
		/// instance, so calling GetCoef before Calculate returns it as DataCoef's constructor left
		/// it.
		/// </summary>
		public DataCoef datacoefficients;
		/// <summary>
		/// Public so that subclass Control overrides can add codes; Throw raises it after Control
		/// has run.
		/// </summary>
		public ScoringBusinessSIMPLEException Exception;

		public DataStruct()
		{
			datacoefficients = new DataCoef();
			Exception = new ScoringBusinessSIMPLEException();
		}

		public void Calculate(double[] AccountingStatement)
		{
			// Control and Throw run before InnerCalculate, so a failed check stops the calculation
			// and no coefficient is set.
			Control(AccountingStatement);
			Throw();
			InnerCalculate(AccountingStatement);
		}

		public virtual void InnerCalculate(double[] AccountingStatement)
		{
		}

		public virtual void Control(double[] AccountingStatement)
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
				throw Exception;
			}
		}
	}

	/// <summary>
	/// Jednoduchý podnikatel - vyčísťovací základ menší než 1 mil
	/// </summary>
	/// <returns></returns>
	internal class DataStructSPPOPU01 : DataStruct
	{
		/// <summary>
		/// Matches the item count DataParserSPPOPU01 reads. The Field values 0 to 5 serve as the
		/// array indices.
		/// </summary>
		public const int NumberOfAccountingStatementItems = 6;
		public enum Field
		{
			SP001,
			SP002,
			SP003,
			SP004,
			SP005,
			SP006
		}
	

		public DataStructSPPOPU01() : base()
		{
		}

		public override void InnerCalculate(double[] AccountingStatement)
		{
			// !!!!!! nutné násobit 1000
			datacoefficients.Prijmy = AccountingStatement[(int)Field.SP003];
			// Prijmy is SP003, Zavazky is SP004+SP005 and Majetek is SP006. Ziskovost is
			// (SP001−SP002)/SP001: for example, SP001=200 and SP002=150 give 0.25. An SP001 of
			// zero or less gives negative infinity instead of dividing by it.
			datacoefficients.Zavazky = AccountingStatement[(int)Field.SP004] + AccountingStatement[(int)Field.SP005];
			datacoefficients.Majetek = AccountingStatement[(int)Field.SP006];
			// rentability - existuji dve moznosti pro ziskovost
			if (AccountingStatement[(int)Field.SP001] <= 0) // vyloučit zápornost a nulu
			{
				datacoefficients.Ziskovost = double.NegativeInfinity;
			}
			else
			{
				datacoefficients.Ziskovost = (AccountingStatement[(int)Field.SP001] - AccountingStatement[(int)Field.SP002]) / AccountingStatement[(int)Field.SP001];
			}

			// Runs after all four values are set. It scales only the three amounts, because
			// Ziskovost is a ratio.
			Correction();
		}

		public override void Control(double[] AccountingStatement)
		{
			// první iterace jsou zárveň nezáporné
			for (int i = 1; i < NumberOfAccountingStatementItems; i++)
			{
				if (AccountingStatement[i] < 0)
				{
					Exception.AddErrorCode("E15" + (i+1).ToString());
				}
			}
			// kontrola aktiv
			if (AccountingStatement[(int)DataStructSPPOPU01.Field.SP006] < AccountingStatement[(int)DataStructSPPOPU01.Field.SP004] + AccountingStatement[(int)DataStructSPPOPU01.Field.SP005])
			{
				Exception.AddErrorCode("E160");
			}
		}

		private void Correction()
		{
			// Korekce udaju tykajici se soumeritelnosti vyci sly (v prichode) 
			// vuci polozkam rozvahy, kde 1 000 = 1 tis. Kc
			// (Problem slazeni se v mailu s klientem; nemelo by to delat problemy ve vypoctech)
			datacoefficients.Prijmy = datacoefficients.Prijmy * 1000;
			datacoefficients.Zavazky = datacoefficients.Zavazky * 1000;
			datacoefficients.Majetek = datacoefficients.Majetek * 1000;
		}

	
	}

	#endregion
}
