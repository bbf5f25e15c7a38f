using UnityEngine;

[System.Serializable()]
public class gui : MonoBehaviour {
	public int tgui;
	public bool collid;
	private GUITexture b_run;
	private GUITexture b_jump;
	private GUITexture b_accel;
	private GUITexture b_zoomin;
	private GUITexture b_zoomout;
	private GUITexture objcontrol;
	private hero heros;
	
	/// <summary>
	/// tgui is 2 while the button is held off the HUD buttons, else 0; a press on a HUD button does
	/// its action once, on the frame the button goes down.
	/// </summary>
	public virtual void  Update (){
		tgui = 0;
		if(!Input.GetMouseButton(0))
			return;
		bool down = Input.GetMouseButtonDown(0);
		if(b_run.HitTest(Input.mousePosition)) {
			if(down)
				heros.run = !heros.run;
		}
		else if(b_jump.HitTest(Input.mousePosition)) {
			if(down)
				heros.jump = true;
		}
		else if(b_accel.HitTest(Input.mousePosition)) {
			if(down)
				heros.accel = true;
		}
		else if(b_zoomin.HitTest(Input.mousePosition)) {
			// CameraZoom clamps zoom to -25..-8.
			if(down)
				(this.GetComponent(typeof(CameraZoom)) as CameraZoom).zoom += 5;
		}
		else if(b_zoomout.HitTest(Input.mousePosition)) {
			if(down)
				(this.GetComponent(typeof(CameraZoom)) as CameraZoom).zoom -= 5;
		}
		else if(objcontrol.HitTest(Input.mousePosition)) {
			// The put button: the held object is put down only where it touches nothing.
			if(down && (collid == false))
				(this.GetComponent(typeof(control)) as control).cach = 9;
		}
		else
			tgui = 2;
	}
	
	public virtual void  Awake (){
		b_run = GameObject.Find("b_run").guiTexture;
		b_jump = GameObject.Find("b_jump").guiTexture;
		b_accel = GameObject.Find("b_accel").guiTexture;
		b_zoomin = GameObject.Find("b_zoomin").guiTexture;
		b_zoomout = GameObject.Find("b_zoomout").guiTexture;
		objcontrol = GameObject.Find("objcontrol").guiTexture;
		heros = GameObject.Find("hero").GetComponent(typeof(hero)) as hero;
	}
}
