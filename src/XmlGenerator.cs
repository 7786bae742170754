/*
 * At Start, builds a plist text from textInput. Each input line fills a copy of textBody by
 * replacing its key, text, author and image placeholders. The filled copies are joined with
 * newlines, and the result replaces the body placeholder in textTemplate. Plain-text mode takes
 * precedence over CSV mode, and with both off nothing is written. Save writes the result under
 * Application.dataPath.
 */
using UnityEngine;
using System.IO;

public class XmlGenerator : MonoBehaviour
{
    public TextAsset textInput;
    public TextAsset textTemplate;
    public TextAsset textBody;
    public string inputPath = string.Empty;
    public string outputPath = "data.plist.xml";

    public bool plainTextParse = false;
    private string inputString = string.Empty;
    private string outputString = string.Empty;
    private string outputBody = string.Empty;
    public string body = "{BODY}";
    public string key = "{KEY}";
    public string text = "{TEXT}";
    public string author = "{AUTHOR}";
    public string image = "{IMAGE}";
    public string crlf = "\r\n";
    public string csvDelim = "|";
    public bool csvTextParse = true;
   
    /// <summary>
    /// Entry number written into the key placeholder; it starts at 1 and grows once per emitted
    /// entry.
    /// </summary>
    int count = 1;

    /// <summary>
    /// Zero-based column indexes within each CSV line.
    /// </summary>
    public int colAuthor = 0;
    public int colText = 1;
    public int colImage = 2;
    // Use this for initialization
    void Start()
    {
        Load();
        if (plainTextParse == true)
        {
            PlainTextLoad();
        }
        else if (csvTextParse == true)
        {
            CSVTextLoad();
            
        }
        else
        {
            return;
        }
        Save();

    }
    void PlainTextLoad()
    {
        // Splits on the first character of crlf only, so with the default "\r\n", every piece
        // after the first keeps a leading "\n".
        string[] strArr = inputString.Split(crlf[0]);
        outputBody = textBody.text;
        for (int i = 0; i < strArr.Length; i++)
        {
            string qStr = strArr[i];
            if (qStr.Trim().Equals(string.Empty))
            {

            }
            else
            {
                outputBody = outputBody.Replace(key, count + string.Empty);
                outputBody = outputBody.Replace(text, qStr);
                 outputBody = outputBody.Replace(image, string.Empty);
                // Only a line containing "*" emits an entry: text gets the line unchanged and
                // author gets it with "*" shown as " - ". So "Be brave*Anon" gives text "Be
                // brave*Anon" and author "Be brave - Anon". A line without "*" fills key and text
                // in the pending body, so those placeholders are already gone when the next "*"
                // line arrives.
                if (qStr.Contains("*"))
                {
                    qStr = qStr.Replace("*", " - ");

                    outputBody = outputBody.Replace(author, qStr);
                    outputString += outputBody + "\n";
                    outputBody = textBody.text;
                    count++;
                }
            }

        }
        outputString = textTemplate.text.Replace(body, outputString);
    }// end PlainTextLoad

    void CSVTextLoad()
    {
        string[] strArr = inputString.Split('\n');
        outputBody = textBody.text;
        print("Len: " + strArr.Length);
        for (int i = 0; i < strArr.Length; i++)
        {   
            // The key is filled before the blank check with the unchanged count, so a blank line
            // leaves the pending body as it would be anyway.
            outputBody = outputBody.Replace(key, count + string.Empty);
            if (strArr[i].Trim().Equals(string.Empty))
            {

            }
            else
            {
                string[] line = strArr[i].Split(csvDelim[0]);
                if (line.Length > 0)
                {
                    for (int h = 0; h < line.Length; h++)
                    {
                        string l = line[h];
                        if (h == colAuthor) outputBody = outputBody.Replace(author, l);
                        if (h == colText) outputBody = outputBody.Replace(text, l);
                        // The else branch clears the image placeholder only when colImage equals
                        // the column count, one past the last column. "Anon|Quote" with colImage 2
                        // gets an empty image; a larger colImage leaves the placeholder in place.
                        if (h == colImage) outputBody = outputBody.Replace(image, l);
                        else if (colImage == line.Length) outputBody = outputBody.Replace(image, string.Empty);
                    }
                    outputString += outputBody + "\n";
                    outputBody = textBody.text;
                    count++;
                }
            }

        } // end for
        outputString = textTemplate.text.Replace(body, outputString);
    }// end CSVTextLoad

    void Load()
    {
        inputString = textInput.text;
    }// end Load
    void Save()
    {
        // outputPath must not be empty. A leading "/" is added so it joins dataPath:
        // "data.plist.xml" gives dataPath + "/data.plist.xml", and any existing file there is
        // overwritten.
        if (outputPath.Substring(0, 1).Equals("/") == false)
        {
            outputPath = "/" + outputPath;
        }
        string filePath = Application.dataPath + outputPath;
        print("path: " + filePath);
        TextWriter tw = new StreamWriter(filePath);
        tw.Write(outputString);
        tw.Close();
    }// end Save
    // Update is called once per frame
    void Update()
    {

    }
}
