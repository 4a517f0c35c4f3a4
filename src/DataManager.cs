/*
 * Reads project configuration from XML text assets in Resources into shared static state.
 * InitXmlPart finds the part entry for the current ProjectName, fills the disassembly and
 * installation step lists in GlobalControl, and hands principle texts and object names to
 * PrincipleManager. GetProjectID maps the project name to an id and optional camera limits. Both
 * read GlobalControl.ProjectName, which InitXmlPart overwrites.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Xml;
using System.Xml.Serialization;

public class DataManager : Singleton<DataManager> {

    public void InitXmlPart()
    {
        TextAsset textA = Resources.Load("Part") as TextAsset;

        // Fresh lists each call, so steps never pile up across repeated calls; if no part matches
        // they stay empty.
        GlobalControl.itemMgrList_C = new List<ItemManager_C>();
        GlobalControl.itemMgrList_A = new List<ItemManager_A>();

        XmlDocument xmlDoc = new XmlDocument();
        // Without a resolver the parser does not fetch external DTDs or entities that the text
        // refers to.
        xmlDoc.XmlResolver = null;
        xmlDoc.LoadXml(textA.text );
        XmlNodeList nodeList = xmlDoc.SelectNodes("root/part_menu/part");

        foreach (XmlElement element in nodeList)
        {
                // The part is matched by its id attribute against ProjectName; only the first
                // match is read, because of the break below.
                if (element.GetAttribute("id") == GlobalControl.ProjectName)
                {                  
                foreach (XmlElement e1 in element)
                {                  
                    if (e1.Name=="name")
                    {
                        // From here on ProjectName holds the name element's text instead of the
                        // id, and that text is what GetProjectID compares with IdName entries.
                        GlobalControl.ProjectName = e1.InnerText;
                    }
                    else if (e1.Name == "aniName")
                    {
                        if (e1.GetAttribute("type") == "disassembly")
                        {
                            foreach (XmlElement e2 in e1)
                            {
                                ItemManager_C itemMgr_C = new ItemManager_C();
                                // int.Parse throws if a step lacks a numeric id attribute.
                                itemMgr_C.m_id = int.Parse(e2.GetAttribute("id"));
                                itemMgr_C.m_name_C = e2.GetAttribute("name");
                                itemMgr_C.m_document_C = e2.GetAttribute("log");
                                itemMgr_C.m_operationObj_C = e2.InnerText;
                                GlobalControl.itemMgrList_C.Add(itemMgr_C);
                            }
                        }
                        else if (e1.GetAttribute("type") == "installation")
                        {
                            // Counts the disassembly steps read so far, so it matches their total
                            // only when the disassembly element comes before this one; 5 such
                            // steps give operationNum 5.
                            GlobalControl.operationNum = GlobalControl.itemMgrList_C.Count;

                            foreach (XmlElement e2 in e1)
                            {
                                ItemManager_A itemMgr_A = new ItemManager_A();
                                itemMgr_A.m_id = int.Parse(e2.GetAttribute("id"));
                                itemMgr_A.m_name_A = e2.GetAttribute("name");
                                itemMgr_A.m_document_A = e2.GetAttribute("log");
                                itemMgr_A.m_operationObj_A = e2.InnerText;
                                GlobalControl.itemMgrList_A.Add(itemMgr_A);
                            }
                        }
                    }
                    else if (e1.Name == "principle_0")
                    {
                        // Empty attributes or text leave PrincipleManager's existing values
                        // untouched.
                        if (!string.IsNullOrEmpty(e1.GetAttribute("log")))
                        {
                            PrincipleManager.Instance.log_pp_0 = e1.GetAttribute("log");
                        }
                        if (!string.IsNullOrEmpty(e1.InnerText))
                        {
                            PrincipleManager.Instance.objName_0 = e1.InnerText;
                        }                        
                    }
                    else if (e1.Name == "principle_open")
                    {
                        if (!string.IsNullOrEmpty(e1.GetAttribute("log")))
                        {
                            PrincipleManager.Instance.log_pp_open = e1.GetAttribute("log");
                        }
                        if (!string.IsNullOrEmpty(e1.InnerText))
                        {
                            PrincipleManager.Instance.objName_open = e1.InnerText;
                        }
                    }
                    else if (e1.Name == "principle_close")
                    {
                        if (!string.IsNullOrEmpty(e1.GetAttribute("log")))
                        {
                            PrincipleManager.Instance.log_pp_close = e1.GetAttribute("log");
                        }
                        if (!string.IsNullOrEmpty(e1.InnerText))
                        {
                            PrincipleManager.Instance.objName_close = e1.InnerText;
                        }
                    }                    
                }
                break;
            }
                  
        }
    }

    public string GetProjectID()
    {
        // Returned when no name entry matches ProjectName.
        string re = "1";

        TextAsset textA = Resources.Load("IdName") as TextAsset;

        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc.XmlResolver = null;
        xmlDoc.LoadXml(textA.text);
        XmlNodeList nodeList = xmlDoc.SelectNodes("root/idname/name");
        foreach (XmlElement element in nodeList)
        {
            if (element.InnerText == GlobalControl.ProjectName)
            {
                re = element.GetAttribute("id");
                if (!string.IsNullOrEmpty(element.GetAttribute("cam")))
                {
                    // The cam attribute holds three numbers joined by underscores: "10_5_20" gives
                    // cam_init 10, cam_min 5 and cam_max 20; fewer than three parts throws.
                    GlobalControl.cam_init = float.Parse(element.GetAttribute("cam").Split('_')[0]);
                    GlobalControl.cam_min = float.Parse(element.GetAttribute("cam").Split('_')[1]);
                    GlobalControl.cam_max = float.Parse(element.GetAttribute("cam").Split('_')[2]);
                }
                break;
            }
        }
        return re;
    }

}
