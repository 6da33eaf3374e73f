/*
 * Reads an application header and its statement period from XML, checks them, and collects error
 * codes in a list rather than throwing. LoadXml runs ReadXml, which fills each field by absolute
 * XPath, and runs Control only if reading added no codes, so each failure is reported by one phase
 * only. Control checks the application type, an eight-character numeric party number, the three
 * date formats, and that the period starts on the first of a month. GetTemplate maps the template
 * text to an enum value, and HasError and getError expose the collected codes.
 */
using System;
using System.Globalization;
using System.Xml;
using System.Collections;

namespace ScoringBusiness.SIMPLE
{
	internal class Header: IErrorCode
	{
		public string AppType;
		public string PartyID;
		public string PartyName;
		public string RequestDate;
		public string Template;
		public string StatementID;
		public string From;
		public string To;
		public string ProtocolPassword;

		private ArrayList	ErrorCodes;

		public Header()
		{
			AppType			= string.Empty;
			PartyID			= string.Empty;
			PartyName		= string.Empty;
			RequestDate		= string.Empty;
			Template		= string.Empty;
			StatementID		= string.Empty;
			From			= string.Empty;
			To				= string.Empty;
			ProtocolPassword= string.Empty;

			ErrorCodes		= new ArrayList();
		}
		public void LoadXml(XmlDocument Document)
		{
			ReadXml(Document);
			if (ErrorCodes.Count == 0)
			{
				Control();
			}
		}
		public void ReadXml(XmlDocument Document)
		{
			XmlNode		node				= Document.DocumentElement;

			// Every field except the statement ID and the password adds its code when the path is
			// missing.
			AppType			= TryAssign(node, "/Application/ApplicationHeader/App_Type", "E001", true);
			PartyID			= TryAssign(node, "/Application/ApplicationHeader/PartyID", "E002", true);
			PartyName		= TryAssign(node, "/Application/ApplicationHeader/PartyName", "E003", true);
			RequestDate		= TryAssign(node, "/Application/ApplicationHeader/RequestDate", "E004", true);
			StatementID		= TryAssign(node, "/Application/AccountingStatements/AccountingStatement/@ID", "E005", false);
			Template		= TryAssign(node, "/Application/AccountingStatements/AccountingStatement/@Template", "E006", true);
			From			= TryAssign(node, "/Application/AccountingStatements/AccountingStatement/AccountingStatementHeader/From", "E007", true);
			To				= TryAssign(node, "/Application/AccountingStatements/AccountingStatement/AccountingStatementHeader/To", "E008", true);
			ProtocolPassword= TryAssign(node, "/Application/ApplicationHeader/ProtocolPassword", string.Empty, false);
		}
		public void Control()
		{
			// string.Compare is case-sensitive by default, so "internal_eB" or an empty AppType
			// adds E001.
			if (0 != string.Compare(AppType, "Internal_eB"))
			{
				ErrorCodes.Add("E001");
			}
			// PartyID must be exactly 8 characters and parse as an int. "12345678" passes, while
			// "1234567" or "1234567A" each add E002 once, because the parse runs only when the
			// length is right.
			if (PartyID.Length != 8)
			{
				ErrorCodes.Add("E002");
			}
			else
			{
				try
				{
					int.Parse(PartyID);
				}
				catch
				{
					ErrorCodes.Add("E002");
				}
			}
			try
			{
				DateTime.ParseExact(RequestDate, "yyyy-MM-dd", CultureInfo.InvariantCulture);
			}
			catch
			{
				ErrorCodes.Add("E004");
			}

			// DateTime.MinValue marks a date that failed to parse, so the day check below runs
			// only when both From and To were read.
			DateTime	fromDate		= DateTime.MinValue;
			DateTime	toDate			= DateTime.MinValue;
			try
			{
				fromDate	= DateTime.ParseExact(From, "yyyy-MM-dd", CultureInfo.InvariantCulture);
			}
			catch
			{
				ErrorCodes.Add("E007");
			}
			try
			{
				toDate		= DateTime.ParseExact(To, "yyyy-MM-dd", CultureInfo.InvariantCulture);
			}
			catch
			{
				ErrorCodes.Add("E008");
			}
			if (fromDate != DateTime.MinValue && toDate != DateTime.MinValue)
			{
				// Only From's day is checked. A From whose day part is 15 adds E010, while To may
				// be any valid date.
				if (fromDate.Day != 1)
				{
					ErrorCodes.Add("E010");
				}				
			}
		}
		public bool CheckProtocolPassword()
		{
			if (0 == string.Compare(ProtocolPassword, "<protocol-password>"))
			{
				return true;
			}
			return false;
		}
		/// <summary>
		/// Matching is exact and case-sensitive. Any other text, including an empty Template,
		/// returns Unknown.
		/// </summary>
		public DefinitionType.template GetTemplate()
		{
			switch(Template)
			{
				case ("SPPOPU01"):
					return DefinitionType.template.SPPOPU01;
				case ("SPPOPUZ01"):
					return DefinitionType.template.SPPOPUZ01;
				case ("SPOSVCDE01"):
					return DefinitionType.template.SPOSVCDE01;
				case ("SPOSVCPAU01"):
					return DefinitionType.template.SPOSVCPAU01;
				case ("SPOSVCPU01"):
					return DefinitionType.template.SPOSVCPU01;
				case ("SPOSVCPUZ01"):
					return DefinitionType.template.SPOSVCPUZ01;
				case ("DE01"):
					return DefinitionType.template.DE01;
				default:
					return DefinitionType.template.Unknown;
			}
		}
		/// <summary>
		/// A path that matches nothing yields null from SelectSingleNode, so InnerText throws. The
		/// catch keeps the empty string and adds Err only when InsertErr is set.
		/// </summary>
		private string TryAssign(XmlNode Node, string XPath, string Err, bool InsertErr)
		{
			string	value		= string.Empty;
			try
			{
				value = Node.SelectSingleNode(XPath).InnerText;
			}
			catch
			{
				if (InsertErr)
				{
					ErrorCodes.Add(Err);
				}
			}
			return value;
		}

		public bool HasError()
		{
			if (ErrorCodes.Count > 0)
			{
				return true;
			}
			return false;
		}
		public ArrayList getError()
		{
			return ErrorCodes;
		}
	}
}
