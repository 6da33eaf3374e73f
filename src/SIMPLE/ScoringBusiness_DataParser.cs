/*
 * Reads the numeric accounting items of the first AccountingStatement in an application document
 * into a double array for the templates of the SIMPLE namespace. In its constructor,
 * AccountingStatementParser maps the template to one of seven DataParser subclasses and throws a
 * ScoringBusinessSIMPLEException with E000 for any other template. DataParser.ParseXml runs the
 * subclass's InnerParseXml, then Control, then throws all collected error codes together. Every
 * item is numeric and required: a missing or unparseable value always records its error code. The
 * caller reads the array with GetAccountingStatementItems after ParseXml has returned.
 */
using System;
using System.Xml;
using ScoringBusiness;

namespace ScoringBusiness.SIMPLE
{
	/// <summary>
	/// Summary description for AccountingStatementParser.
	/// </summary>
	internal class AccountingStatementParser
	{
		/// <summary>
		/// Chosen once in the constructor; ParseXml and GetAccountingStatementItems both forward to
		/// this instance.
		/// </summary>
		private DataParser dataparser;
		
		/// <summary>
		/// Konstruktor
		/// </summary>
		public AccountingStatementParser(DefinitionType.template Template)
		{
			// An unknown template throws here, before ParseXml runs, and
			// ScoringBusinessSIMPLE.SubjectRate turns that exception into its error document.
			dataparser = ChooserTemplateParser(Template);
		}

		private DataParser ChooserTemplateParser(DefinitionType.template Template)
		{
			DataParser dataparsertemp;
			// Seven templates have parsers, and they share error codes in groups. SPPOPU01,
			// SPPOPUZ01, SPOSVCPU01 and SPOSVCPUZ01 all read SP001 to SP006 with E101 to E106.
			// SPOSVCDE01 and SPOSVCPAU01 read SP001 to SP009 with E201 to E209. DE01 reads D and Z
			// items with E401 to E412. FONP01 is not listed, so it falls to default.
			switch (Template)
			{
				case DefinitionType.template.SPPOPU01:
					dataparsertemp = new DataParserSPPOPU01();
					break;
				case DefinitionType.template.SPPOPUZ01:
					dataparsertemp = new DataParserSPPOPUZ01();
					break;
				case DefinitionType.template.SPOSVCDE01:
					dataparsertemp = new DataParserSPOSVCDE01();
					break;
				case DefinitionType.template.SPOSVCPAU01:
					dataparsertemp = new DataParserSPOSVCPAU01();
					break;
				case DefinitionType.template.SPOSVCPU01:
					dataparsertemp = new DataParserSPOSVCPU01();
					break;
				case DefinitionType.template.SPOSVCPUZ01:
					dataparsertemp = new DataParserSPOSVCPUZ01();
					break;
				case DefinitionType.template.DE01:
					dataparsertemp = new DataParserDE01();
					break;
				default:
					ScoringBusinessSIMPLEException ThrowingException = new ScoringBusinessSIMPLEException();
					ThrowingException.AddErrorCode("E000");
					throw ThrowingException;
			}
			return dataparsertemp;
		}


		public void ParseXml(XmlDocument Document)
		{
			dataparser.ParseXml(Document);
		}

		public double[] GetAccountingStatementItems()
		{
			// Returns the parser's DataField array itself rather than a copy.
			return dataparser.GetAccountingStatementItems();
		}
	}

	#region Datove Strykturty

	/// <summary>
	/// Bazovy tridy - povinne polozky
	/// </summary>
	internal  class DataParser
	{
		public const int NumberOfAccountingItems = 0;
        /// <summary>
        /// One value per item, at the index InnerParseXml assigns. A new double array starts at
        /// 0.0, so an item that fails to parse stays at 0.0 while its error code is recorded. In
        /// SubjectRate the array is read only after ParseXml has returned without throwing.
        /// </summary>
        public double[] DataField;

		/// <summary>
		/// Error collector for the whole parse, created by the private constructor. Every failed
		/// item adds its code to this one instance.
		/// </summary>
		private ScoringBusinessSIMPLEException Exception;

		/// <summary>
		/// Reachable only through DataParser(int), so the collector exists before InnerParseXml
		/// runs.
		/// </summary>
		private DataParser()
		{
			Exception = new ScoringBusinessSIMPLEException();
		}
		
		public DataParser(int len) : this()
		{
			// The length is the subclass's NumberOfAccountingStatementItems. Each InnerParseXml
			// writes indices from 0 upward, so the length must cover its highest index: 5, 8 or 11
			// depending on the template.
			DataField = new double[len];
		}

		public void ParseXml(XmlDocument Document)
		{
			// Reading comes first, Control second and Throw last. The codes from every item are
			// therefore gathered before a single exception is raised.
			InnerParseXml(Document);
			Control();
			Throw();
		}

		public virtual void InnerParseXml(XmlDocument Document)
		{
		}

		public virtual void Control()
		{

		}

		public double[] GetAccountingStatementItems()
		{
			return DataField;
		}

		/// <summary>
		/// Parses the first node matching XPath with the GetmyNFIDot2 format into DataField[field].
		/// Three cases all land in the catch: a missing node (SelectSingleNode gives null, so
		/// InnerText throws), empty text, and text the format rejects. The catch adds ErrCode and
		/// leaves the slot unchanged, which is 0.0 on a freshly built parser. There is no second
		/// format and no optional flag, so each failure is reported.
		/// </summary>
		public void TryAssignNumber(XmlNode Node, string XPath, int field, string ErrCode)
		{
			try
			{
				// An XPath that starts with / is evaluated from the document root whatever Node
				// is, and only the first matching AccountingStatement is read.
				string StrValue = Node.SelectSingleNode(XPath).InnerText;
                DataField[field] = double.Parse(StrValue, CultureDefinition.GetmyNFIDot2());
			}
			catch
			{
				Exception.AddErrorCode(ErrCode);
			}
		}

		private void Throw()
		{
			// When the collector's ThrowException() returns true, the collector itself is thrown.
			// It carries every code added so far to the catch in
			// ScoringBusinessSIMPLE.SubjectRate.
			if (Exception.ThrowException())
			{
				throw Exception;
			}
		}

	}

	/// <summary>
	/// Jednoduchý podnikatel - vyčísťovací základ menší než 1 mil
	/// </summary>
	internal  class DataParserSPPOPU01 : DataParser
	{
		/// <summary>
		/// The array length of 6 comes from DataStructSPPOPU01, whose Field enum lists SP001 to
		/// SP006 in the same order used below.
		/// </summary>
		public DataParserSPPOPU01() : base(DataStructSPPOPU01.NumberOfAccountingStatementItems)
		{
		}

		/// <summary>
		/// Item SPnnn goes to slot nnn−1 and uses code E10n. For example, a missing SP004 leaves
		/// slot 3 at 0.0 and records E104.
		/// </summary>
		public override void InnerParseXml(XmlDocument Document)
		{
			XmlNode root = Document.DocumentElement;
			TryAssignNumber(root, "/Application/AccountingStatements/AccountingStatement/AccountingStatementItems/SP001", 0, "E101");
			TryAssignNumber(root, "/Application/AccountingStatements/AccountingStatement/AccountingStatementItems/SP002", 1, "E102");
			TryAssignNumber(root, "/Application/AccountingStatements/AccountingStatement/AccountingStatementItems/SP003", 2, "E103");
			TryAssignNumber(root, "/Application/AccountingStatements/AccountingStatement/AccountingStatementItems/SP004", 3, "E104");
			TryAssignNumber(root, "/Application/AccountingStatements/AccountingStatement/AccountingStatementItems/SP005", 4, "E105");
			TryAssignNumber(root, "/Application/AccountingStatements/AccountingStatement/AccountingStatementItems/SP006", 5, "E106");
		}

		/// <summary>
		/// No checks here. Sign and asset checks for this template run later, in
		/// DataStructSPPOPU01.Control during Calculate.
		/// </summary>
		public override void Control()
		{
		}

	}

	/// <summary>
	/// Jednoduchý podnikatel - vyčísťovací základ větší než 1 mil
	/// </summary>
	internal  class DataParserSPPOPUZ01 : DataParser
	{
		/// <summary>
		/// The array length comes from DataStructSPPOPUZ01 rather than DataStructSPPOPU01.
		/// </summary>
		public DataParserSPPOPUZ01() : base(DataStructSPPOPUZ01.NumberOfAccountingStatementItems)
		{

		}

		/// <summary>
		/// Reads the same six items with the same codes as DataParserSPPOPU01.
		/// </summary>
		public override void InnerParseXml(XmlDocument Document)
		{
			XmlNode root = Document.DocumentElement;
			TryAssignNumber(root, "/Application/AccountingStatements/AccountingStatement/AccountingStatementItems/SP001", 0, "E101");
			TryAssignNumber(root, "/Application/AccountingStatements/AccountingStatement/AccountingStatementItems/SP002", 1, "E102");
			TryAssignNumber(root, "/Application/AccountingStatements/AccountingStatement/AccountingStatementItems/SP003", 2, "E103");
			TryAssignNumber(root, "/Application/AccountingStatements/AccountingStatement/AccountingStatementItems/SP004", 3, "E104");
			TryAssignNumber(root, "/Application/AccountingStatements/AccountingStatement/AccountingStatementItems/SP005", 4, "E105");
			TryAssignNumber(root, "/Application/AccountingStatements/AccountingStatement/AccountingStatementItems/SP006", 5, "E106");		
		}

		public override void Control()
		{
		}

	}

    /// <summary>
    /// Sdružení - vyčísťovací základ větší než 1 mil
    /// </summary>
    internal  class DataParserSPOSVCDE01 : DataParser
	{
		public DataParserSPOSVCDE01() : base(DataStructSPOSVCDE01.NumberOfAccountingStatementItems)
		{
		}

		/// <summary>
		/// Reads SP001 to SP009 into slots 0 to 8 and uses E201 to E209, so it needs an array of at
		/// least nine.
		/// </summary>
		public override void InnerParseXml(XmlDocument Document)
		{
			XmlNode root = Document.DocumentElement;
			TryAssignNumber(root, "/Application/AccountingStatements/AccountingStatement/AccountingStatementItems/SP001", 0, "E201");
			TryAssignNumber(root, "/Application/AccountingStatements/AccountingStatement/AccountingStatementItems/SP002", 1, "E202");
			TryAssignNumber(root, "/Application/AccountingStatements/AccountingStatement/AccountingStatementItems/SP003", 2, "E203");
			TryAssignNumber(root, "/Application/AccountingStatements/AccountingStatement/AccountingStatementItems/SP004", 3, "E204");
			TryAssignNumber(root, "/Application/AccountingStatements/AccountingStatement/AccountingStatementItems/SP005", 4, "E205");
			TryAssignNumber(root, "/Application/AccountingStatements/AccountingStatement/AccountingStatementItems/SP006", 5, "E206");
			TryAssignNumber(root, "/Application/AccountingStatements/AccountingStatement/AccountingStatementItems/SP007", 6, "E207");
			TryAssignNumber(root, "/Application/AccountingStatements/AccountingStatement/AccountingStatementItems/SP008", 7, "E208");
			TryAssignNumber(root, "/Application/AccountingStatements/AccountingStatement/AccountingStatementItems/SP009", 8, "E209");		
		}

		public override void Control()
		{

		}

	}

	/// <summary>
	/// Sdružení - vyčísťovací základ menší než 1 mil
	/// </summary>
	internal  class DataParserSPOSVCPAU01 : DataParser
	{
		public DataParserSPOSVCPAU01() : base(DataStructSPOSVCPAU01.NumberOfAccountingStatementItems)
		{

		}

		/// <summary>
		/// Same items, slots and codes as DataParserSPOSVCDE01, so the codes alone do not tell
		/// these two templates apart.
		/// </summary>
		public override void InnerParseXml(XmlDocument Document)
		{
			XmlNode root = Document.DocumentElement;
			TryAssignNumber(root, "/Application/AccountingStatements/AccountingStatement/AccountingStatementItems/SP001", 0, "E201");
			TryAssignNumber(root, "/Application/AccountingStatements/AccountingStatement/AccountingStatementItems/SP002", 1, "E202");
			TryAssignNumber(root, "/Application/AccountingStatements/AccountingStatement/AccountingStatementItems/SP003", 2, "E203");
			TryAssignNumber(root, "/Application/AccountingStatements/AccountingStatement/AccountingStatementItems/SP004", 3, "E204");
			TryAssignNumber(root, "/Application/AccountingStatements/AccountingStatement/AccountingStatementItems/SP005", 4, "E205");
			TryAssignNumber(root, "/Application/AccountingStatements/AccountingStatement/AccountingStatementItems/SP006", 5, "E206");
			TryAssignNumber(root, "/Application/AccountingStatements/AccountingStatement/AccountingStatementItems/SP007", 6, "E207");
			TryAssignNumber(root, "/Application/AccountingStatements/AccountingStatement/AccountingStatementItems/SP008", 7, "E208");
			TryAssignNumber(root, "/Application/AccountingStatements/AccountingStatement/AccountingStatementItems/SP009", 8, "E209");		
		}

		public override void Control()
		{

		}

	}
	
	/// <summary>
	/// Sdružení - vyčísťovací základ větší než 1 mil
	/// </summary>
	internal  class DataParserSPOSVCPU01 : DataParser
	{
		public DataParserSPOSVCPU01() : base(DataStructSPOSVCPU01.NumberOfAccountingStatementItems)
		{

		}

		/// <summary>
		/// Same six items and E101 to E106 codes as DataParserSPPOPU01, so an error code alone does
		/// not reveal which of these templates was used.
		/// </summary>
		public override void InnerParseXml(XmlDocument Document)
		{
			XmlNode root = Document.DocumentElement;
			TryAssignNumber(root, "/Application/AccountingStatements/AccountingStatement/AccountingStatementItems/SP001", 0, "E101");
			TryAssignNumber(root, "/Application/AccountingStatements/AccountingStatement/AccountingStatementItems/SP002", 1, "E102");
			TryAssignNumber(root, "/Application/AccountingStatements/AccountingStatement/AccountingStatementItems/SP003", 2, "E103");
			TryAssignNumber(root, "/Application/AccountingStatements/AccountingStatement/AccountingStatementItems/SP004", 3, "E104");
			TryAssignNumber(root, "/Application/AccountingStatements/AccountingStatement/AccountingStatementItems/SP005", 4, "E105");
			TryAssignNumber(root, "/Application/AccountingStatements/AccountingStatement/AccountingStatementItems/SP006", 5, "E106");		
		}

		public override void Control()
		{

		}

	}

	/// <summary>
	/// Sdružení - vyčísťovací základ menší než 1 mil
	/// </summary>
	internal  class DataParserSPOSVCPUZ01 : DataParser
	{
		public DataParserSPOSVCPUZ01() : base(DataStructSPOSVCPUZ01.NumberOfAccountingStatementItems)
		{

		}

		/// <summary>
		/// Again reads SP001 to SP006 with E101 to E106, matching DataParserSPOSVCPU01.
		/// </summary>
		public override void InnerParseXml(XmlDocument Document)
		{
			XmlNode root = Document.DocumentElement;
			TryAssignNumber(root, "/Application/AccountingStatements/AccountingStatement/AccountingStatementItems/SP001", 0, "E101");
			TryAssignNumber(root, "/Application/AccountingStatements/AccountingStatement/AccountingStatementItems/SP002", 1, "E102");
			TryAssignNumber(root, "/Application/AccountingStatements/AccountingStatement/AccountingStatementItems/SP003", 2, "E103");
			TryAssignNumber(root, "/Application/AccountingStatements/AccountingStatement/AccountingStatementItems/SP004", 3, "E104");
			TryAssignNumber(root, "/Application/AccountingStatements/AccountingStatement/AccountingStatementItems/SP005", 4, "E105");
			TryAssignNumber(root, "/Application/AccountingStatements/AccountingStatement/AccountingStatementItems/SP006", 5, "E106");		
		}

		public override void Control()
		{

		}

	}

	/// <summary>
	/// Sdružení - vyčísťovací základ větší než 1 mil
	/// </summary>
	internal  class DataParserDE01 : DataParser
	{
		public DataParserDE01() : base(DataStructDE01.NumberOfAccountingStatementItems)
		{
		}

		/// <summary>
		/// The item names are not consecutive: slot 2 holds Z001 and slot 3 holds Z003, and Z002,
		/// Z009, Z012 and Z013 are not read. Codes E401 to E412 follow the slot order, not the item
		/// name, so E404 refers to Z003 and E412 to Z014.
		/// </summary>
		public override void InnerParseXml(XmlDocument Document)
		{
			XmlNode root = Document.DocumentElement;
			TryAssignNumber(root, "/Application/AccountingStatements/AccountingStatement/AccountingStatementItems/D010", 0, "E401" );
			TryAssignNumber(root, "/Application/AccountingStatements/AccountingStatement/AccountingStatementItems/D011", 1, "E402" );
			TryAssignNumber(root, "/Application/AccountingStatements/AccountingStatement/AccountingStatementItems/Z001", 2, "E403" );
			TryAssignNumber(root, "/Application/AccountingStatements/AccountingStatement/AccountingStatementItems/Z003", 3, "E404" );
			TryAssignNumber(root, "/Application/AccountingStatements/AccountingStatement/AccountingStatementItems/Z004", 4, "E405" );
			TryAssignNumber(root, "/Application/AccountingStatements/AccountingStatement/AccountingStatementItems/Z005", 5, "E406" );
			TryAssignNumber(root, "/Application/AccountingStatements/AccountingStatement/AccountingStatementItems/Z006", 6, "E407" );
			TryAssignNumber(root, "/Application/AccountingStatements/AccountingStatement/AccountingStatementItems/Z007", 7, "E408" );
			TryAssignNumber(root, "/Application/AccountingStatements/AccountingStatement/AccountingStatementItems/Z008", 8, "E409" );
			TryAssignNumber(root, "/Application/AccountingStatements/AccountingStatement/AccountingStatementItems/Z010", 9, "E410" );
			TryAssignNumber(root, "/Application/AccountingStatements/AccountingStatement/AccountingStatementItems/Z011", 10, "E411" );
			TryAssignNumber(root, "/Application/AccountingStatements/AccountingStatement/AccountingStatementItems/Z014", 11, "E412" );
		}

		/// <summary>
		/// No checks. For DE01, only read failures can make ParseXml throw.
		/// </summary>
		public override void Control()
		{

		}

	}
	#endregion
}
