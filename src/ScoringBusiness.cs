using System.Xml;
using ScoringBusiness;

namespace ScoringBusiness
{
	/// <summary>
	/// Summary description for ScoringBusiness.
	/// </summary>
	public class ScoringBusiness : ISubjectRate
	{
		public ScoringBusiness()
		{
			
		}


		/// <summary>
		/// Routes by the Template attribute of the first AccountingStatement: "FONP01" goes to
		/// ALVIVIK, and any other value goes to SIMPLE.
		/// </summary>
		public XmlDocument SubjectRate(XmlDocument Document)
		{
			
			XmlDocument OutputDocument;
			try
			{
				XmlNode root = Document.DocumentElement;
				string StrTemplate0 = root.SelectSingleNode("/Application/AccountingStatements/AccountingStatement/@Template").InnerText;
				// The comparison is ordinal and case-sensitive, so "fonp01" takes the SIMPLE path.
				if (string.Compare(StrTemplate0, "FONP01") == 0)
				{
					ALVIVIK.ScoringBusinessALVIVIK SBALVIVIK = new ALVIVIK.ScoringBusinessALVIVIK();
					OutputDocument = SBALVIVIK.SubjectRate(Document);
				}
				else
				{
					SIMPLE.ScoringBusinessSIMPLE SBSIMPLE = new SIMPLE.ScoringBusinessSIMPLE();
					OutputDocument = SBSIMPLE.SubjectRate(Document);
				}
			}
			catch
			{
				// Any failure, including a missing Template attribute or an exception thrown out
				// of SIMPLE, is retried once through ALVIVIK. An exception thrown by ALVIVIK here is not
				// caught.
				ALVIVIK.ScoringBusinessALVIVIK SBALVIVIK = new ALVIVIK.ScoringBusinessALVIVIK();
				OutputDocument = SBALVIVIK.SubjectRate(Document);
			}
			return OutputDocument;

		}

	}

}
