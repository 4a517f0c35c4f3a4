/*
 * Holds program-wide state in static fields with no instances: the project's id and name, the step
 * lists filled by DataManager.InitXmlPart, the count of disassembly steps, and camera values. The
 * lists stay null until InitXmlPart runs.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GlobalControl {

	public  static OperationType  m_operationType;

	public static List<GameObject> partList = null;

	public static List<ItemManager_C>  itemMgrList_C = null;
	public static List<ItemManager_A>  itemMgrList_A = null;

    public static string ProjectID;
    public static string ProjectName;
    public static int aniNumber = 0;
    public static int operationNum = 0;
    public static GameObject aniObj = null;

    public static Material XRayMat = null;
    public static Material mat_Transparent = null;

    /// <summary>
    /// These three are assigned only when the project's IdName entry has a cam attribute; otherwise
    /// they keep zero.
    /// </summary>
    public static float cam_init = 0f;
    public static float cam_min;
    public static float cam_max;
}

public class ItemManager_C
{
    public int m_id = 0;//操作步骤的编号
    public string m_name_C= null;//操作步骤的名称
    public string m_document_C= null;//操作步骤在log表中的操作步骤描述
    public string m_operationObj_C=null;//操作模型的名称(一个步骤中对应的操作模型可能不止一个，用逗号隔开)

}

public class ItemManager_A
{
    public int m_id = 0;//操作步骤的编号
    public string m_name_A = null;//操作步骤的名称
    public string m_document_A = null;//操作步骤在log表中的操作步骤描述
    public string m_operationObj_A = null;//操作模型的名称(一个步骤中对应的操作模型可能不止一个，用逗号隔开)

}
