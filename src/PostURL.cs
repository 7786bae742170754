using UnityEngine;
using System.Collections;

/// <summary>
/// Posts a message to the link service at url. When it answers, text holds the answer's body and
/// response the link it gives; both stay empty when the service does not answer.
/// </summary>
public class PostURL : MonoBehaviour
{
    public string url = "http://127.0.0.1:8080/";
    public string text = string.Empty;
    public string response = string.Empty;

    public void PostMsg(string msg)
    {
        text = string.Empty;
        response = string.Empty;
        StartCoroutine(Post(msg));
    }

    IEnumerator Post(string msg)
    {
        WWW www = new WWW(url, System.Text.Encoding.UTF8.GetBytes(msg));
        yield return www;

        if (www.error != null)
        {
            Debug.Log("PostURL failed: " + www.error);
            yield break;
        }
        text = www.text;
        response = text.Trim();
    }
}
