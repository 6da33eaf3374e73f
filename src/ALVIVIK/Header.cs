/*
 * Reads an application header from an XML document into string fields and collects error codes in
 * a list instead of throwing. LoadXml is the entry point. ReadXml pulls each value by absolute
 * XPath, and only if that added no codes does Control check the request date format. Callers then
 * read the codes with HasError and getError, compare the password field with
 * CheckProtocolPassword, and map the template name to an enum value with GetTemplate.
 */
using System;
using System.Globalization;
using System.Xml;
using System.Collections;

namespace ScoringBusiness.ALVIVIK
{
	internal class Header: IErrorCode
	{
		public string AppType;
		public string PartyID;
		public string PartyName;
		public string RequestDate;
		public string Template;
		public string StatementID;
		public string ProtocolPassword;

		/// <summary>
		/// Holds the string codes added by TryAssign and Control. It is never cleared, so calling
		/// LoadXml twice on one instance adds to the earlier codes.
		/// </summary>
		private ArrayList	ErrorCodes;

		public Header()
		{
			AppType			= string.Empty;
			PartyID			= string.Empty;
			PartyName		= string.Empty;
			RequestDate		= string.Empty;
			Template		= string.Empty;
			StatementID		= string.Empty;
			ProtocolPassword= string.Empty;

			ErrorCodes		= new ArrayList();
		}
		public void LoadXml(XmlDocument Document)
		{
			ReadXml(Document);
			// Control is skipped after read errors, so a missing request date is reported once as
			// E004 and not again as a bad format.
			if (ErrorCodes.Count == 0)
			{
				Control();
			}
		}
		public void ReadXml(XmlDocument Document)
		{
			XmlNode		node				= Document.DocumentElement;

			// A missing App_Type, statement ID or password leaves an empty string and adds no
			// code; the other fields add theirs.
			AppType			= TryAssign(node, "/Application/ApplicationHeader/App_Type", "E001", false);
			PartyID			= TryAssign(node, "/Application/ApplicationHeader/PartyID", "E011", true);
			PartyName		= TryAssign(node, "/Application/ApplicationHeader/PartyName", "E003", true);
			RequestDate		= TryAssign(node, "/Application/ApplicationHeader/RequestDate", "E004", true);
			StatementID		= TryAssign(node, "/Application/AccountingStatements/AccountingStatement/@ID", "E005", false);
			Template		= TryAssign(node, "/Application/AccountingStatements/AccountingStatement/@Template", "E006", true);
			ProtocolPassword= TryAssign(node, "/Application/ApplicationHeader/ProtocolPassword", string.Empty, false);
		}
		public void Control()
		{
			try
			{
				DateTime.ParseExact(RequestDate, "yyyy-MM-dd", CultureInfo.InvariantCulture);
			}
			catch
			{
				ErrorCodes.Add("E004");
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
		public DefinitionType.template GetTemplate()
		{
			switch(Template)
			{
				case("FONP01"):
					return DefinitionType.template.FONP01;
				default:
					return DefinitionType.template.Unknown;
			}
		}
		/// <summary>
		/// SelectSingleNode returns null when the path matches nothing, so reading InnerText
		/// throws; the catch keeps the empty default and adds Err only when InsertErr is true.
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
