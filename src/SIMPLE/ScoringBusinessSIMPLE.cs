using System;
using System.Xml;
using ScoringBusiness;

namespace ScoringBusiness.SIMPLE
{
	/// <summary>
	/// Summary description for ScoringBusinessSIMPLE.
	/// </summary>
	internal class ScoringBusinessSIMPLE : ISubjectRate
	{
		public ScoringBusinessSIMPLE()
		{
		}

		public XmlDocument SubjectRate(XmlDocument Document)
		{
			//Delegace objektúm létrehozása és a neki küldött dokumentum analizálása 
			Header AHeader = new Header();
			// The header is loaded outside the try block, so a failure here goes straight to the
			// caller and no error-code document is built.
			AHeader.LoadXml(Document);
			//Mérleg létrehozása és objektum inicializálása
			//Beadott dokumentum analízise -> rozhodnutí, zdali nactené a spocitané hodnoty
			//jsou reálné (ošetření chyb vstupu a výpočtů)
			XmlDocument OutputXmlDocument; 
			// Each stage must run in this order. Parsing fills the item array, the transformer
			// derives coefficients from it, and scoring reads those coefficients.
			try
			{
                //Standardní chování Mérlegu
				AccountingStatementParser AccountingStatementObject = new AccountingStatementParser(AHeader.GetTemplate());
				AccountingStatementObject.ParseXml(Document);
				double[] AccountingStatementItems = AccountingStatementObject.GetAccountingStatementItems();
				AccountingStatementTransformer ActStatementTransObj = new AccountingStatementTransformer(AHeader.GetTemplate());
				ActStatementTransObj.Calculate(AccountingStatementItems);
				DataCoef CoefficientsList = ActStatementTransObj.GetCoef();
				//Výpočet hodnocení subjektu
				Scoring ScoringObject = new Scoring();
				ScoringObject.Calculate(CoefficientsList);
				//Vybudování odpoveďového dokumentu, podávajícího informace o
				//defaultní pravděpodobnosti firmy. 
				BuildOutputXml BuildXml = new BuildOutputXml(AHeader, ScoringObject);
				OutputXmlDocument = BuildXml.GetOutputXml();
			}
			catch(ScoringBusinessSIMPLEException ExceptionObject)
			{
				// Input and validation errors come back as a normal result document that lists the
				// collected error codes, not as an exception.
				BuildOutputXml BuildXml = new BuildOutputXml(AHeader, ExceptionObject.GetErrorCode());
				OutputXmlDocument = BuildXml.GetOutputXml();
			}
			catch
			{
				// Every other exception is replaced by a generic one, so the original type and
				// message do not reach the caller.
				throw new System.Exception("Došlo k neštandartní chybě. Kontaktujte Administrátora.");
			}

			return OutputXmlDocument;
		}


	}
}
