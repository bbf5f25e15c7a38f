/*
 * Turns cursor input into picking, dragging and camera panning, and keeps the main camera inside a
 * box whose margins depend on zoom. Each frame it reads the hero's run flag and, while the hero is
 * not running, the gui's tgui, which gates all cursor handling at value 2. A short click on an
 * object tagged moveble picks it: cach becomes 1 and the object's OnObject is enabled. While an
 * object is picked, it follows the cursor and the camera eases toward it. With nothing picked,
 * dragging pans the camera. The x of objcontrol is set to 0, 1 or 2 for picked, idle and running.
 */
using UnityEngine;

[System.Serializable()]
public class control : MonoBehaviour {
	public int cach;
	public GameObject cachobj;
	public int tgui;
	private GameObject objcontrol;
	private GameObject heros;
	/// <summary>
	/// The previous cursor sample used for drag deltas. A 0 in either value means there is no
	/// sample yet, so the first frame of a drag moves nothing.
	/// </summary>
	private int lastX;
	private int lastY;
	private float rotateObj;
	private int rotateObjTrig;
	private float camX;
	private float camY;
	private float objX;
	private float objY;
	private Vector3 cord_curs;
	/// <summary>
	/// Click state: 0 is idle, -1 means pressed with the press point saved in cord_curs, and 1
	/// means released with the raycast due on the next frame.
	/// </summary>
	private int pushRay;	
	public bool run;
	private GameObject l;
	private GameObject r;
	private GameObject d;
	private GameObject u;
	private float zoom;
	
	public virtual void  Update (){
		Vector3 pos;
		// CameraZoom keeps zoom between -25 and -8, so this value lies between -10 and 7 and the
		// cap leaves -10 to 0. Targets at -15 or nearer give 0, which means no extra margin.
		zoom = (Camera.mainCamera.GetComponent(typeof(CameraZoom)) as CameraZoom).zoom+15;
		if(zoom > 0)
			zoom = 0;
		
		run = (heros.GetComponent(typeof(hero)) as hero).run;
		if (run == false) {
			tgui = (this.GetComponent(typeof(gui)) as gui).tgui;
			// Runs one frame after release, so the ray uses the press point rather than the
			// current cursor. A cach of -1, left by a drag, blocks it.
			if((pushRay == 1) && (cach > -1)) {
				Ray ray = Camera.main.ScreenPointToRay(cord_curs);
				RaycastHit hit;
				// Only layer 0 (mask 1) is tested; if nothing is hit, hit.collider is null and
				// nothing is picked.
				Physics.Raycast(ray,out hit, float.PositiveInfinity, 1);
				if((hit.collider != null) && (hit.collider.gameObject.tag == "moveble")) {
					cachobj = hit.collider.gameObject;
					// OnObject takes over the object's look and physics. The trigger collider lets
					// OnTriggerStay report overlaps instead of colliding.
					cach = 1;
					(hit.collider.gameObject.GetComponent(typeof(OnObject)) as OnObject).enabled = true;
					(hit.collider.gameObject.GetComponent(typeof(OnObject)) as OnObject).cach = 1;
					hit.collider.isTrigger = true;
				}
				pushRay = 0;
			}
			// Only the first pressed frame saves the cursor; later frames keep pushRay at -1, so
			// cord_curs stays the press point.
			if((tgui == 2) && (cach == 0)) {
				if(pushRay == 0)
					if (tgui == 2)
						cord_curs = Input.mousePosition;
						else
						cord_curs = Input.GetTouch(0).position;
					
				pushRay = -1;
			}
			else if(pushRay == -1) {
				pushRay = 1;
				print(Vector3.Distance(cord_curs, Input.mousePosition));
			}
			if (cach == 1){
				pos = objcontrol.transform.position;
				pos.x = 0;
				objcontrol.transform.position = pos;
				if(tgui == 2){
					if(tgui == 2) {
						// Both branches reduce to adding (cursor - last) * 0.05, so the object
						// follows the cursor. For example, 20 pixels to the right shifts it 1 unit
						// right.
						if((lastX > 0) && (lastY > 0)) {
							pos = cachobj.transform.position;
							if(lastX > Input.mousePosition.x)
								pos.x =  cachobj.transform.position.x - (lastX - Input.mousePosition.x)*0.05f;
							else
								pos.x =  cachobj.transform.position.x - (Input.mousePosition.x - lastX)*-0.05f;
							cachobj.transform.position = pos;
							pos = cachobj.transform.position;
							if(lastY >  Input.mousePosition.y)
								pos.y =  cachobj.transform.position.y - (lastY - Input.mousePosition.y)*0.05f;
							else
								pos.y =  cachobj.transform.position.y - (Input.mousePosition.y - lastY)*-0.05f;
							cachobj.transform.position = pos;
						}
					lastX = (int)Input.mousePosition.x;
					lastY = (int)Input.mousePosition.y;
					}
					else {
						if((lastX > 0) && (lastY > 0)) {
							pos = cachobj.transform.position;
							if(lastX > Input.GetTouch(0).position.x)
								pos.x =  cachobj.transform.position.x - (lastX - Input.GetTouch(0).position.x)*0.05f;
							else
								pos.x =  cachobj.transform.position.x - (Input.GetTouch(0).position.x - lastX)*-0.05f;
							cachobj.transform.position = pos;
							pos = cachobj.transform.position;
							if(lastY >  Input.GetTouch(0).position.y)
								pos.y =  cachobj.transform.position.y - (lastY - Input.GetTouch(0).position.y)*0.05f;
							else
								pos.y =  cachobj.transform.position.y - (Input.GetTouch(0).position.y - lastY)*-0.05f;
							cachobj.transform.position = pos;
						}
					lastX = (int)Input.GetTouch(0).position.x;
					lastY = (int)Input.GetTouch(0).position.y;					
					}
				}
				else
				{
					lastX = 0;
					lastY = 0;
				}
				
				// The direction flips past ±0.1, and the value changes by 0.1 per second. The spin
				// therefore sweeps from -0.1 to 0.1 degrees per frame in about two seconds, then
				// back.
				if(rotateObj > 0.1f)
					rotateObjTrig = 1;
				if(rotateObj < -0.1f)
					rotateObjTrig = 0;
				if(rotateObjTrig == 0)
					rotateObj = rotateObj + Time.deltaTime*0.1f;
				else
					rotateObj = rotateObj - Time.deltaTime*0.1f;
					
				Vector3 angles = cachobj.transform.localEulerAngles;
				angles.z = cachobj.transform.localEulerAngles.z + rotateObj;
				cachobj.transform.localEulerAngles = angles;
				
				camX = Camera.mainCamera.transform.position.x;
				camY = Camera.mainCamera.transform.position.y;
				objX = cachobj.transform.position.x;
				objY = cachobj.transform.position.y;
				pos = Camera.mainCamera.transform.position;
				// Moves the camera by 1/20 of the gap when it is below or left of the object, and
				// by 1/15 when above or right. A gap of 10 gives a step of 0.5 or 0.67 units per
				// frame.
				if(camY < objY)
					pos.y = Camera.mainCamera.transform.position.y + (objY - camY)/20;
				else
					pos.y = Camera.mainCamera.transform.position.y - (camY - objY)/15;
				Camera.mainCamera.transform.position = pos;
				
				pos = Camera.mainCamera.transform.position;
				if(camX < objX)
					pos.x = Camera.mainCamera.transform.position.x + (objX - camX)/20;
				else
					pos.x = Camera.mainCamera.transform.position.x - (camX - objX)/15;
				Camera.mainCamera.transform.position = pos;
				
			}
			else
			{
				pos = objcontrol.transform.position;
				pos.x = 1;
				objcontrol.transform.position = pos;
			}
			if((tgui == 2) && (cach < 1)) {
				// Moving more than 10 pixels from the press point sets cach to -1 and clears
				// pushRay, so the release pans without picking.
				if(Vector3.Distance(cord_curs, Input.mousePosition) > 10){
					cach = -1;
					pushRay = 0;
				}
				if(tgui == 2) {
					// Pans opposite to the cursor at 0.05 units per pixel, the reverse of the
					// object drag, so 20 pixels right moves the camera 1 unit left.
					if((lastX > 0) && (lastY > 0)) {
						pos = Camera.mainCamera.transform.position;
						if(lastX > Input.mousePosition.x)
							pos.x = Camera.mainCamera.transform.position.x - (lastX - Input.mousePosition.x)*-0.05f;
						else
							pos.x = Camera.mainCamera.transform.position.x - (Input.mousePosition.x - lastX)*0.05f;
						Camera.mainCamera.transform.position = pos;
						pos = Camera.mainCamera.transform.position;
						if(lastY > Input.mousePosition.y)
							pos.y = Camera.mainCamera.transform.position.y - (lastY - Input.mousePosition.y)*-0.05f;
						else
							pos.y = Camera.mainCamera.transform.position.y - (Input.mousePosition.y - lastY)*0.05f;
						Camera.mainCamera.transform.position = pos;
					}
				lastX = (int)Input.mousePosition.x;
				lastY = (int)Input.mousePosition.y;
				}
			}
			else
			if(cach < 1) {
				cach = 0;
				lastX = 0;
				lastY = 0;
			}
			// Giving OnObject cach 0 makes it restore its material, return the object to physics
			// and disable itself.
			if(cach == 9){
				(cachobj.GetComponent(typeof(OnObject)) as OnObject).cach = 0;
				cach = 0;
			}
		}
		else {
			pos = objcontrol.transform.position;
			pos.x = 2;
			objcontrol.transform.position = pos;
		}
		// This clamp runs every frame, even while the hero runs. At zoom -10 (CameraZoom target
		// -25), x stays between l+10 and r-5 and y between d+5 and u-5.
		if(Camera.mainCamera.transform.position.x < l.transform.position.x+zoom*-1) {
			pos = Camera.mainCamera.transform.position;
			pos.x = l.transform.position.x+zoom*-1;
			Camera.mainCamera.transform.position = pos;
		}
		if(Camera.mainCamera.transform.position.x > r.transform.position.x+zoom*0.5f) {
			pos = Camera.mainCamera.transform.position;
			pos.x = r.transform.position.x+zoom*0.5f;
			Camera.mainCamera.transform.position = pos;
		}
		if(Camera.mainCamera.transform.position.y < d.transform.position.y+zoom*-0.5f) {
			pos = Camera.mainCamera.transform.position;
			pos.y = d.transform.position.y+zoom*-0.5f;
			Camera.mainCamera.transform.position = pos;
		}
		if(Camera.mainCamera.transform.position.y > u.transform.position.y+zoom*0.5f) {
			pos = Camera.mainCamera.transform.position;
			pos.y = u.transform.position.y+zoom*0.5f;
			Camera.mainCamera.transform.position = pos;
		}
		
	}
	
	public virtual void  Awake (){
		Main();
	}
	
	/// <summary>
	/// All six objects are found by name, and Update uses them every frame, so they must exist in
	/// the scene before Update runs.
	/// </summary>
	public virtual void  Main (){
		objcontrol = GameObject.Find("objcontrol");
		heros = GameObject.Find("hero");
		l = GameObject.Find("l");
		r = GameObject.Find("r");
		d = GameObject.Find("d");
		u = GameObject.Find("u");
	}
}
