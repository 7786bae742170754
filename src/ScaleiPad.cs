using UnityEngine;

public class ScaleiPad : MonoBehaviour {

    public bool test = false;
	// Use this for initialization
	void Start () {
       
         // On iPad, or when test is set, x and z are stretched once at start and y is kept.
         if (iPadRetina.isiPad == true || test == true)   {
             Vector3 scale = transform.localScale;
             scale.x = 28.6f;
             scale.z = 43.54f;
             transform.localScale = scale;
         }
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
