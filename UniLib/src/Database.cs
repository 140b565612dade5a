using System.Xml;
using UnityEngine;

/// <summary>
/// This class is used for XML storing and reading.
/// </summary>
public class Database
{
    //data from database(xml) that variables or attributes can be stored into
    public XmlDocument data;

    //Method to create new document in XML database
    public void  CreateDatabase()
    {
        //Current instance of XML document
        data = new XmlDocument();
        //Create new xml declaration node
	    XmlNode docNode = data.CreateXmlDeclaration ("1.0", "UTF-8", null);
        //Adding declaration node to main XML node
	    data.AppendChild (docNode);
    }

    // Method for reading XML nodes and inside-values from XML database(file).
    public string Read(string userInput)
    {
        //Adding sample of node called "document" at the input string "begin"
        userInput = userInput.Insert(0, "document/");
        // Spliting or dividing whole input string into chars or specific XML parts with XML tags.
        char[] separators = { '/' };
        // "a/b" becomes tags document, a, b, so every path is rooted under the "document" element.
        string[] tags = userInput.Split(separators);
        //Traversing XML nodes along the path
        XmlNode node = data;
        for (int i = 0; i < tags.Length; i++)
        {
            //Getting child nodes from XML structure to traverse 
            XmlNode subnode = GetChildNode(tags[i], node);
            // Any missing step makes the whole read return null, which tells "absent" apart from
            // an empty InnerText.
            if (subnode != null)
                node = subnode;
            else
                //no such child node
                return null;
        }
        //return data inside node
        return node.InnerText;
    }

    // Adding variables or any values into XML database(file).
    public void Create(string pt, string val)
    {
        // Empty path or value is rejected before any node is made; a null argument is not caught
        // here and fails on Insert.
        if (pt == string.Empty || val == string.Empty)
        {
            Debug.LogError("Cannot be empty");
            return;
        }
        //Adding sample of node called "document" at the input string "begin"
        pt = pt.Insert(0, "document/");

        // Spliting or dividing whole input string into chars or specific XML parts with XML tags.
        char[] separators = { '/' };
        // Leading, trailing or doubled slashes give empty tags, and CreateElement throws on an
        // empty name.
        string[] tags = pt.Split(separators);

        // Loop for traversing XML document nodes
        XmlNode node = data;
            for (int i = 0; i < tags.Length; i++)
            {
            // Setting Child node which will be in loop traversed to get all child nodes possible
            XmlNode subnode = GetChildNode(tags[i], node);
            // Testing if has any child nodes
            if (subnode == null)
            {
                // From the first missing tag on, every remaining tag is created as a nested chain,
                // so "a/b/c" with only "a" present adds b under a and c under b.
                for (int j = i; j < tags.Length; j++)
                {   // Adding a child nodes with tag for inside data to actual node
	                XmlElement elem = data.CreateElement(tags[j]);
	                node = node.AppendChild(elem);
                }   
    	        //Insert data into node
                node.InnerText = val;
                return;
            }
            // Setting node for next loop
            node = subnode;
        }
        //Adding data from variable.
        node.InnerText = val;
    }

    //Method to load data
    public bool Load(string UniqueApplicationID)
    {
        data = new XmlDocument();
        // With no resolver set, loading never fetches external entities or DTDs.
        data.XmlResolver = null;
        string serializedData = PlayerPrefs.GetString(UniqueApplicationID);
        // An unknown key returns an empty string, so false means nothing saved yet and data stays
        // an empty document.
        if ("" != serializedData)
        {
            // Malformed stored XML throws here rather than returning false.
            data.LoadXml(serializedData);
            return true;
        }
        else
            return false;
    }
    //Method to save data
    public void Save(string UniqueApplicationID)
    {
        PlayerPrefs.SetString(UniqueApplicationID, data.OuterXml);
        // Save flushes all preferences to disk, not just this key.
        PlayerPrefs.Save();
    }

    //Method to find child node from XML node structure
    private XmlNode GetChildNode(string name, XmlNode parent)
    {
        // Testing if parent node from input data(function attribute) has any child nodes
        if (parent.HasChildNodes)
        {
            //Creates list of child nodes
            XmlNodeList childNodeList = parent.ChildNodes;
            //Loops to find exact node
            foreach (XmlNode node in childNodeList)
            {
                // Only the first child with a matching name is used; later same-named siblings are
                // never reached by Read or Create.
                if (node.Name == name)
                    return node;
            }
        }
        //Not a child, end
        return null;
    }
}
