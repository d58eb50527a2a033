using UnityEngine;
using System.Xml;

public class XMLStringReader : MonoBehaviour
{	
	private XmlDocument root = new XmlDocument();
	public string localizedStringsFile;	// xml from which to load
	
	public void SetXML( string path )
	{
		if( path != null && path != string.Empty )
		{
			// Resources.Load takes a path without extension, so ".xml" is stripped first.
			path = path.Replace( ".xml", string.Empty );
			TextAsset file = (TextAsset)Resources.Load( path, typeof(TextAsset) );
			if( file != null ) 
				root.LoadXml( file.text );	
		}
	}
	
	// id = object |-> string
	// examples:
	// warningquit -> Are you sure you want to quit the game? (sprite text)
	public string GetText( string id, string lang )
	{
		try
		{
			// Selects ex. "xml/string[@id='bullseye']/text[@lang='jp']"
			string xPath = "xml";
			// id and lang are put into the XPath unescaped, so a quote in either breaks the query.
			xPath += "/string[@id='" + id + "']";
			xPath += "/text[@lang='" + lang + "']";
			
			// 'SelectSingleNode' selects the first matching node only
			return root.SelectSingleNode( xPath ).InnerText;
		}
		catch(System.NullReferenceException)
		{
			return "[This string has either not been implemented or needs to be translated.]";
		}
	}
	
	public void SetText( SpriteText spText, string id, string lang )
	{
		spText.Text = GetText( id, lang );
	}
}
