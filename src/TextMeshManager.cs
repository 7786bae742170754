using UnityEngine;

public class TextMeshManager : MonoBehaviour {

    public string textString;
    public Color color;
	// Use this for initialization
	void Start () {
	
	}
    
    public void SetText(string txt)
    {
        textString = txt;
    }
	// Update is called once per frame
	void Update () {

        // Text and color are reapplied every frame, so SetText shows on the next Update.
        GetComponent<TextMesh>().text = textString;
        renderer.material.color = color;

	
	}
}
