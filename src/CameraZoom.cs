/*
 * Moves the main camera's z toward the zoom target at one unit per second and clamps both the
 * camera z and the target to the range -25 to -8. Other scripts read and write zoom.
 */
using UnityEngine;

[System.Serializable()]
public class CameraZoom : MonoBehaviour {
	private Camera cam;
	public float zoom;
	
	public virtual void  Update (){
		Vector3 pos;
		// The 0.05 dead band keeps the camera still near the target. For example, with zoom -15
		// and the camera at -20, z rises by deltaTime each frame until it passes -15.05.
		if(zoom - 0.05f > cam.transform.position.z) {
			pos = cam.transform.position;
			pos.z = cam.transform.position.z + Time.deltaTime;
			cam.transform.position = pos;
		}
		if(zoom + 0.05f < cam.transform.position.z) {
			pos = cam.transform.position;
			pos.z = cam.transform.position.z - Time.deltaTime;
			cam.transform.position = pos;
		}
		if(cam.transform.position.z > -8){
			pos = cam.transform.position;
			pos.z = -8;
			cam.transform.position = pos;
		}
		if(cam.transform.position.z < -25){
			pos = cam.transform.position;
			pos.z = -25;
			cam.transform.position = pos;
		}
		
		// The target is clamped after the camera, so a target set out of range still only takes
		// effect within -25 to -8.
		if(zoom > -8)
			zoom = -8;
		if(zoom < -25)
			zoom = -25;
			
	}
	
	/// <summary>
	/// Awake runs Main, so cam is set before the first Update needs it.
	/// </summary>
	public virtual void  Awake (){
		Main();
	}
	
	public virtual void  Main (){
		cam = Camera.mainCamera;
		zoom = -15;
	}
}
