/*
 * Drives a side-scrolling player character. Awake finds the scene objects and reads tuning values
 * from PlayerPrefs. Each Update then runs down a boost timer, eases the main camera toward the
 * character, and either applies jump impulses or walks the body, and a click can turn it round.
 * While run is false, the body is kept kinematic at the start point. Once the character comes
 * within 2 units of the finish object, end stays set and ends() fades in a win screen whose
 * buttons load the next level or the level menu.
 */
using UnityEngine;

public class hero : MonoBehaviour {
	public bool run;
	public bool jump;
	public bool accel;
	private GUITexture bp;
	private GUITexture win;
	private GUITexture nl;
	private GUITexture mm;
	private GameObject spoint;
	private GameObject s2;
	private float camX, camY, objX, objY;
	private float t;
	private int tgui;
	private int rotate = 0;
	public GameObject sdw;
	private GameObject finish;
	public int end = 0;	
	private float acc;
	private GUITexture b_accel;
	public float jh;
	public float jd;
	public float accl;
	public float wh;

	public void Start() {
		// Button sizes scale with screen width at a 4:1 aspect. This relies on Main having already
		// assigned the textures in Awake.
		nl.pixelInset = new Rect(0,0,Screen.width/2.4f,Screen.width/2.4f/4);
		mm.pixelInset = new Rect(0,0,Screen.width/2.4f,Screen.width/2.4f/4);
		win.pixelInset = new Rect(-Screen.height/1.82f,-Screen.height*0.7f/1.6f,Screen.height,Screen.height*0.9f);
		bp.pixelInset = new Rect(0,0,Screen.width,Screen.height);
	}
	
	public void Update() {
		
		// acc falls 0.4 per second. A boost sets it to 2.3*accl, so with accl 1 the faster walk
		// (2*acc) lasts until acc drops to 1, about 3.25 s, and the next boost is allowed once acc
		// is below -1, about 8.25 s after the first.
		acc-=0.4f*Time.deltaTime;	
		
		if ((accel == true)&&(acc<-1)){
			s2.audio.Play();
			accel = false;
			acc = 2.3f*accl;
		}
		if (acc<=-1){
			Color c = b_accel.color;
			c.a = 0.1f;
			b_accel.color = c;
		}
		
		tgui = ((gui)Camera.mainCamera.GetComponent(typeof(gui))).tgui;
		
		float dist = Vector3.Distance(transform.position, finish.transform.position);
		// end is never cleared, so ends() runs every frame once the finish is reached.
		if (dist<2) end = 1;
		
		if (end == 1){
			ends();
		}
		
		if(run) {
			if(rigidbody.isKinematic == true) rigidbody.isKinematic = false;
			
			camX = Camera.mainCamera.transform.position.x;
			camY = Camera.mainCamera.transform.position.y;
			objX = transform.position.x;
			objY = transform.position.y+1;
			
			Vector3 cp = Camera.mainCamera.transform.position;
			// Each frame the camera closes 3*deltaTime of the gap to a point one unit above the
			// character, which gives an exponential ease rather than a fixed speed.
			if(camY<objY) cp.y = Camera.mainCamera.transform.position.y 
				+ (objY - camY)*Time.deltaTime*3;
			else cp.y = Camera.mainCamera.transform.position.y
				- (camY - objY)*Time.deltaTime*3;
			Camera.mainCamera.transform.position = cp;
			
			cp = Camera.mainCamera.transform.position;
			if(camX<objX) cp.x = Camera.mainCamera.transform.position.x
				+ (objX - camX)*Time.deltaTime*3;
			else cp.x = Camera.mainCamera.transform.position.x
				- (camX - objX)*Time.deltaTime*3;
			Camera.mainCamera.transform.position = cp;
		} else {
			animation.Play("idle", PlayMode.StopAll);
			transform.position = spoint.transform.position;
			if(rigidbody.isKinematic == false) rigidbody.isKinematic = true;
		}
		
		// A jump lasts 0.7 s. The impulses are applied only on its first frame, while t is still
		// 0, and rotate picks the horizontal direction.
		if (jump && t < 0.7f) {
			if (t == 0) {
				rigidbody.velocity = new Vector3 (0,0,0);
				animation.Play("jump", PlayMode.StopAll);
				if(rotate<1) rigidbody.AddForce(Vector3.right*8*jd,ForceMode.Impulse);
				else rigidbody.AddForce(Vector3.right*-8*jd,ForceMode.Impulse);
				rigidbody.AddForce(Vector3.up*18.5f*jh,ForceMode.Impulse);
			}
			t += Time.deltaTime;
		} else if (run == true) {
			jump = false;
			t = 0;
			// While walking, horizontal velocity is cleared and upward velocity is cancelled, so
			// movement comes only from MovePosition.
			Vector3 v = rigidbody.velocity;
			v.x = 0;
			rigidbody.velocity = v;
			
			if(acc>1){
				if(rigidbody.velocity.y > 0) {
					v = rigidbody.velocity;
					v.y = 0;
					rigidbody.velocity = v;
				}
				animation.Play("walk", PlayMode.StopAll);
				if(rotate>0) rigidbody.MovePosition(rigidbody.position + Vector3.right * Time.deltaTime*-2*acc);
				else rigidbody.MovePosition(rigidbody.position + Vector3.right * Time.deltaTime*2*acc);
			}
			else {
			if(rigidbody.velocity.y > 0) {
				v = rigidbody.velocity;
				v.y = 0;
				rigidbody.velocity = v;
			}
			animation.Play("walk", PlayMode.StopAll);
				if(rotate>0) rigidbody.MovePosition(rigidbody.position + Vector3.right * Time.deltaTime*-2);
				else rigidbody.MovePosition(rigidbody.position + Vector3.right * Time.deltaTime*2);
				}
			}
		
		if(tgui == 2 && Input.GetMouseButtonDown(0)&&run)
		{
			// sdw is unparented before the 180 degree turn and reparented afterward, so the turn
			// does not rotate it.
			rotate = 1 - rotate;	
			sdw.transform.parent = null;
			tgui = 0;
			Vector3 angles = transform.localEulerAngles;
			angles.y += 180;
			transform.localEulerAngles = angles;
			sdw.transform.parent = transform;
		}
	}

	public void ends() {
		// bp alpha is zero only before the first fade step, so the gui, zoom and control
		// components are disabled once.
		if (bp.color.a == 0){
		((gui)Camera.mainCamera.GetComponent(typeof(gui))).enabled = false;
		((CameraZoom)Camera.mainCamera.GetComponent(typeof(CameraZoom))).enabled = false;
		((control)Camera.mainCamera.GetComponent(typeof(control))).enabled = false;
	}
		
		Color c = bp.color;
		c.a = bp.color.a + 0.5f*Time.deltaTime;
		bp.color = c;
		// The fades are staged: bp reaches 0.43 in about 0.86 s, then win fades, and the buttons
		// appear when win passes 0.45.
		if(bp.color.a>0.43f) {
			c = win.color;
			c.a = win.color.a + 0.5f*Time.deltaTime;
			win.color = c;
		}
		
		if(win.color.a>0.45f)
		{
			c = nl.color;
			c.a = 1;
			nl.color = c;
			c = mm.color;
			c.a = 1;
			mm.color = c;
		
			if(Input.GetMouseButton(0))
			{
				if(nl.HitTest(Input.mousePosition))
				{
					c = nl.color;
					c.a = 0.4f;
					nl.color = c;
					Application.LoadLevel(Application.loadedLevel+1);
				}
	
				if(mm.HitTest(Input.mousePosition))
				{
					c = mm.color;
					c.a = 0.4f;
					mm.color = c;
					Application.LoadLevel("levels");
				}
			}
		}
		
		// Stores the next level's index only if it is higher than the saved progress.
		if(PlayerPrefs.GetInt("level")<(Application.loadedLevel+1)) PlayerPrefs.SetInt("level",Application.loadedLevel+1);
	}
	
	public void Awake() {
		Main();
	}
	
	public void Main () {
		bp = GameObject.Find("bp").guiTexture;
		Color c = bp.color;
		c.a = 0;
		bp.color = c;
		win = GameObject.Find("win").guiTexture;
		c = win.color;
		c.a = 0;
		win.color = c;
		nl = GameObject.Find("next_level").guiTexture;
		mm = GameObject.Find("main_menu").guiTexture;
		spoint = GameObject.Find("startpoint");
		s2 = GameObject.Find("s2");
		finish = GameObject.Find("finish");
		// acc starts at -1, so the first frame's decay already allows a boost.
		acc = -1;
		b_accel = GameObject.Find("b_accel").guiTexture;
		jh = PlayerPrefs.GetFloat("jump_h");
		jd = PlayerPrefs.GetFloat("jump_d");
		accl = PlayerPrefs.GetFloat("accel");
		wh = PlayerPrefs.GetFloat("weight");
	}
}
