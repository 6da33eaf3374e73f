using System;
using System.Xml;

namespace Example
{
	/// <summary>
	/// Loads the application document named by the first argument, rates it and prints the reply.
	/// </summary>
	class Program
	{
		static void Main(string[] args)
		{
			XmlDocument Document = new XmlDocument();
			Document.Load(args[0]);
			XmlDocument Reply = new ScoringBusiness.ScoringBusiness().SubjectRate(Document);
			Console.WriteLine(Reply.OuterXml);
		}
	}
}
