/*
 * Controls the look and physics of an object that has been picked. On the first frame after a
 * pick, it switches the material to an additive shader, dims the tint, turns off gravity and stops
 * all motion. While cach is 1, it shows the red emitter if a trigger overlap set collid recently
 * and the blue one otherwise, and it copies collid to the gui on the main camera every frame. Once
 * cach leaves 1, it restores the saved material, re-enables gravity and a solid collider, and
 * disables itself.
 */
using UnityEngine;

[System.Serializable()]
public class OnObject : MonoBehaviour {
	public bool collid;
	public GameObject blue;
	public GameObject red;
	public int cach;
	public int cachopt;
	private float timer;
	private Texture texture;
	private Shader shader;
	private Color clr;
	
	/// <summary>
	/// Saves the original texture, shader and tint so the release branch can restore them after the
	/// additive look.
	/// </summary>
	public virtual void  Start (){
		texture = renderer.material.mainTexture;
		shader = renderer.material.shader;
		clr = renderer.material.GetColor("_TintColor");
	}
	
	public virtual void  Update (){
	
		(Camera.mainCamera.GetComponent(typeof(gui)) as gui).collid = this.collid;
		
		// Runs once per pick, because cachopt 1 blocks it until the release branch sets it back to
		// 0.
		if(cachopt == 0) {
			renderer.material.shader = Shader.Find ("Particles/Additive");
			renderer.material.mainTexture = texture;
			renderer.material.SetColor("_TintColor", new Color (0.25f, 0.25f, 0.25f));
			rigidbody.useGravity = false;
			if (rigidbody.isKinematic)
				rigidbody.isKinematic = false;
			rigidbody.angularVelocity = new Vector3 (0,0,0);
			rigidbody.velocity = new Vector3 (0,0,0);
			cachopt = 1;
		}
	
		if(cach == 1) {
			if (collid == true){ 
				blue.particleEmitter.emit = false;
				red.particleEmitter.emit = true;
			}
			else {
				blue.particleEmitter.emit = true;
				red.particleEmitter.emit = false;
			}
			// The timer grows five units per second, so collid is cleared about every 0.2 s unless
			// OnTriggerStay sets it again.
			timer += Time.deltaTime*5;
			if(timer > 1) {
				timer = 0;
				collid = false;
			}
		}
		else
		{
			// Puts camera z 0.3 above the zoom target. CameraZoom then eases it back at one unit
			// per second, which takes about 0.25 s.
			float camZ = (Camera.mainCamera.GetComponent(typeof(CameraZoom)) as CameraZoom).zoom+0.3f;
			Vector3 camPos = Camera.mainCamera.transform.position;
			camPos.z = camZ;
			Camera.mainCamera.transform.position = camPos;
			blue.particleEmitter.emit = false;
			red.particleEmitter.emit = false;
			collider.isTrigger = false;
			renderer.material.shader = shader;
			renderer.material.mainTexture = texture;
			renderer.material.SetColor("_TintColor", clr);
			cachopt = 0;
			rigidbody.useGravity = true;
			// Update stops here until control enables the component again on the next pick.
			enabled = false;
		}
			
		
	}
	
	/// <summary>
	/// Sets collid on each physics step that the trigger overlaps something.
	/// </summary>
	public virtual void  OnTriggerStay ( Collider other  ){
		collid = true;
	}
	
	public virtual void  Main (){
	}
}
