// Stand-in for Mono.Xml.SecurityParser (Mono's small XML parser): System.Xml reads the text into a SecurityElement tree.
using System.Security;
using System.Xml;

namespace Mono.Xml
{
    public class SecurityParser
    {
        SecurityElement root;

        public void LoadXml(string xml)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(xml);
            root = Convert(doc.DocumentElement);
        }

        public SecurityElement ToXml() { return root; }

        static SecurityElement Convert(XmlElement e)
        {
            SecurityElement se = new SecurityElement(e.Name);
            foreach (XmlAttribute a in e.Attributes) se.AddAttribute(a.Name, SecurityElement.Escape(a.Value));
            string text = "";
            foreach (XmlNode n in e.ChildNodes)
            {
                if (n is XmlElement) se.AddChild(Convert((XmlElement)n));
                else if (n is XmlText || n is XmlCDataSection || n is XmlWhitespace || n is XmlSignificantWhitespace) text += n.Value;
            }
            if (text.Trim().Length > 0) se.Text = SecurityElement.Escape(text);
            return se;
        }
    }
}
