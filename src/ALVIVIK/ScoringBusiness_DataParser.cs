/*
 * Reads the accounting items of the first AccountingStatement in an application document into an
 * object array, one slot per item, for the FONP01 template. AccountingStatementParser picks the
 * concrete DataParser from the template in its constructor, so an unsupported template fails
 * before any parsing. DataParser.ParseXml runs the subclass's InnerParseXml, then Control, then
 * raises every collected error code at once as a single ScoringBusinessALVIVIKException. Items
 * that are missing or unreadable become NaN or an empty string, and only a few of them also record
 * an error code. The caller reads the filled array with GetAccountingStatementItems after ParseXml
 * has returned.
 */
using System;
using System.Xml;
using ScoringBusiness;

namespace ScoringBusiness.ALVIVIK
{
	/// <summary>
	/// Summary description for AccountingStatementParser.
	/// </summary>
	internal class AccountingStatementParser
	{
		/// <summary>
		/// Chosen once in the constructor. ParseXml and GetAccountingStatementItems both forward to
		/// this same instance, so the array returned holds what the most recent ParseXml call
		/// wrote.
		/// </summary>
		private DataParser dataparser;
		
		/// <summary>
		/// Konstruktor
		/// </summary>
		public AccountingStatementParser(DefinitionType.template Template)
		{
			// Choosing here means an unknown template throws from the constructor itself. In
			// ScoringBusinessALVIVIK.SubjectRate that exception reaches the catch that builds the
			// error document from its codes.
			dataparser = ChooserTemplateParser(Template);
		}

		private DataParser ChooserTemplateParser(DefinitionType.template Template)
		{
			DataParser dataparsertemp;
			// FONP01 is the only template with a parser here. Every other value, including the
			// templates that the SIMPLE namespace handles, falls to default and throws a
			// ScoringBusinessALVIVIKException carrying E000.
			switch (Template)
			{
				case DefinitionType.template.FONP01:
					dataparsertemp = new DataParserFONP01();
					break;
				default:
					ScoringBusinessALVIVIKException ThrowingException = new ScoringBusinessALVIVIKException();
					ThrowingException.AddErrorCode("E000");
					throw ThrowingException;
			}
			return dataparsertemp;
		}


		public void ParseXml(XmlDocument Document)
		{
			dataparser.ParseXml(Document);
		}

		public object[] GetAccountingStatementItems()
		{
			// Hands back the parser's DataField array itself rather than a copy.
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
		/// One slot per accounting item, at the index the subclass's InnerParseXml assigns.
		/// Depending on the Type passed to TryAssignNumber, a slot holds a double (possibly NaN) or
		/// a string. A slot that no call writes stays null.
		/// </summary>
		public object[] DataField;

		/// <summary>
		/// Collects error codes over the whole parse. There is one instance per parser, created by
		/// the private constructor, so the codes from every field pile up on it before Throw
		/// decides whether to raise it.
		/// </summary>
		private ScoringBusinessALVIVIKException Exception;

		/// <summary>
		/// This constructor is private and can only be reached by chaining from DataParser(int).
		/// That chain guarantees the error collector exists before any TryAssignNumber call.
		/// </summary>
		private DataParser()
		{
			Exception = new ScoringBusinessALVIVIKException();
		}
		
		public DataParser(int len) : this()
		{
			// The length comes from the subclass, for example
			// DataStructFONP01.NumberOfAccountingStatementItems. DataParserFONP01 writes indices 0
			// through 45, so that length must be at least 46.
			DataField = new object[len];
		}

		public void ParseXml(XmlDocument Document)
		{
			// The order matters. Items are read first, and Control can then inspect them. Throw
			// runs only after both, so a single exception carries every code gathered while
			// reading.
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

		public object[] GetAccountingStatementItems()
		{
			return DataField;
		}

		/// <summary>
		/// Reads one item by XPath into DataField[field]. For double, non-empty text is parsed with
		/// the GetmyNFIDot2 format; if that throws, it is parsed again with GetmyNFILine. Empty
		/// text becomes NaN. For string, the raw text is stored. Any other Type stores nothing and
		/// adds ErrCode only when InsertErr is true. If the node is missing or both parses fail,
		/// the outer catch stores NaN (or an empty string for string) and adds ErrCode only when
		/// InsertErr is true. A false InsertErr therefore makes the item optional.
		/// </summary>
		public void TryAssignNumber(XmlNode Node, string XPath, int field, Type Typ, string ErrCode, bool InsertErr)
		{
			try
			{
				// An XPath that begins with / is evaluated from the document root, not from Node.
				// SelectSingleNode returns only the first match, so with several
				// AccountingStatement elements only the first one's item is read. A missing
				// element yields null, and the InnerText access then throws into the outer catch.
				string StrValue = Node.SelectSingleNode(XPath).InnerText;
				if (Typ == typeof(double))
				{
					// Empty text counts as an absent value, not a parse error. It becomes NaN and
					// never adds ErrCode, even when InsertErr is true.
					if (string.Compare(StrValue, string.Empty) != 0)
					{
						try
						{
							DataField[field] = double.Parse(StrValue, CultureDefinition.GetmyNFIDot2());
						}
						catch
						{
							// If this second parse also throws, control moves to the outer catch,
							// which stores NaN and adds ErrCode when InsertErr is true.
							DataField[field] = double.Parse(StrValue, CultureDefinition.GetmyNFILine());
						}
					}
					else
					{
						DataField[field] = double.NaN;
					}
				}
				else if (Typ == typeof(string))
				{
					DataField[field] = StrValue;
				}
				else 
				{
					// neni to string ani double
					if (InsertErr)
					{
						Exception.AddErrorCode(ErrCode);
					}
				}

			}
			catch
			{
				// The fallback value depends only on Typ. Any non-string type, not just double,
				// gets NaN here.
				if (Typ == typeof(string))
				{
					DataField[field] = string.Empty;
				}
				else
				{
					DataField[field] = double.NaN;
				}
				
				if (InsertErr)
				{
					Exception.AddErrorCode(ErrCode);
				}
			}
		}

		private void Throw()
		{
			// When the collector's ThrowException() returns true, the collector object itself is
			// thrown. The catch in SubjectRate then reads its codes through GetErrorCode.
			if (Exception.ThrowException())
			{
				throw Exception;
			}
		}

	}

	/// <summary>
	/// FO Podnikatel nebo Právnická osoba - vroční uzábwrka
	/// </summary>
	internal  class DataParserFONP01 : DataParser
	{
		/// <summary>
		/// The array size is taken from the same constant that DataStructFONP01 exposes.
		/// </summary>
		public DataParserFONP01() : base(DataStructFONP01.NumberOfAccountingStatementItems)
		{
		}

		/// <summary>
		/// Reads M001 to M046 into slots 0 to 45 in order. Each slot's type comes from
		/// DataStructFONP01.GetFieldType for the matching Field, and the error codes run from E301
		/// to E346 in step with the item number. Only M014, M017, M018, M019, M030 and M031 pass
		/// InsertErr as true. Every other item becomes NaN or empty on failure without recording a
		/// code, so a document that lacks only optional items parses without throwing.
		/// </summary>
		public override void InnerParseXml(XmlDocument Document)
		{
			XmlNode root = Document.DocumentElement;
			TryAssignNumber(root, "/Application/AccountingStatements/AccountingStatement/AccountingStatementItems/M001" , 0 , DataStructFONP01.GetFieldType(DataStructFONP01.Field.M001), "E301", false);
			TryAssignNumber(root, "/Application/AccountingStatements/AccountingStatement/AccountingStatementItems/M002" , 1 , DataStructFONP01.GetFieldType(DataStructFONP01.Field.M002), "E302", false);
			TryAssignNumber(root, "/Application/AccountingStatements/AccountingStatement/AccountingStatementItems/M003" , 2 , DataStructFONP01.GetFieldType(DataStructFONP01.Field.M003), "E303", false);
			TryAssignNumber(root, "/Application/AccountingStatements/AccountingStatement/AccountingStatementItems/M004" , 3 , DataStructFONP01.GetFieldType(DataStructFONP01.Field.M004), "E304", false);
			TryAssignNumber(root, "/Application/AccountingStatements/AccountingStatement/AccountingStatementItems/M005" , 4 , DataStructFONP01.GetFieldType(DataStructFONP01.Field.M005), "E305", false);
			TryAssignNumber(root, "/Application/AccountingStatements/AccountingStatement/AccountingStatementItems/M006" , 5 , DataStructFONP01.GetFieldType(DataStructFONP01.Field.M006), "E306", false);
			TryAssignNumber(root, "/Application/AccountingStatements/AccountingStatement/AccountingStatementItems/M007" , 6 , DataStructFONP01.GetFieldType(DataStructFONP01.Field.M007), "E307", false);
			TryAssignNumber(root, "/Application/AccountingStatements/AccountingStatement/AccountingStatementItems/M008" , 7 , DataStructFONP01.GetFieldType(DataStructFONP01.Field.M008), "E308", false);
			TryAssignNumber(root, "/Application/AccountingStatements/AccountingStatement/AccountingStatementItems/M009" , 8 , DataStructFONP01.GetFieldType(DataStructFONP01.Field.M009), "E309", false);
			TryAssignNumber(root, "/Application/AccountingStatements/AccountingStatement/AccountingStatementItems/M010" , 9 , DataStructFONP01.GetFieldType(DataStructFONP01.Field.M010), "E310", false);
			TryAssignNumber(root, "/Application/AccountingStatements/AccountingStatement/AccountingStatementItems/M011" , 10, DataStructFONP01.GetFieldType(DataStructFONP01.Field.M011), "E311", false);
			TryAssignNumber(root, "/Application/AccountingStatements/AccountingStatement/AccountingStatementItems/M012" , 11, DataStructFONP01.GetFieldType(DataStructFONP01.Field.M012), "E312", false);
			TryAssignNumber(root, "/Application/AccountingStatements/AccountingStatement/AccountingStatementItems/M013" , 12, DataStructFONP01.GetFieldType(DataStructFONP01.Field.M013), "E313", false);
			// M014 is the first required item: a missing or unparseable value here records E314
			// and makes ParseXml throw.
			TryAssignNumber(root, "/Application/AccountingStatements/AccountingStatement/AccountingStatementItems/M014" , 13, DataStructFONP01.GetFieldType(DataStructFONP01.Field.M014), "E314", true);
			TryAssignNumber(root, "/Application/AccountingStatements/AccountingStatement/AccountingStatementItems/M015" , 14, DataStructFONP01.GetFieldType(DataStructFONP01.Field.M015), "E315", false);
			TryAssignNumber(root, "/Application/AccountingStatements/AccountingStatement/AccountingStatementItems/M016" , 15, DataStructFONP01.GetFieldType(DataStructFONP01.Field.M016), "E316", false);
			TryAssignNumber(root, "/Application/AccountingStatements/AccountingStatement/AccountingStatementItems/M017" , 16, DataStructFONP01.GetFieldType(DataStructFONP01.Field.M017), "E317", true );
			TryAssignNumber(root, "/Application/AccountingStatements/AccountingStatement/AccountingStatementItems/M018" , 17, DataStructFONP01.GetFieldType(DataStructFONP01.Field.M018), "E318", true);
			TryAssignNumber(root, "/Application/AccountingStatements/AccountingStatement/AccountingStatementItems/M019" , 18, DataStructFONP01.GetFieldType(DataStructFONP01.Field.M019), "E319", true);
			TryAssignNumber(root, "/Application/AccountingStatements/AccountingStatement/AccountingStatementItems/M020" , 19, DataStructFONP01.GetFieldType(DataStructFONP01.Field.M020), "E320", false);
			TryAssignNumber(root, "/Application/AccountingStatements/AccountingStatement/AccountingStatementItems/M021" , 20, DataStructFONP01.GetFieldType(DataStructFONP01.Field.M021), "E321", false);
			TryAssignNumber(root, "/Application/AccountingStatements/AccountingStatement/AccountingStatementItems/M022" , 21, DataStructFONP01.GetFieldType(DataStructFONP01.Field.M022), "E322", false);
			TryAssignNumber(root, "/Application/AccountingStatements/AccountingStatement/AccountingStatementItems/M023" , 22, DataStructFONP01.GetFieldType(DataStructFONP01.Field.M023), "E323", false);
			TryAssignNumber(root, "/Application/AccountingStatements/AccountingStatement/AccountingStatementItems/M024" , 23, DataStructFONP01.GetFieldType(DataStructFONP01.Field.M024), "E324", false);
			TryAssignNumber(root, "/Application/AccountingStatements/AccountingStatement/AccountingStatementItems/M025" , 24, DataStructFONP01.GetFieldType(DataStructFONP01.Field.M025), "E325", false);
			TryAssignNumber(root, "/Application/AccountingStatements/AccountingStatement/AccountingStatementItems/M026" , 25, DataStructFONP01.GetFieldType(DataStructFONP01.Field.M026), "E326", false);
			TryAssignNumber(root, "/Application/AccountingStatements/AccountingStatement/AccountingStatementItems/M027" , 26, DataStructFONP01.GetFieldType(DataStructFONP01.Field.M027), "E327", false);
			TryAssignNumber(root, "/Application/AccountingStatements/AccountingStatement/AccountingStatementItems/M028" , 27, DataStructFONP01.GetFieldType(DataStructFONP01.Field.M028), "E328", false);
			TryAssignNumber(root, "/Application/AccountingStatements/AccountingStatement/AccountingStatementItems/M029" , 28, DataStructFONP01.GetFieldType(DataStructFONP01.Field.M029), "E329", false);
			// M030 and M031 are the last required items. From M032 onward, every item is optional.
			TryAssignNumber(root, "/Application/AccountingStatements/AccountingStatement/AccountingStatementItems/M030" , 29, DataStructFONP01.GetFieldType(DataStructFONP01.Field.M030), "E330", true );
			TryAssignNumber(root, "/Application/AccountingStatements/AccountingStatement/AccountingStatementItems/M031" , 30, DataStructFONP01.GetFieldType(DataStructFONP01.Field.M031), "E331", true );
			TryAssignNumber(root, "/Application/AccountingStatements/AccountingStatement/AccountingStatementItems/M032" , 31, DataStructFONP01.GetFieldType(DataStructFONP01.Field.M032), "E332", false);
			TryAssignNumber(root, "/Application/AccountingStatements/AccountingStatement/AccountingStatementItems/M033" , 32, DataStructFONP01.GetFieldType(DataStructFONP01.Field.M033), "E333", false);
			TryAssignNumber(root, "/Application/AccountingStatements/AccountingStatement/AccountingStatementItems/M034" , 33, DataStructFONP01.GetFieldType(DataStructFONP01.Field.M034), "E334", false);
			TryAssignNumber(root, "/Application/AccountingStatements/AccountingStatement/AccountingStatementItems/M035" , 34, DataStructFONP01.GetFieldType(DataStructFONP01.Field.M035), "E335", false);
			TryAssignNumber(root, "/Application/AccountingStatements/AccountingStatement/AccountingStatementItems/M036" , 35, DataStructFONP01.GetFieldType(DataStructFONP01.Field.M036), "E336", false);
			TryAssignNumber(root, "/Application/AccountingStatements/AccountingStatement/AccountingStatementItems/M037" , 36, DataStructFONP01.GetFieldType(DataStructFONP01.Field.M037), "E337", false);
			TryAssignNumber(root, "/Application/AccountingStatements/AccountingStatement/AccountingStatementItems/M038" , 37, DataStructFONP01.GetFieldType(DataStructFONP01.Field.M038), "E338", false);
			TryAssignNumber(root, "/Application/AccountingStatements/AccountingStatement/AccountingStatementItems/M039" , 38, DataStructFONP01.GetFieldType(DataStructFONP01.Field.M039), "E339", false);
			TryAssignNumber(root, "/Application/AccountingStatements/AccountingStatement/AccountingStatementItems/M040" , 39, DataStructFONP01.GetFieldType(DataStructFONP01.Field.M040), "E340", false);
			TryAssignNumber(root, "/Application/AccountingStatements/AccountingStatement/AccountingStatementItems/M041" , 40, DataStructFONP01.GetFieldType(DataStructFONP01.Field.M041), "E341", false);
			TryAssignNumber(root, "/Application/AccountingStatements/AccountingStatement/AccountingStatementItems/M042" , 41, DataStructFONP01.GetFieldType(DataStructFONP01.Field.M042), "E342", false);
			TryAssignNumber(root, "/Application/AccountingStatements/AccountingStatement/AccountingStatementItems/M043" , 42, DataStructFONP01.GetFieldType(DataStructFONP01.Field.M043), "E343", false);
			TryAssignNumber(root, "/Application/AccountingStatements/AccountingStatement/AccountingStatementItems/M044" , 43, DataStructFONP01.GetFieldType(DataStructFONP01.Field.M044), "E344", false);
			TryAssignNumber(root, "/Application/AccountingStatements/AccountingStatement/AccountingStatementItems/M045" , 44, DataStructFONP01.GetFieldType(DataStructFONP01.Field.M045), "E345", false);
			TryAssignNumber(root, "/Application/AccountingStatements/AccountingStatement/AccountingStatementItems/M046" , 45, DataStructFONP01.GetFieldType(DataStructFONP01.Field.M046), "E346", false);
		}

		/// <summary>
		/// Adds no checks. For FONP01, only the required-item codes recorded by InnerParseXml can
		/// make ParseXml throw.
		/// </summary>
		public override void Control()
		{
		}

	}

	#endregion


}
