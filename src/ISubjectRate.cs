/*
 * Contract: one call maps an input XmlDocument to an output XmlDocument.
 */
using System.Xml;

namespace ScoringBusiness
{
	public interface ISubjectRate
	{
				XmlDocument SubjectRate(XmlDocument Document);
	}
}
