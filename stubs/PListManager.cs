// Stand-in for the PListManager plug-in: reads and writes property lists by
// handing on to the plist-cil package (Claunia.PropertyList).
using System;
using System.Collections;
using System.IO;
using System.Text;
using Claunia.PropertyList;

public class PListManager
{
    public static bool ParsePListString(string xml, ref Hashtable plist)
    {
        try
        {
            return Fill(PropertyListParser.Parse(Encoding.UTF8.GetBytes(xml)), ref plist);
        }
        catch (Exception)
        {
            return false;
        }
    }

    public static bool ParsePListFile(string path, ref Hashtable plist)
    {
        if (!File.Exists(path))
        {
            return false;
        }
        try
        {
            return Fill(PropertyListParser.Parse(new FileInfo(path)), ref plist);
        }
        catch (Exception)
        {
            return false;
        }
    }

    public static void SavePlistToFile(string path, Hashtable plist)
    {
        PropertyListParser.SaveAsXml(ToNS(plist ?? new Hashtable()), new FileInfo(path));
    }

    private static bool Fill(NSObject root, ref Hashtable plist)
    {
        NSDictionary dict = root as NSDictionary;
        if (dict == null)
        {
            return false;
        }
        plist ??= new Hashtable();
        foreach (var pair in dict)
        {
            plist[pair.Key] = FromNS(pair.Value);
        }
        return true;
    }

    private static object FromNS(NSObject obj)
    {
        switch (obj)
        {
            case NSDictionary dict:
                Hashtable table = new Hashtable();
                foreach (var pair in dict)
                {
                    table[pair.Key] = FromNS(pair.Value);
                }
                return table;
            case NSArray array:
                ArrayList list = new ArrayList();
                foreach (NSObject item in array)
                {
                    list.Add(FromNS(item));
                }
                return list;
            case NSString str:
                return str.Content;
            case NSNumber num:
                if (num.isBoolean())
                {
                    return num.ToBool();
                }
                if (num.isInteger())
                {
                    long value = num.ToLong();
                    return value >= int.MinValue && value <= int.MaxValue ? (object)(int)value : value;
                }
                return num.ToDouble();
            case NSDate date:
                return date.Date;
            default:
                return obj == null ? null : obj.ToObject();
        }
    }

    private static NSObject ToNS(object value)
    {
        switch (value)
        {
            case IDictionary dict:
                NSDictionary result = new NSDictionary();
                foreach (DictionaryEntry entry in dict)
                {
                    result.Add(Convert.ToString(entry.Key), ToNS(entry.Value));
                }
                return result;
            case string str:
                return new NSString(str);
            case IList list:
                NSArray array = new NSArray(list.Count);
                foreach (object item in list)
                {
                    array.Add(ToNS(item));
                }
                return array;
            case bool b:
                return new NSNumber(b);
            case int or long or short:
                return new NSNumber(Convert.ToInt64(value));
            case float or double or decimal:
                return new NSNumber(Convert.ToDouble(value));
            case DateTime time:
                return new NSDate(time);
            default:
                return new NSString(value == null ? "" : value.ToString());
        }
    }
}
