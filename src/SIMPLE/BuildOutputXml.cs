/*
 * Builds the XML response for a SIMPLE scoring run in one XmlDocument. Each public constructor
 * first calls Loadheader, which parses a fixed skeleton and fills version, template, statement ID,
 * party fields and a timestamp; every later step selects nodes that only exist after that parse.
 * The scoring constructor writes the header's errors and stops if there are any, otherwise writes
 * the score fields and, when the protocol password check passes, appends a Protocol subtree of
 * inputs, ratios and band indicators. The error constructor writes the header's errors followed by
 * the given list. GetOutputXml hands back the finished document.
 */
using System;
using System.Xml;
using System.Reflection;
using System.Collections;
using System.Globalization;

namespace ScoringBusiness.SIMPLE
{
    internal class BuildOutputXml
    {
        /// <summary>
        /// Set and parsed only in Loadheader; it defines the Error element LoadError appends to.
        /// </summary>
        private string skeleton;					//basic structure of output XML
        private XmlDocument OutputXml;

        //private constructor
        private BuildOutputXml()
        {
            skeleton = string.Empty;
            OutputXml = new XmlDocument();
        }

        //Constructor		//Out Xml response
        public BuildOutputXml(Header header, Scoring scoring) : this()
        {
            // Must come first: LoadError, LoadData and DisplayProtocol select nodes created when
            // Loadheader parses the skeleton.
            Loadheader(header);
            if (header.HasError())
            {
                LoadError(header.getError());
                // With header errors the response holds only header fields and Err elements;
                // Score, Scoring and ScoringFunction stay empty.
                return;
            }

            LoadData(scoring);

            // Protocol is added only after the score fields are written and only when the header's
            // password check passes.
            if (header.CheckProtocolPassword())
            {
                DisplayProtocol(scoring); 
            }
        }

        //Constructor		//Error Output Xml response
        public BuildOutputXml(Header header, ArrayList Err) : this()
        {
            Loadheader(header);
            // Header errors are written before the caller's list, each as its own Err element.
            LoadError(header.getError());
            LoadError(Err);
        }

        //load header of Output Xml	
        private void Loadheader(Header header)
        {
            // Element and attribute names here must match the XPath strings used in every method
            // below; attribute values start empty and are filled afterwards.
            skeleton = @"<?xml version=""1.0"" encoding=""windows-1250""?>		
<Application DllVersion="""">							
	<PartyID/>									
	<PartyName/>										
	<LegalForm/>										
	<SCDate/>									
	<AccountingStatements>								
		<AccountingStatement ID ="""" Template ="""">	
			<ScoringFunction/>							
			<Score/>								
			<Scoring/>								
			<Error/>								
		</AccountingStatement>							
	</AccountingStatements>								
</Application>										
";	//Good date format - when compairing date to the other
            // useUserOverride false keeps user settings out; SortableDateTimePattern is the
            // culture-independent yyyy-MM-ddTHH:mm:ss form, written in local time without offset.
            DateTimeFormatInfo formatInfo = new CultureInfo("cs-CZ", false).DateTimeFormat;

            //DLL version is setted from vs.net
            Assembly Ass = Assembly.GetExecutingAssembly();
            // Four-part version from this assembly's metadata, written into DllVersion.
            Version version = Ass.GetName().Version;

            OutputXml.LoadXml(skeleton);

            //DLL version is setting in attribute
            OutputXml.SelectSingleNode("/Application").Attributes["DllVersion"].Value = version.ToString();

            //Template attribute inserting
            OutputXml.SelectSingleNode("/Application/AccountingStatements/AccountingStatement").Attributes["Template"].Value = header.Template.ToString();

            //ID attribute inserting
            OutputXml.SelectSingleNode("/Application/AccountingStatements/AccountingStatement").Attributes["ID"].Value = header.StatementID.ToString();

            //Inserting obtained value from Header
            OutputXml.SelectSingleNode("/Application/PartyID").InnerText = header.PartyID;
            OutputXml.SelectSingleNode("/Application/PartyName").InnerText = header.PartyName;

            //inserting actual time
            OutputXml.SelectSingleNode("/Application/SCDate").InnerText = DateTime.Now.ToString(formatInfo.SortableDateTimePattern);
        }

        //Inserting Scoring part
        private void LoadData(Scoring scoring)
        {
            // Assigning InnerText escapes XML special characters, so values need no encoding
            // beforehand.
            OutputXml.SelectSingleNode("/Application/AccountingStatements/AccountingStatement/Scoring").InnerText = scoring.scoring;
            OutputXml.SelectSingleNode("/Application/AccountingStatements/AccountingStatement/Score").InnerText = scoring.score;
            OutputXml.SelectSingleNode("/Application/AccountingStatements/AccountingStatement/ScoringFunction").InnerText = scoring.ScoringFunction;
        }

        //Inserting ERROR 
        private void LoadError(ArrayList ErrList)
        {
            // foreach casts each item to string, so a non-string item throws InvalidCastException;
            // an empty list adds nothing.
            foreach (string q in ErrList)
            {
                XmlElement e1 = OutputXml.CreateElement("Err");
                e1.InnerText = q.ToString();
                // Each code becomes a separate Err child of Error, in list order.
                OutputXml.DocumentElement.SelectSingleNode("/Application/AccountingStatements/AccountingStatement/Error").AppendChild(e1);
            }
        }

        //Inserting variables and Ratios if Output Xml displayed protocol
        private void DisplayProtocol(Scoring scoring)
        {
            //Number format - rounding value
            NumberFormatInfo prov = new NumberFormatInfo();
            // With this provider, "N" gives two decimals, a '.' separator and no grouping, so
            // 12345.678 prints as 12345.68; infinities print as Inf and -Inf.
            prov.NegativeInfinitySymbol = "-Inf";
            prov.PositiveInfinitySymbol = "Inf";
            prov.NumberDecimalDigits = 2;
            prov.NumberDecimalSeparator = ".";
            prov.NumberGroupSizes = new int[] { 0 };
            prov.NumberGroupSeparator = "";

            //protocol
            string skeletonProt = @"<Protocol>						
	<Prijem/>						
	<Ziskovost/>					
	<Majetek/>						
	<Zavazky/>						
	<KorZadl PZ ="""" ZM ="""" />	
	<XPrijem Low ="""" High =""""/>	
	<XKorZadl Low ="""" High =""""/>	
	<XZiskovost Low ="""" High =""""/>	
</Protocol>						
";

            // Parsed in its own document and imported, because AppendChild rejects a node owned by
            // another XmlDocument.
            XmlDocument OutputXml2 = new XmlDocument();
            OutputXml2.LoadXml(skeletonProt);

            XmlNode ipImported = OutputXml.ImportNode(OutputXml2.DocumentElement, true);
            // Appended after Error, so Protocol becomes the last child of AccountingStatement.
            OutputXml.DocumentElement.SelectSingleNode("/Application/AccountingStatements/AccountingStatement").AppendChild(ipImported);

            //input data protocol
            OutputXml.SelectSingleNode("/Application/AccountingStatements/AccountingStatement/Protocol/Prijem").InnerText = scoring.DataIndicators.Prijmy.ToString("N", prov);
            OutputXml.SelectSingleNode("/Application/AccountingStatements/AccountingStatement/Protocol/Ziskovost").InnerText = scoring.DataIndicators.Ziskovost.ToString("N", prov);
            OutputXml.SelectSingleNode("/Application/AccountingStatements/AccountingStatement/Protocol/Majetek").InnerText = scoring.DataIndicators.Majetek.ToString("N",prov);
            OutputXml.SelectSingleNode("/Application/AccountingStatements/AccountingStatement/Protocol/Zavazky").InnerText = scoring.DataIndicators.Zavazky.ToString("N", prov);

            //Ratio protocol
            OutputXml.SelectSingleNode("/Application/AccountingStatements/AccountingStatement/Protocol/KorZadl").InnerText = scoring.KorigovanaZadluzenost.ToString("N", prov);
            // The @PZ path selects the attribute node, so InnerText sets the attribute value and
            // the KorZadl text set just before stays.
            OutputXml.SelectSingleNode("/Application/AccountingStatements/AccountingStatement/Protocol/KorZadl/@PZ").InnerText = scoring.PodilPZ.ToString("N", prov);
            OutputXml.SelectSingleNode("/Application/AccountingStatements/AccountingStatement/Protocol/KorZadl/@ZM").InnerText = scoring.PodilZM.ToString("N", prov);

            //Indicator protocol
            OutputXml.SelectSingleNode("/Application/AccountingStatements/AccountingStatement/Protocol/XPrijem").InnerText = (scoring.CoordPrijem.Value + 1).ToString();
            OutputXml.SelectSingleNode("/Application/AccountingStatements/AccountingStatement/Protocol/XPrijem/@Low").InnerText = scoring.CoordPrijem.Left.ToString("N", prov);
            OutputXml.SelectSingleNode("/Application/AccountingStatements/AccountingStatement/Protocol/XPrijem/@High").InnerText = scoring.CoordPrijem.Right.ToString("N", prov);

            OutputXml.SelectSingleNode("/Application/AccountingStatements/AccountingStatement/Protocol/XZiskovost").InnerText = (scoring.CoordZiskovost.Value + 1).ToString();
            OutputXml.SelectSingleNode("/Application/AccountingStatements/AccountingStatement/Protocol/XZiskovost/@Low").InnerText = scoring.CoordZiskovost.Left.ToString("N", prov);
            OutputXml.SelectSingleNode("/Application/AccountingStatements/AccountingStatement/Protocol/XZiskovost/@High").InnerText = scoring.CoordZiskovost.Right.ToString("N", prov);

            OutputXml.SelectSingleNode("/Application/AccountingStatements/AccountingStatement/Protocol/XKorZadl").InnerText = (scoring.CoordKorZadl.Value + 1).ToString();
            OutputXml.SelectSingleNode("/Application/AccountingStatements/AccountingStatement/Protocol/XKorZadl/@Low").InnerText = scoring.CoordKorZadl.Left.ToString("N", prov);
            OutputXml.SelectSingleNode("/Application/AccountingStatements/AccountingStatement/Protocol/XKorZadl/@High").InnerText = scoring.CoordKorZadl.Right.ToString("N", prov);
        }

        //get Output Xml
        public XmlDocument GetOutputXml()
        {
            // Returns the document field itself, so changes made by the caller alter this
            // builder's document.
            return OutputXml;
        }
    }
}
