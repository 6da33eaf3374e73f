using System;
using System.Xml;
using ScoringBusiness;

namespace ScoringBusiness.ALVIVIK
{
	/// <summary>
	/// Summary description for ScoringBusinessALVIVIK.
	/// </summary>
	internal class ScoringBusinessALVIVIK : ISubjectRate
	{
		public ScoringBusinessALVIVIK()
		{
		}

		public XmlDocument SubjectRate(XmlDocument Document)
		{
			//Delegace objektúm létrehozása a analizace dokumentu 
			Header AHeader = new Header();
			// The header is loaded outside the try block, so a failure here reaches the caller
			// without an error-code document.
			AHeader.LoadXml(Document);
			//Mérleg létrehozása a inicializace objektu
			//Parsování příchozího dokumentu -> rozhodnutí o tom, zdali jsou 
			//načtené a spočítané hodnoty reálné (ošetření chyb vstupu a výpočtů)
			XmlDocument OutputXmlDocument; 
			try
			{
				//Standardní chování Mérlegu
				AccountingStatementParser AccountingStatementObject = new AccountingStatementParser(AHeader.GetTemplate());
				AccountingStatementObject.ParseXml(Document);
				// Items come back as objects because FONP01 fields may be strings or doubles.
				object[] AccountingStatementItems = AccountingStatementObject.GetAccountingStatementItems();
				AccountingStatementTransformer ActStatementTransObj = new AccountingStatementTransformer(AHeader.GetTemplate());
				ActStatementTransObj.Calculate(AccountingStatementItems);
				DataCoef CoefficientsList = ActStatementTransObj.GetCoef();
				//Výpočet hodnocení subjektu
				Scoring ScoringObject = new Scoring();
				ScoringObject.Calculate(CoefficientsList);
				//Vystavení odpoveďového dokumentu podávajícím informace o
				//defaultní pravděpodobnosti firmy. 
				BuildOutputXml BuildXml = new BuildOutputXml(AHeader, ScoringObject);
				OutputXmlDocument = BuildXml.GetOutputXml();
			}
			catch(ScoringBusinessALVIVIKException ExceptionObject)
			{
				// Collected input error codes are returned as a normal result document.
				BuildOutputXml BuildXml = new BuildOutputXml(AHeader, ExceptionObject.GetErrorCode());
				OutputXmlDocument = BuildXml.GetOutputXml();
			}
			catch
			{
				// Every other exception is replaced by a generic one, and the original exception
				// is not passed on.
				throw new System.Exception("Došlo k neštandartní chybě. Kontaktujte Administrátora.");
			}

			return OutputXmlDocument;
		}
	}
}
