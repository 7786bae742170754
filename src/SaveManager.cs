/*
 * Holds plist data as a Hashtable of Hashtables and serves its entries by key. GetList parses the
 * text asset through PListManager and caches it in playerData, and NextList steps through the keys
 * "1", "2" and onward, in order or at random. Update drives file work from keys or inspector
 * flags: saving to xmlFile, loading from it, and writing a generated five-entry sample. Dispatch
 * walks any parsed value tree by runtime type and prints numbers and dates. While searchOn is set,
 * it records in retVal the value whose key and text match searchKey and searchVal.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.IO;

public class SaveManager : MonoBehaviour
{
    
    public TextAsset textAsset;
    /// <summary>
    /// Every value reached during GetList's scan is cast to Hashtable, so a value of another type
    /// there throws InvalidCastException.
    /// </summary>
    public Hashtable playerData = new Hashtable();
    public string fileName = "SaveFile.plist";
    public string fName = string.Empty;
    [SerializeField] // must serialize in order for monobehavior to act upon operations
    public string xmlFile = string.Empty;
    public bool load = false;
    public bool save = false;
    public bool readOnly = true;
    public bool generate = false;
    [System.Serializable]
    public class PerElements
    {
        public Dictionary<string, object> dict;
    }
    public PerElements loadedElements;
    public bool searchOn = false;
    public bool searchStop = false;
    public string searchKey = "Image";
    public string searchVal = "dreamstime_m_2043565";
    public string retVal = "Text";
    /// <summary>
    /// One-based key of the entry NextList returns next; Start resets it to 1 whatever the
    /// inspector holds.
    /// </summary>
    public int currIdx = 1;

    private DictionaryEntry retDict;
    private Hashtable currHash;
    public bool random = true;
	// Use this for initialization
	void Start () {
        currIdx = 1;
		
	}

    /// <summary>
    /// Returns the entry for the current key and then moves on. In order it wraps from the last
    /// count back to 1: with 5 entries, currIdx 5 returns entry "5" and becomes 1. At random,
    /// Random.Range with an int upper bound of max + 1 picks from 1 to max inclusive. Null comes
    /// back when no key matches.
    /// </summary>
    public Hashtable NextList()
    {
        Hashtable retHash;
        retHash = GetList(currIdx + string.Empty);
        // max is read after GetList, which fills playerData on the first call, so it is already
        // the parsed count.
        int max = playerData.Count;
        if (random){ 
         currIdx = UnityEngine.Random.Range(1, max + 1);
        } else currIdx++;
        if (currIdx > max) currIdx = 1;
        return retHash;
    }
    public Hashtable GetList(string key)
    {
        if (textAsset != null)
        {
            string xml = textAsset.text;
            // Parsing happens only while the table is empty, so later calls reuse the cached data,
            // and a table replaced by GenerateData2 or LoadData is searched instead of the asset.
            if (playerData.Count == 0)
            {
                PListManager.ParsePListString(xml, ref playerData);
               
                Dispatch(playerData);
            }
            // Linear scan comparing key text; the first match is returned, otherwise null after
            // the loop.
            IDictionaryEnumerator en = playerData.GetEnumerator();
           
            while (en.MoveNext())
            {
                string kstr = en.Entry.Key.ToString();
                Hashtable v = (Hashtable)en.Entry.Value;
                if (kstr.Equals(key))
                {
                    return v;
                }
            }
        }
        return null;
    }
    public void GetList()
    {
        
        if (textAsset != null)
        {
            string xml = textAsset.text;
            // Unlike GetList(key), this parses on every call, whatever playerData already holds,
            // and then walks the result with Dispatch.
            PListManager.ParsePListString(xml, ref playerData);
            Dispatch(playerData);
            IDictionaryEnumerator en = playerData.GetEnumerator();
            while (en.MoveNext())
            {
                Hashtable val = (Hashtable)en.Entry.Value;

            }

         
        }
        else
        {
            // Without a text asset, only the file paths are set, which LoadData and SaveData rely
            // on.
            GetPath();
        }
    }// end GetList
    private void GetPath()
    {
        // Only one leading slash is stripped: "/Data/Save.plist" gives xmlFile = dataPath +
        // "/Data/Save.plist" and fName = "Save.plist".
        if (fileName.IndexOf("/") == 0) fileName = fileName.Remove(0, 1);
        xmlFile = Application.dataPath + "/" + fileName;
        fName = fileName.Substring(fileName.LastIndexOf("/") + 1);

    }// end GetPath
    /// <summary>
    /// Replaces playerData with five fixed entries keyed "1" to "5", each holding Text and Author.
    /// They are written to xmlFile only when no file exists there, so an existing file is left as
    /// it is.
    /// </summary>
    private void GenerateData2()
    {
        GetPath();
        playerData = new Hashtable();
        int i = 1;

        Hashtable ht = new Hashtable();
        ht.Add("Text", "Courage is tiny pieces of fear all glued together.");
        ht.Add("Author", "Wise q");
        playerData.Add(string.Empty + i, ht);
        i++;
        ht = new Hashtable();
        ht.Add("Text", "Some see a hopeless end, while others see an endless hope.");
        ht.Add("Author", "Annonymous");
        playerData.Add(string.Empty + i, ht);
        i++;
        ht = new Hashtable();
        ht.Add("Text", "Courage is tiny pieces of fear all glued together.");
        ht.Add("Author", "Wise q");
        playerData.Add(string.Empty + i, ht);
        i++;
        ht = new Hashtable();
        ht.Add("Text", "Courage is tiny pieces of fear all glued together.");
        ht.Add("Author", "Wise q");
        playerData.Add(string.Empty + i, ht);
        i++;
        ht = new Hashtable();
        ht.Add("Text", "Courage is tiny pieces of fear all glued together.");
        ht.Add("Author", "Wise q");
        playerData.Add(string.Empty + i, ht);

        if (File.Exists(xmlFile))
        {


        }
        else
        {
            PListManager.SavePlistToFile(xmlFile, playerData);
            if (File.Exists(xmlFile))
            {
                

            }
        }

    }// end GenerateData

    /// <summary>
    /// Adds to the current table, so Hashtable.Add throws ArgumentException if any of these keys is
    /// already present.
    /// </summary>
    private void GenerateData()
    {
        playerData.Add("Health", 100);
        playerData.Add("TestObject", 1.5f);

        ArrayList guns = new ArrayList();
        guns.Add("AK-47");
        guns.Add("Pistol");
        playerData.Add("Guns", guns);

        Hashtable grenades = new Hashtable();
        grenades.Add("FragmentationCount", 1);
        grenades.Add("IncendiaryCount", 1);

        playerData.Add("Grenades", grenades);

     
    }//end GenerateData
    
    private void SaveData()
    {
        print("xmlFile: " + xmlFile);

        // Writes the whole table to xmlFile, so the path must be set first by GetPath or the
        // inspector.
        PListManager.SavePlistToFile(xmlFile, playerData);
    }//end SaveData
    /// <summary>
    /// xmlFile must already be set, by GetPath, GetList without a textAsset, or the inspector.
    /// </summary>
    public void LoadData()
    {
        // data must be serialized in order for this to work.
        PListManager.ParsePListFile(xmlFile, ref playerData);
        print("LoadData " + fName + " ,len: " + playerData.Count);
        // dict is replaced on each load and given one fixed nested entry; the parsed plist data
        // stays in playerData.
        loadedElements.dict = new Dictionary<string, object>();
       
        Dictionary<string, object> di = new Dictionary<string, object>();
        di.Add("key1", "val1");
        loadedElements.dict.Add("key2", di);
    }// end LoadData
    // Update is called once per frame
    void Update()
    {
        // Only saving is gated by readOnly; loading and generating run either way.
        if (readOnly == false)
        {
            if (Input.GetKeyDown(KeyCode.Space))
                SaveData();
        }
        if (Input.GetKeyDown(KeyCode.L) || load == true)
        {
            // The flag is cleared before loading, so one inspector request causes one load rather
            // than one per frame.
            load = false;
            LoadData();
        }

        // generate
        if (Input.GetKeyDown(KeyCode.G) || generate == true)
        {
            GenerateData2();
            generate = false;
        }
    }// end Update

    /// <summary>
    /// String values are compared as they are, and so are values Dispatch does not know, as their
    /// text. Other values are dispatched again and turned into a string. With searchOn, a matching
    /// key and value are kept in retVal and retDict. Returns null for those first two kinds.
    /// </summary>
    private object GetDictionaryEntry(object o)
    {
        object ret = null;
        DictionaryEntry d = (DictionaryEntry)o;

        // For an entry Health = 100, Dispatch returns boxed Int32 100. That is not a string, so it
        // is dispatched again, printing "Int" twice, and s = "100". With searchKey "Health" and
        // searchVal "100", the entry is recorded.
        object dispatched = Dispatch(d.Value) ?? d.Value.ToString();
        string s = string.Empty;
        if (dispatched.GetType() == typeof(string))
        {
            s = dispatched.ToString();
        }
        else
        {
            ret = Dispatch(dispatched);
            // For a Hashtable or ArrayList value the nested tree is walked a second time, and s
            // becomes the collection's type name rather than its contents.
            s = ret.ToString();
        }


        if (searchOn)
        {
            // Both comparisons are exact and case-sensitive; a later match overwrites an earlier
            // one, so retVal holds the last match walked.
            if (d.Key.ToString().Equals(searchKey) && s.Equals(searchVal))
            {
                retVal = s;
                retDict = d;
                print("retVal: " + retVal);
            }
        }
        else
        {

        }
        return ret;
    }// end GetDictionaryEntry
    
    
    private Hashtable GetHashtable(object o)
    {
        Hashtable ht = (Hashtable)o;
        // currHash is set on entry, so after a full walk it refers to the last table entered,
        // nested ones included; each entry is then dispatched as a DictionaryEntry.
        currHash = ht;
        foreach (var v in ht)
        {
           
            Dispatch(v);
        }
        return ht;
    }// end GetHashtable

    private ArrayList GetArrayList(object o)
    {
        ArrayList list = (ArrayList)o;
        // Elements are dispatched in list order and the list itself is returned unchanged.
        foreach (var v in list)
        {
            Dispatch(v);
        }
        return list;
    }// end GetArrayList

    //  String, Hashtable (base element), ArrayList, DictionaryEntry
    //  Int16, Int32, Int64
    //  Real, Float, Double, Decimal
    //  DateTime
    public object Dispatch(object val)
    {
        // Types are matched exactly, so subclasses of Hashtable or ArrayList fall through to
        // "Unknown Type". val must not be null, since GetType is called on it.
        if (val.GetType() == typeof(Hashtable))
        {
       
            return GetHashtable(val);
        }
        else if (val.GetType() == typeof(DictionaryEntry))
        {
           
            return GetDictionaryEntry(val);
        }
        else if (val.GetType() == typeof(ArrayList))
        {
            return GetArrayList(val);

        }
        else if (val.GetType() == typeof(string))
        {
            
            return val.ToString();
        }
        else if (val.GetType() == typeof(Int16) || val.GetType() == typeof(Int32) || val.GetType() == typeof(Int64))
        {
            print("Int: " + val.ToString());
            // Int16 and Int32 widen to Int32; an Int64 outside the Int32 range makes
            // Convert.ToInt32 throw OverflowException.
            return Convert.ToInt32(val);
        }
        else if (val.GetType() == typeof(float) || val.GetType() == typeof(double) || val.GetType() == typeof(decimal))
        {
            print("Real: " + val.ToString());
            // Every real becomes decimal; a float or double outside decimal's range, or NaN, makes
            // Convert.ToDecimal throw OverflowException.
            return Convert.ToDecimal(val);
        }
        else if (val.GetType() == typeof(System.DateTime))
        {
            print("DateTime: " + val.ToString());
            return val;
        }
        else
            print("Unknown Type: " + val.GetType().ToString());

        // Unknown types give null, which GetDictionaryEntry replaces with the value's text.
        return null;
    }// end Dispatch
}
