/*
 * Loads a localized strings XML from Resources and shows the entry for an id and the device
 * language as one item in a scroll list; it also labels the yes and no dialog buttons. Entries are
 * found by the XPath xml/string[@id]/text[@lang].
 */
using UnityEngine;
using System.Xml;

public class scriptTextIntro : MonoBehaviour {
	
	public string localizedStringsFile;
	public string id;
	public string lang;
	public UIScrollList scrList;
	public UIButton btnAskDialogYes;
	public UIButton btnAskDialogNo;
	
	private XmlDocument root = new XmlDocument();
	void Start(){
		SetXML(localizedStringsFile);
		id = "LV1";
		lang = DeviceLanguage.CurrentLanguage();
		SetText(id, lang);
		btnAskDialogYes.Text = GetText("Yep", lang);
		btnAskDialogNo.Text = GetText("Nop", lang);
		scrList.repositionOnEnable = false;
	}
	
	public void SetXML(string path) {
		if (path != null && path != string.Empty) {
			// Resources.Load takes a path without extension, so ".xml" is removed first.
			path = path.Replace(".xml", string.Empty);
			TextAsset ta = (TextAsset)Resources.Load (path, typeof(TextAsset));
			if (ta != null) {
				root.LoadXml(ta.text);
			}
			
		}
	}
	
	public string GetText (string id, string lang){
		
		try{
			string xPath = "xml";
			xPath += "/string[@id='"+ id +"']";
			xPath += "/text[@lang='"+ lang +"']";
			// SelectSingleNode returns null when nothing matches, so InnerText throws and the
			// placeholder text is returned.
			return root.SelectSingleNode(xPath).InnerText;
		}catch(System.NullReferenceException){
			return "[This string has either not been implemented or needs to be translated.]";
		}
		
	}
	
	public void SetText (string id, string lang){
		
		// The first pass turns clipping off, clears the list and adds one text item; the second
		// turns clipping back on and scrolls to the top.
		for(int i=0;i<2;i++){
			if (i==0){
				scrList.clipContents = false;
				scrList.ClearList(true);
				UIListItemContainer container = (UIListItemContainer)scrList.CreateItem((GameObject)Resources.Load("prefabs/prefabText"));
				SpriteText label = container.transform.GetComponentInChildren<SpriteText>();
				label.Text = GetText(id, lang);
			}else{
				scrList.clipContents = true;
				scrList.ScrollListTo(0);
			}
		}
	}
	
	public void changeText(string input){
		SetText(input, lang);
	}
	public void changeText(int input){
		// A number n becomes the id "LV" + n, for example 3 gives "LV3".
		id = "LV" + input;
		SetText(id, lang);
	}
}
