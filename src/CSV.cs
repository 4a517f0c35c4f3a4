/*
 * Loads CSV text assets from Resources and parses them into rows of string fields. One CSV
 * component is kept across scenes as instance; on its first wake, or on the first callback Parse
 * call, it gathers every TextAsset in the Resources "CSV" folder into TextFiles. The callback
 * Parse looks tables up in that list by name, while the returning Parse overloads load one asset
 * directly by path; both hand the text to ParseText.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class CSV : MonoBehaviour
{

    #region progperty
    /// <summary>
    /// Resources-relative folder prefix, filled lazily with "CSV/" the first time it is read.
    /// </summary>
    public static string FieldPath
    {
        get
        {
            if (fieldPath == null)
            {
                fieldPath = "CSV/";
            }
            return fieldPath;
        }
    }       //文件夹路径  
    #endregion
   public static CSV instance;
   private static string fieldPath = null;
    public List<TextAsset> TextFiles = new List<TextAsset>();
    public CSV()
    {
       
    }

    /// <summary>
    /// The first one to wake becomes instance, survives scene loads and loads the files; later ones
    /// leave instance unchanged.
    /// </summary>
    private void Awake()
    {
        if(instance==null)
        {
            instance = this;
            DontDestroyOnLoad(instance.gameObject);
            LoadAllFile();
        }
    }

    /// <summary>
    /// Works on instance's list rather than this, so it needs instance set first; the Contains
    /// check keeps a repeat call from adding the same asset twice.
    /// </summary>
    public void LoadAllFile()
    {
        var all = Resources.LoadAll("CSV", typeof(TextAsset));

        for (int i = 0; i < all.Length; i++)
        {
            if (all[i] is TextAsset)
            {
                TextAsset ts = all[i] as TextAsset;
                if (!instance.TextFiles.Contains(ts))
                {
                    instance.TextFiles.Add(ts);
                }
            }
        }
    }

    #region 三个重载的读取方法
    /// <summary>  
    /// 读取表数据  
    /// </summary>  
    /// <param name="path">表名</param>  
    /// <returns>返回List<List<>></returns> 
    public static void Parse(string path, LoadFielCallHandle callAction, string encoding = "GBK")
    {
        // Creates a holder object when no CSV component has woken yet, so GetFile below has a
        // loaded list to search.
        if(instance==null)
        {
            instance = new GameObject("CSV").AddComponent<CSV>();
            DontDestroyOnLoad(instance.gameObject);
            instance.LoadAllFile();
        }


        GetFile(path, encoding, callAction);


        
    }

    public static void GetFile(string path, string encoding, LoadFielCallHandle callAction)
    {
        string ts = null;

        // A table matches when the requested path starts with its name, so a table named "Log"
        // matches "Log" and "Log2"; if several match, the later one in TextFiles wins.
        for (int i = 0; i < instance.TextFiles.Count; i++)
        {
            if (path.StartsWith(instance.TextFiles[i].name))
            {
                ts = instance.TextFiles[i].text;
            }
        }
        // With no matching table or empty text the callback is not invoked and nothing is logged.
        if (!string.IsNullOrEmpty(ts))
        {
            List<List<string>> lis = ParseText(ts);
            if (lis !=null)
            {
                if (callAction != null)
                {
                    callAction(lis);
                }
            }
            else
            {
                Debug.Log("》》》》》" + path + "是空的。");
            }
        }
    }

    public static List<List<string>> Parse(string path)
    {
        // Resources paths omit extensions, so "Log.csv" becomes "Log" and is then loaded as
        // "CSV/Log".
        if (path.EndsWith(".csv"))
        {
            path=path.Substring(0, path.Length - 4);
           
        }
        return Parse(path, "GBK");  
    }  

    /// <summary>  
    /// 读取表数据  
    /// </summary>  
    /// <param name="path">表名</param>  
    /// <param name="encoding">文件格式（编码）</param>  
    /// <returns>返回List<List<>></returns>  
    public static List<List<string>> Parse(string path, string encoding)
    {
        string FilePath = FieldPath + path;

        print(FilePath);
        // binAsset is null when no text asset exists at that path, and reading its text then
        // throws.
        TextAsset binAsset = Resources.Load(FilePath, typeof(TextAsset)) as TextAsset; 
        return ParseText(binAsset.text);

    }
    #endregion


    /// <summary>
    /// Rows end at CR, CRLF or LF. Quoted fields
    /// may hold commas and line breaks, and a doubled quote inside quotes gives one quote.
    /// </summary>
    public static List<List<string>> ParseText(string text)
    {
        if (text == null)
        {
            return null;
        }
        List<List<string>> rows = new List<List<string>>();    

        List<string> curRow = new List<string>();               

        string curField = string.Empty;                         
        bool inQuotes = false;                                  
        // True while the current field has no ordinary characters yet, so an opening quote may
        // still start a quoted section; reset at each comma and row end.
        bool fieldQuoted = true;                               

        // Example: x,"y,z" followed by LF yields one row with the fields x and y,z.
        for (int i = 0; i < text.Length; i++)
        {
            char ch = text[i];
            if (inQuotes)
            {
                if (ch == '"')
                {

                    // Looks one character ahead; a lone quote closes the quoted section without
                    // ending the field, so characters before the next comma still append to it.
                    if (i < text.Length - 1 && text[i + 1] == '"')
                    {
                        curField += '"';
                        i++;
                    }
                    else
                    {
                        inQuotes = false;
                    }
                }
                else
                {
                    curField += ch;
                }
            }
            else
            {
                switch (ch)
                {
                    case ',':
                        curRow.Add(curField);
                        curField = string.Empty;
                        fieldQuoted = true;

                        break;
                    case '"':
                        if (fieldQuoted)
                        {
                            inQuotes = true;
                        }
                        else
                        {
                            // A quote after ordinary characters is kept literally, so ab"c stays
                            // ab"c.
                            curField += ch;
                        }
                        break;
                    case '\r':
                    case '\n':

                        // A blank line still yields a row holding one empty field, and a trailing
                        // comma yields a final empty field.
                        if (curField.Length > 0 || fieldQuoted)
                        {
                            curRow.Add(curField);
                            curField = string.Empty;

                        }
                        rows.Add(curRow);
                        curRow = new List<string>();

                        fieldQuoted = true;

                        // Skipping the LF of a CRLF pair keeps it from producing an extra empty
                        // row.
                        if (ch == '\r' && i < text.Length - 1 && text[i + 1] == '\n')
                        {
                            i++;
                        }
                        break;


                    default:
                        fieldQuoted = false;
                        curField += ch;

                        break;
                }
            }
        }

        // Flushes text with no final line break: "a,b" adds "b" and "a," adds an empty last field;
        // text ending in a line break adds nothing more.
        if (curField.Length > 0 || (fieldQuoted && curRow.Count > 0))
        {
            curRow.Add(curField);
        }

        if (curRow.Count > 0)
        {
            rows.Add(curRow);
        }
        return rows;
    }


}




public delegate void LoadFielCallHandle(List<List<string>> dataList);
