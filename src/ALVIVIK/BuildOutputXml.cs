/*
 * Builds the XML answer of one scoring run: a fixed skeleton is parsed into an XmlDocument and
 * then filled in place. A constructor does all the work, so the document is complete once it
 * returns and GetOutputXml only hands it out. The header always goes in first. After that, either
 * error messages are appended as Err elements, or the score and its texts are written, followed by
 * a Protocol block with per-indicator bounds and weights when the header's password check passes.
 */
using System;
using System.Collections;
using System.Xml;  
using System.Globalization;


namespace ScoringBusiness.ALVIVIK
{
  internal class BuildOutputXml
  {
    /// <summary>
    /// Template text, kept only so Loadheader can parse it into OutputXml.
    /// </summary>
    private string skeleton;
    /// <summary>
    /// The document that every Load and Display method writes into; it is created empty by the
    /// private constructor, and its content is replaced by Loadheader's LoadXml.
    /// </summary>
    private XmlDocument OutputXml;

    /// <summary>
    /// Both public constructors chain here so that OutputXml exists before Loadheader calls LoadXml
    /// on it.
    /// </summary>
    private BuildOutputXml()
    {
      skeleton = string.Empty;
      OutputXml = new XmlDocument();
    }

    public BuildOutputXml(Header header, Scoring scoring)
      : this()
    {
      Loadheader(header);
      // On a header error no scoring data or protocol is written: the Error element gets the
      // header's messages, and Score, Scoring and ScoringFunction stay empty.
      if (header.HasError())
      {
          LoadError(header.getError());
          return;
      }
      LoadData(scoring);
      // The Protocol block is added only when this returns true; otherwise the output holds just
      // the score and its texts.
      if(header.CheckProtocolPassword())
      {
        DisplayProtocol(scoring);
      }
    }

    /// <summary>
    /// Builds an error-only answer with no score. The header's errors come before those in Err, all
    /// as Err elements under the same Error node, in list order.
    /// </summary>
    public BuildOutputXml(Header header, ArrayList Err)
      : this()
    {
        Loadheader(header);
        LoadError(header.getError());
        LoadError(Err);
    }



    //skeleton output xml
    private void Loadheader(Header header)
    {
      // The empty elements and attributes are placeholders that the XPath lookups below rely on.
      // Renaming one here without changing its path makes SelectSingleNode return null and the
      // assignment throw. LegalForm is not written anywhere in this class.
      skeleton =
        @"<?xml version=""1.0"" encoding=""windows-1250""?>		
<Application>										
	<PartyID/>										
	<PartyName/>									
	<LegalForm/>									
	<SCDate/>									
	<AccountingStatements>								
		<AccountingStatement ID="""" Template ="""">	
			<ScoringFunction/>							
			<Score/>									
			<Scoring/>									
			<Error/>									
		</AccountingStatement>							
	</AccountingStatements>								
</Application>										
";
      DateTimeFormatInfo dtfi = new CultureInfo("cs-CZ", false).DateTimeFormat;

      // LoadXml discards whatever OutputXml held before and keeps the windows-1250 declaration as
      // the document's first node.
      OutputXml.LoadXml(skeleton);
      // Template and StatementID are written through their own ToString, so their text depends on
      // whatever types Header uses for them.
      OutputXml.SelectSingleNode("/Application/AccountingStatements/AccountingStatement").Attributes["Template"].Value = header.Template.ToString();
      OutputXml.SelectSingleNode("/Application/AccountingStatements/AccountingStatement").Attributes["ID"].Value = header.StatementID.ToString();
      OutputXml.SelectSingleNode("/Application/PartyID").InnerText = header.PartyID;
      OutputXml.SelectSingleNode("/Application/PartyName").InnerText = header.PartyName;
      // The sortable pattern is the same for every culture, so the cs-CZ culture does not change
      // it. It gives local time as year-month-day, a literal T, then hours:minutes:seconds, with
      // no zone offset.
      OutputXml.SelectSingleNode("/Application/SCDate").InnerText = DateTime.Now.ToString(dtfi.SortableDateTimePattern);

    }


    private void LoadData(Scoring scoring)
    {
      OutputXml.SelectSingleNode("/Application/AccountingStatements/AccountingStatement/Scoring").InnerText = scoring.scoring;
      // Score uses the formatter from GetmyNFIDot4 with the N specifier, which also inserts that
      // formatter's group separator. The protocol writes the same value with GetmyNFIDot2.
      OutputXml.SelectSingleNode("/Application/AccountingStatements/AccountingStatement/Score").InnerText = scoring.score.CoefValue.ToString("N", CultureDefinition.GetmyNFIDot4());
      OutputXml.SelectSingleNode("/Application/AccountingStatements/AccountingStatement/ScoringFunction").InnerText = scoring.ScoringFunction;
    }

    /// <summary>
    /// Appends one Err element per entry under Error, in list order; an empty list leaves Error
    /// empty. Each entry must be a string, because foreach casts every element and throws
    /// InvalidCastException otherwise, and a null entry throws at s.ToString().
    /// </summary>
    private void LoadError(ArrayList ErrList)
    {
      
      //error in financial statements
      foreach (string s in ErrList)
      {
          XmlElement xmlElem = OutputXml.CreateElement("Err");
          xmlElem.InnerText = s.ToString();
          // The path is absolute, so it resolves from the document root even though the call
          // starts at DocumentElement.
          OutputXml.DocumentElement.SelectSingleNode("/Application/AccountingStatements/AccountingStatement/Error").AppendChild(xmlElem);
      }


    }


    private void DisplayProtocol(Scoring scoring)
    {

            // Element names here must match the paths used below. Score has no Coef attribute, so
            // no weight is written for it.
            string protocolString =
        @"<Protocol>											
	<ADKO_KRAJ  Low="""" High="""" Coef="""" />		
	<DSOZAM		Low="""" High="""" Coef="""" />		
	<LOAN_NDVZ  Low="""" High="""" Coef="""" />		
	<LOAN_PRPO  Low="""" High="""" Coef="""" />		
	<LOAN_SOZAM Low="""" High="""" Coef="""" />		
	<LOAN_STAV  Low="""" High="""" Coef="""" />		
	<Score		Low="""" High =""""			 />		
</Protocol>												
";
            XmlDocument temp = new XmlDocument();
            temp.LoadXml(protocolString);
            // Nodes parsed into temp belong to that document, and AppendChild rejects a node from
            // another document. ImportNode with deep set to true therefore copies the whole
            // Protocol subtree into OutputXml.
            XmlNode NewSibling = OutputXml.ImportNode(temp.DocumentElement, true);
      // Protocol becomes the last child of AccountingStatement, after Error.
      OutputXml.DocumentElement.SelectSingleNode("/Application/AccountingStatements/AccountingStatement").AppendChild(NewSibling);
      // Each indicator gets the same four writes: CoefValue as element text, Left as Low and Right
      // as High, all with the GetmyNFIDot2 formatter, plus its static Beta weight from Scoring as
      // Coef. Assigning InnerText to an @ attribute node sets that attribute's value.
      OutputXml.SelectSingleNode("/Application/AccountingStatements/AccountingStatement/Protocol/ADKO_KRAJ").InnerText = scoring.ADKO_KRAJ_A.CoefValue.ToString("N", CultureDefinition.GetmyNFIDot2());
      OutputXml.SelectSingleNode("/Application/AccountingStatements/AccountingStatement/Protocol/ADKO_KRAJ/@Low").InnerText = scoring.ADKO_KRAJ_A.Left.ToString("N", CultureDefinition.GetmyNFIDot2());
      OutputXml.SelectSingleNode("/Application/AccountingStatements/AccountingStatement/Protocol/ADKO_KRAJ/@High").InnerText = scoring.ADKO_KRAJ_A.Right.ToString("N", CultureDefinition.GetmyNFIDot2());
      // The weights are the scoring function's betas; with four decimals 0.609 is written as 0.6090.
      OutputXml.SelectSingleNode("/Application/AccountingStatements/AccountingStatement/Protocol/ADKO_KRAJ/@Coef").InnerText = Scoring.Beta_ADKO_KRAJ.ToString("N", CultureDefinition.GetmyNFIDot4());

      OutputXml.SelectSingleNode("/Application/AccountingStatements/AccountingStatement/Protocol/DSOZAM").InnerText = scoring.DSOZAM_A.CoefValue.ToString("N", CultureDefinition.GetmyNFIDot2());
      OutputXml.SelectSingleNode("/Application/AccountingStatements/AccountingStatement/Protocol/DSOZAM/@Low").InnerText = scoring.DSOZAM_A.Left.ToString("N", CultureDefinition.GetmyNFIDot2());
      OutputXml.SelectSingleNode("/Application/AccountingStatements/AccountingStatement/Protocol/DSOZAM/@High").InnerText = scoring.DSOZAM_A.Right.ToString("N", CultureDefinition.GetmyNFIDot2());
      OutputXml.SelectSingleNode("/Application/AccountingStatements/AccountingStatement/Protocol/DSOZAM/@Coef").InnerText = Scoring.Beta_DSOZAM.ToString("N", CultureDefinition.GetmyNFIDot4());

      OutputXml.SelectSingleNode("/Application/AccountingStatements/AccountingStatement/Protocol/LOAN_NDVZ").InnerText = scoring.LOAN_NDVZ_A.CoefValue.ToString("N", CultureDefinition.GetmyNFIDot2());
      OutputXml.SelectSingleNode("/Application/AccountingStatements/AccountingStatement/Protocol/LOAN_NDVZ/@Low").InnerText = scoring.LOAN_NDVZ_A.Left.ToString("N", CultureDefinition.GetmyNFIDot2());
      OutputXml.SelectSingleNode("/Application/AccountingStatements/AccountingStatement/Protocol/LOAN_NDVZ/@High").InnerText = scoring.LOAN_NDVZ_A.Right.ToString("N", CultureDefinition.GetmyNFIDot2());
      OutputXml.SelectSingleNode("/Application/AccountingStatements/AccountingStatement/Protocol/LOAN_NDVZ/@Coef").InnerText = Scoring.Beta_LOAN_NDVZ.ToString("N", CultureDefinition.GetmyNFIDot4());

      OutputXml.SelectSingleNode("/Application/AccountingStatements/AccountingStatement/Protocol/LOAN_PRPO").InnerText = scoring.LOAN_PRPO_A.CoefValue.ToString("N", CultureDefinition.GetmyNFIDot2());
      OutputXml.SelectSingleNode("/Application/AccountingStatements/AccountingStatement/Protocol/LOAN_PRPO/@Low").InnerText = scoring.LOAN_PRPO_A.Left.ToString("N", CultureDefinition.GetmyNFIDot2());
      OutputXml.SelectSingleNode("/Application/AccountingStatements/AccountingStatement/Protocol/LOAN_PRPO/@High").InnerText = scoring.LOAN_PRPO_A.Right.ToString("N", CultureDefinition.GetmyNFIDot2());
      OutputXml.SelectSingleNode("/Application/AccountingStatements/AccountingStatement/Protocol/LOAN_PRPO/@Coef").InnerText = Scoring.Beta_LOAN_PRPO.ToString("N", CultureDefinition.GetmyNFIDot4());

      OutputXml.SelectSingleNode("/Application/AccountingStatements/AccountingStatement/Protocol/LOAN_SOZAM").InnerText = scoring.LOAN_SOZAM_A.CoefValue.ToString("N", CultureDefinition.GetmyNFIDot2());
      OutputXml.SelectSingleNode("/Application/AccountingStatements/AccountingStatement/Protocol/LOAN_SOZAM/@Low").InnerText = scoring.LOAN_SOZAM_A.Left.ToString("N", CultureDefinition.GetmyNFIDot2());
      OutputXml.SelectSingleNode("/Application/AccountingStatements/AccountingStatement/Protocol/LOAN_SOZAM/@High").InnerText = scoring.LOAN_SOZAM_A.Right.ToString("N", CultureDefinition.GetmyNFIDot2());
      OutputXml.SelectSingleNode("/Application/AccountingStatements/AccountingStatement/Protocol/LOAN_SOZAM/@Coef").InnerText = Scoring.Beta_LOAN_SOZAM.ToString("N", CultureDefinition.GetmyNFIDot4());

      OutputXml.SelectSingleNode("/Application/AccountingStatements/AccountingStatement/Protocol/LOAN_STAV").InnerText = scoring.LOAN_STAV_A.CoefValue.ToString("N", CultureDefinition.GetmyNFIDot2());
      OutputXml.SelectSingleNode("/Application/AccountingStatements/AccountingStatement/Protocol/LOAN_STAV/@Low").InnerText = scoring.LOAN_STAV_A.Left.ToString("N", CultureDefinition.GetmyNFIDot2());
      OutputXml.SelectSingleNode("/Application/AccountingStatements/AccountingStatement/Protocol/LOAN_STAV/@High").InnerText = scoring.LOAN_STAV_A.Right.ToString("N", CultureDefinition.GetmyNFIDot2());
      OutputXml.SelectSingleNode("/Application/AccountingStatements/AccountingStatement/Protocol/LOAN_STAV/@Coef").InnerText = Scoring.Beta_LOAN_STAV.ToString("N", CultureDefinition.GetmyNFIDot4());

      // Score repeats the value LoadData wrote, here with the GetmyNFIDot2 formatter instead of
      // GetmyNFIDot4, together with its Left and Right bounds.
      OutputXml.SelectSingleNode("/Application/AccountingStatements/AccountingStatement/Protocol/Score").InnerText = scoring.score.CoefValue.ToString("N", CultureDefinition.GetmyNFIDot2());
      OutputXml.SelectSingleNode("/Application/AccountingStatements/AccountingStatement/Protocol/Score/@Low").InnerText = scoring.score.Left.ToString("N", CultureDefinition.GetmyNFIDot2());
      OutputXml.SelectSingleNode("/Application/AccountingStatements/AccountingStatement/Protocol/Score/@High").InnerText = scoring.score.Right.ToString("N", CultureDefinition.GetmyNFIDot4());
    }




    //return output xml
    public XmlDocument GetOutputXml()
    {
      // Returns the internal document itself, not a copy, so changes made by a caller show in
      // every later call.
      return OutputXml;
    }

  }

}
