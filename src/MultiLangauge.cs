/*
 * Singleton, created on first access, holding one XML language file from Resources under
 * Languages. LoadLanguage replaces the document and Get looks up phrases under its root. Get needs
 * a successful LoadLanguage first, because root starts null.
 */
using UnityEngine;
using System.Xml;

public class MultiLangauge : ScriptableObject
{
    XmlDocument mainDoc;
    XmlElement root;
    string languages = "Languages/";
    private static MultiLangauge instance = null;

    public static MultiLangauge Instance
    {
        get
        {
            if (instance == null)
            {
                instance = ScriptableObject.CreateInstance<MultiLangauge>();
            }
            return instance;
        }
    }

    #region Metody publiczne
    public bool LoadLanguage(string language)
    {
        // A missing file returns false and keeps the previously loaded document.
        TextAsset xmlFile = Resources.Load<TextAsset>(languages + language);

        if (xmlFile != null)
        {
            mainDoc = new XmlDocument();
            // Disables resolution of external XML resources.
            mainDoc.XmlResolver = null;
            mainDoc.LoadXml(xmlFile.text);
            root = mainDoc.DocumentElement;
            return true;
        }

        return false;
    }

    public string Get(string phrase)
    {
        // The phrase is an XPath relative to the root. Unknown phrases return the key itself, and
        // literal "\n" sequences become real line breaks.
        XmlNode node = root.SelectSingleNode(phrase);
        if (node == null)
            return phrase;

        string tmp = node.InnerText;
        tmp = tmp.Replace("\\n", "\n");
        return tmp;
    }

    #endregion
}
