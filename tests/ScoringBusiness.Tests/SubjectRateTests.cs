/*
 * Exercises the scoring service end to end through the public SubjectRate. Each test builds an
 * application XML string, loads it into an XmlDocument, rates it, and reads reply nodes by XPath.
 * Business statements come from the Simple template: its item list is filled by pairing
 * space-separated names with numbers, then its Template attribute is swapped. Private applicants
 * use the fixed Fonp01 document. Variants are made by plain string Replace on exact fragments, so
 * a fragment that no longer matches leaves the document unchanged without any error.
 */
using System.Linq;
using System.Xml;
using Xunit;

namespace ScoringBusiness.Tests
{
	/// <summary>
	/// Every test sends an application document through the public SubjectRate and reads the reply.
	/// </summary>
	public class SubjectRateTests
	{
		/// <summary>
		/// Item names pair by position with the numbers strings, so Six goes with Values and with
		/// the other six-number strings below.
		/// </summary>
		private const string Six = "SP001 SP002 SP003 SP004 SP005 SP006";
		private const string Nine = "SP001 SP002 SP003 SP004 SP005 SP006 SP007 SP008 SP009";
		/// <summary>
		/// Twelve DE01 item names, each matched by position to one of the twelve numbers in the
		/// DE01 cases.
		/// </summary>
		private const string De01 = "D010 D011 Z001 Z003 Z004 Z005 Z006 Z007 Z008 Z010 Z011 Z014";
		private const string Values = "2500 2000 2500 300 200 1000";

		/// <summary>
		/// The only brace pair is {0}, so string.Format fills just the item list. SPPOPU01 appears
		/// only in the Template attribute, which Statement replaces.
		/// </summary>
		private const string Simple =
			"<Application><ApplicationHeader><App_Type>Internal_eB</App_Type><PartyID>12345678</PartyID>" +
			"<PartyName>Firma</PartyName><RequestDate>2026-12-14</RequestDate></ApplicationHeader>" +
			"<AccountingStatements><AccountingStatement ID=\"7\" Template=\"SPPOPU01\">" +
			"<AccountingStatementHeader><From>2025-01-01</From><To>2025-12-31</To></AccountingStatementHeader>" +
			"<AccountingStatementItems>{0}</AccountingStatementItems></AccountingStatement></AccountingStatements></Application>";

		/// <summary>
		/// A private applicant document with no AccountingStatementHeader. Its header and items are
		/// varied by Replace in the FONP01 tests.
		/// </summary>
		private const string Fonp01 =
			"<Application><ApplicationHeader><App_Type>Internal_eB</App_Type><PartyID>7501011234</PartyID>" +
			"<PartyName>Petr Svoboda</PartyName><RequestDate>2026-12-14</RequestDate></ApplicationHeader>" +
			"<AccountingStatements><AccountingStatement ID=\"7\" Template=\"FONP01\"><AccountingStatementItems>" +
			"<M009>CZ011</M009><M014>CZ011</M014><M017>LOAN_NDVZ_University</M017><M018>LOAN_PRPO_NonspecifDur</M018>" +
			"<M019>LOAN_STAV_Married</M019><M030>LOAN_SOZAM_Manager</M030><M031>7</M031>" +
			"</AccountingStatementItems></AccountingStatement></AccountingStatements></Application>";

		/// <summary>
		/// The entities decode, so the element text carries angle brackets. The test at 139 shows
		/// the same words without them add no Protocol.
		/// </summary>
		private const string Password = "<ProtocolPassword>&lt;protocol-password&gt;</ProtocolPassword>";

		private static string Items(string Names, string Numbers)
		{
			// Zip stops at the shorter list. For example, Six with five numbers builds SP001 to
			// SP005 and drops SP006, which the E106 case relies on.
			return string.Concat(Names.Split(' ').Zip(Numbers.Split(' '), (n, v) => "<" + n + ">" + v + "</" + n + ">"));
		}

		private static string Statement(string Template, string Names, string Numbers)
		{
			// Format runs before Replace, so passing SPPOPU01 itself leaves the document
			// unchanged.
			return string.Format(Simple, Items(Names, Numbers)).Replace("SPPOPU01", Template);
		}

		private static XmlDocument Rate(string Xml)
		{
			XmlDocument Document = new XmlDocument();
			Document.LoadXml(Xml);
			// A new ScoringBusiness is built for every call, so no rating can see state left by
			// another.
			return new ScoringBusiness().SubjectRate(Document);
		}

		private static string Get(XmlDocument Reply, string Name)
		{
			XmlNode Node = Reply.SelectSingleNode("/Application/AccountingStatements/AccountingStatement/" + Name);
			// Returns null when the node is absent, which the Protocol asserts rely on. Returns ""
			// when the node exists but is empty, as rejected replies expect for Score and Scoring.
			return Node == null ? null : Node.InnerText;
		}

		private static string Errors(XmlDocument Reply)
		{
			// Joins the text of every Err under any Error element in document order. An empty
			// string therefore means no errors, and a multi-code expectation such as "E152 E160"
			// also fixes their order.
			return string.Join(" ", Reply.SelectNodes("//Error/Err").Cast<XmlNode>().Select(n => n.InnerText));
		}

		private static void AssertRejected(string Xml, string Expected)
		{
			XmlDocument Reply = Rate(Xml);

			Assert.Equal(Expected, Errors(Reply));
			// A rejected reply still contains a Score node, with empty text rather than none.
			Assert.Equal("", Get(Reply, "Score"));
		}

		/// <summary>
		/// For the same numbers, the six-item and nine-item templates give the same score, band and
		/// scoring function. DE01 differs only because it is not scaled.
		/// </summary>
		[Theory]
		[InlineData("SPPOPU01", Six, Values, "3.3.7", "eB5")]
		[InlineData("SPPOPUZ01", Six, Values, "3.3.7", "eB5")]
		[InlineData("SPOSVCPU01", Six, Values, "3.3.7", "eB5")]
		[InlineData("SPOSVCPUZ01", Six, Values, "3.3.7", "eB5")]
		// Nine items: income SP001, liabilities SP003 + SP004, assets SP005 to SP009.
		[InlineData("SPOSVCDE01", Nine, "2500 2000 300 200 100 200 300 200 200", "3.3.7", "eB5")]
		[InlineData("SPOSVCPAU01", Nine, "2500 2000 300 200 100 200 300 200 200", "3.3.7", "eB5")]
		// DE01 is not scaled by 1000, so an income of 2500 stays in the lowest band.
		[InlineData("DE01", De01, "2500 2000 100 150 150 150 150 150 150 200 200 100", "1.3.7", "eB7")]
		public void BusinessStatementIsRated(string Template, string Names, string Numbers, string Score, string Band)
		{
			XmlDocument Reply = Rate(Statement(Template, Names, Numbers));

			Assert.Equal(Score, Get(Reply, "Score"));
			Assert.Equal(Band, Get(Reply, "Scoring"));
			Assert.Equal("SFSIMPLYMAY2006", Get(Reply, "ScoringFunction"));
			Assert.Equal("", Errors(Reply));
			// The reply echoes the request's Template attribute, so each template name is checked
			// as it went in.
			Assert.Equal(Template, Reply.SelectSingleNode("//AccountingStatement/@Template").Value);
		}

		[Fact]
		public void PrivateApplicantIsRated()
		{
			XmlDocument Reply = Rate(Fonp01);

			// z = -4.3369 + 0.609*2 + 0.4911*ln(6) + 0.5981*3 + 0.8734*2 + 0.3629*2.5 + 0.533*2
			Assert.Equal("0.9636", Get(Reply, "Score"));
			Assert.Equal("eB5", Get(Reply, "Scoring"));
			// Private applicants are rated by a different scoring function than business
			// statements.
			Assert.Equal("SFRT02", Get(Reply, "ScoringFunction"));
			Assert.Equal("", Errors(Reply));
		}

		[Fact]
		public void BadInputGivesErrorReply()
		{
			// A non-numeric SP002 yields only E102, and both Score and Scoring come back empty.
			XmlDocument Reply = Rate(Statement("SPPOPU01", Six, "2500 x 2500 300 200 1000"));

			Assert.Equal("E102", Errors(Reply));
			Assert.Equal("", Get(Reply, "Score"));
			Assert.Equal("", Get(Reply, "Scoring"));
		}

		[Fact]
		public void ProtocolIsAddedOnlyOnPassword()
		{
			string Business = Statement("SPPOPU01", Six, Values);
			Assert.Null(Get(Rate(Business), "Protocol"));
			// Inserting after RequestDate puts ProtocolPassword inside ApplicationHeader. Text
			// without the angle brackets still gives no Protocol.
			Assert.Null(Get(Rate(Business.Replace("</RequestDate>", "</RequestDate><ProtocolPassword>protocol-password</ProtocolPassword>")), "Protocol"));
			XmlDocument Reply = Rate(Business.Replace("</RequestDate>", "</RequestDate>" + Password));
			Assert.Equal("0.20", Get(Reply, "Protocol/Ziskovost"));
			Assert.Equal("0.30", Get(Reply, "Protocol/KorZadl"));
			// Adding the Protocol leaves the score unchanged.
			Assert.Equal("3.3.7", Get(Reply, "Score"));

			Assert.Null(Get(Rate(Fonp01), "Protocol"));
			Reply = Rate(Fonp01.Replace("</RequestDate>", "</RequestDate>" + Password));
			Assert.Equal("2.00", Get(Reply, "Protocol/ADKO_KRAJ"));
			// Protocol values show two decimals, while Score keeps four: 0.96 against 0.9636.
			Assert.Equal("0.96", Get(Reply, "Protocol/Score"));
			Assert.Equal("0.9636", Get(Reply, "Score"));
		}

		[Theory]
		// No Template attribute: the router fails and ALVIVIK answers.
		[InlineData(" Template=\"SPPOPU01\"", "", "E006 E000")]
		// A value that parses as NaN makes SIMPLE throw; the retry through ALVIVIK knows no such template.
		[InlineData("<SP003>2500</SP003>", "<SP003>NaN</SP003>", "E000")]
		public void FailureIsRetriedThroughAlvivik(string Old, string New, string Expected)
		{
			// In the first case Old includes the leading space, so the whole Template attribute is
			// removed.
			XmlDocument Reply = Rate(Statement("SPPOPU01", Six, Values).Replace(Old, New));

			Assert.Equal(Expected, Errors(Reply));
			// Only the SIMPLE reply carries the DllVersion attribute.
			Assert.Null(Reply.DocumentElement.Attributes["DllVersion"]);
		}

		[Theory]
		[InlineData("<App_Type>Internal_eB</App_Type>", "<App_Type>External_eB</App_Type>", "E001")]
		[InlineData("<PartyID>12345678</PartyID>", "<PartyID>1234567X</PartyID>", "E002")]
		[InlineData("<PartyID>12345678</PartyID>", "<PartyID>123456789</PartyID>", "E002")]
		[InlineData("<RequestDate>2026-12-14</RequestDate>", "<RequestDate>14.12.2026</RequestDate>", "E004")]
		[InlineData("<From>2025-01-01</From><To>2025-12-31</To>", "<From>2025-1-1</From><To>31.12.2025</To>", "E007 E008")]
		[InlineData("<From>2025-01-01</From>", "<From>2025-01-02</From>", "E010")]
		// A missing node is reported alone: the format checks do not run.
		[InlineData("<App_Type>Internal_eB</App_Type>", "", "E001")]
		public void SimpleHeaderIsChecked(string Old, string New, string Expected)
		{
			// Each row changes one fragment of an otherwise valid statement. For example, a
			// nine-digit or non-digit PartyID gives E002, and a bad From and To are reported
			// together.
			AssertRejected(Statement("SPPOPU01", Six, Values).Replace(Old, New), Expected);
		}

		[Theory]
		// A parse error stops before the control codes, though SP006 is below SP004 + SP005 too.
		[InlineData("SPPOPU01", Six, "2500 2000 2500 300 200", "E106")]
		[InlineData("SPPOPU01", Six, "2500 -1 2500 300 200 100", "E152 E160")]
		[InlineData("SPOSVCDE01", Nine, "-1 2000 300 200 100 200 300 200 200", "E251")]
		[InlineData("DE01", De01, "2500 2000 100 150 150 150 150 150 150 200 200 -100", "E462")]
		public void ItemsAreChecked(string Template, string Names, string Numbers, string Expected)
		{
			// AssertRejected also requires an empty Score, so no rejected statement is partly
			// rated.
			AssertRejected(Statement(Template, Names, Numbers), Expected);
		}

		[Fact]
		public void UnknownTemplateGivesE000()
		{
			XmlDocument Reply = Rate(Statement("SPXX01", Six, Values));

			Assert.Equal("E000", Errors(Reply));
			// Here E000 comes with DllVersion, unlike the retried failures above, so the SIMPLE
			// reply itself reports the unknown template.
			Assert.NotNull(Reply.DocumentElement.Attributes["DllVersion"]);
		}

		[Theory]
		// A value on a band border goes to the lower band.
		[InlineData("599999", "1.")]
		[InlineData("600000", "2.")]
		public void BorderGoesToLowerBand(string Income, string ScoreStart)
		{
			// Only the income differs between the rows, so the first part of the dotted score
			// follows the income band.
			XmlDocument Reply = Rate(Statement("DE01", De01, Income + " 2000 100 150 150 150 150 150 150 200 200 100"));

			Assert.StartsWith(ScoreStart, Get(Reply, "Score"));
		}

		[Theory]
		[InlineData("SPPOPU01", Six, "-100 2000 2500 300 200 1000")]
		[InlineData("SPOSVCDE01", Nine, "0 2000 300 200 100 200 300 200 200")]
		public void NoIncomeGivesNegativeInfiniteProfitability(string Template, string Names, string Numbers)
		{
			XmlDocument Reply = Rate(Statement(Template, Names, Numbers).Replace("</RequestDate>", "</RequestDate>" + Password));

			// Zero or negative income turns profitability into -Inf, and the last part of the
			// score becomes 1 for both template families.
			Assert.Equal("-Inf", Get(Reply, "Protocol/Ziskovost"));
			Assert.EndsWith(".1", Get(Reply, "Score"));
		}

		[Fact]
		public void EmptyRegionFallsBackToM009()
		{
			XmlDocument Reply = Rate(Fonp01.Replace("<M014>CZ011</M014>", "<M014/>"));

			Assert.Equal("", Errors(Reply));
			// M009 is also CZ011, so an empty M014 must score exactly like the original document.
			Assert.Equal(Get(Rate(Fonp01), "Score"), Get(Reply, "Score"));
		}

		[Theory]
		[InlineData("<M014>CZ011</M014>", "<M014>CZ000</M014>", "E351")]
		[InlineData("<M017>LOAN_NDVZ_University</M017>", "<M017>University</M017>", "E352")]
		[InlineData("<M018>LOAN_PRPO_NonspecifDur</M018>", "<M018/>", "E353")]
		[InlineData("<M019>LOAN_STAV_Married</M019>", "<M019>loan_stav_married</M019>", "E354")]
		[InlineData("<M030>LOAN_SOZAM_Manager</M030>", "<M030>LOAN_SOZAM_Pilot</M030>", "E355")]
		[InlineData("<M031>7</M031>", "<M031>100.5</M031>", "E356")]
		[InlineData("<M031>7</M031>", "<M031>-1</M031>", "E356")]
		// A missing required item is a parse error, reported before the category checks.
		[InlineData("<M014>CZ011</M014>", "", "E314")]
		public void Fonp01ItemsAreChecked(string Old, string New, string Expected)
		{
			// Each row breaks one FONP01 item. For example, the lowercase marital status gives
			// E354, and M031 rejects both a fraction and a negative value.
			AssertRejected(Fonp01.Replace(Old, New), Expected);
		}
	}
}
