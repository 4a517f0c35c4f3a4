/*
 * Loads the scene named by the entry in the IdName XML resource whose id attribute matches a given
 * id.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Security;
using System.Xml;

public class MenuControl : MonoBehaviour {
	//项目id
	public void ProjectID (string id){
		SceneManager.LoadScene (GetProjectName(id));
	}

	//分类id指定项目名称
	string GetProjectName(string id){
		// If no root/idname/name element has a matching id, this default name is returned;
		// otherwise the first match wins.
		string projectName = "球阀";
		TextAsset xmlFile = Resources.Load ("IdName") as TextAsset;
		XmlDocument doc = new XmlDocument ();
		doc.LoadXml (xmlFile.text);
		XmlNodeList xmlnodes = doc.SelectNodes("root/idname/name");
		foreach (XmlElement xml in xmlnodes) {
			if (id == xml.GetAttribute ("id")) {
				projectName = xml.InnerText;
				break;
			}
		}
		return projectName;
	}
}
