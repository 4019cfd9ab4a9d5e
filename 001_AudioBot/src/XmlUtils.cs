/*
 * XML helpers. WriteElement writes through a shared static writer, which must be set via Writer
 * first, and stores its text in a value attribute. The getters read a named attribute from the
 * first node matched by an XPath.
 */
using System.Windows.Forms; 
using System.Xml;
using System.Security.AccessControl;
using System.Security.Principal;
using AudioBotPlugIns;

namespace AudioBot
{
	public class XmlUtils
	{
		private static XmlTextWriter m_writer;
		
		public static XmlTextWriter Writer
		{
		    get { return m_writer; }
		    set { m_writer = value; }
		}
		
		public static void WriteElement(string name, string value)
	    {
		    m_writer.WriteStartElement(name);
		    m_writer.WriteAttributeString("value", value);
		    m_writer.WriteEndElement();
	    }
		
	    public static string GetValue(XmlNode parentNode, string parameter)
	    {
		    // A missing node or attribute raises a NullReferenceException rather than returning a
		    // default.
		    return parentNode.SelectSingleNode(parameter).Attributes["value"].Value;			
	    }
		
	    public static string GetParameter(XmlNode parentNode, string parameter, string name)
	    {
		    return parentNode.SelectSingleNode(parameter).Attributes[name].Value;			
	    }
	}
}
