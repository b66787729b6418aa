/*
 * Places five firework transforms at fixed positions chosen from the screen's aspect ratio, once
 * in Awake. Narrower screens get a lower row (y -42 instead of -30) with the outer fireworks drawn
 * further inward.
 */
using UnityEngine;

public class AutoAdjustFirework : MonoBehaviour {
	public Transform firework1;
	public Transform firework2;
	public Transform firework3;
	public Transform firework4;
	public Transform firework5;

	void Awake(){
		// The cast comes before the division so that, for example, 1024/768 gives 1.333 and picks
		// the first branch, not the integer 1.
		float asp = (float) Screen.width / Screen.height;
		if (asp < 1.4f) {
			firework1.position = new Vector3 (-339f,-42f,0);
			firework2.position = new Vector3 (-290f,-42f,0);
			firework3.position = new Vector3 (-239f,-42f,0);
			firework4.position = new Vector3 (-182f,-42f,0);
			firework5.position = new Vector3 (-138f,-42f,0);
		} else if (asp < 1.55f) {
			firework1.position = new Vector3 (-351f,-36f,0);
			firework2.position = new Vector3 (-297f,-36f,0);
			firework3.position = new Vector3 (-239f,-36f,0);
			firework4.position = new Vector3 (-174f,-36f,0);
			firework5.position = new Vector3 (-125f,-36f,0);
		} else if (asp < 1.7f) {
			firework1.position = new Vector3 (-358f,-30f,0);
			firework2.position = new Vector3 (-299f,-30f,0);
			firework3.position = new Vector3 (-239f,-30f,0);
			firework4.position = new Vector3 (-172f,-30f,0);
			firework5.position = new Vector3 (-120f,-30f,0);
		} else {
			firework1.position = new Vector3 (-358f,-30f,0);
			firework2.position = new Vector3 (-299f,-30f,0);
			firework3.position = new Vector3 (-239f,-30f,0);
			firework4.position = new Vector3 (-172f,-30f,0);
			firework5.position = new Vector3 (-120f,-30f,0);
		}
	}
}
