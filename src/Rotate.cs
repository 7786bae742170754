using UnityEngine;

public class Rotate : MonoBehaviour {

	public Vector3 speed;
	public bool stop = false;
	// Update is called once per frame
	void Update () {
		if (stop == true) return;
		// speed is degrees per second per axis; scaling by deltaTime keeps rotation independent of
		// frame rate.
		transform.Rotate (speed * Time.deltaTime); // Rotating
	}
}
