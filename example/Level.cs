// The host: does the engine's part for the level and no more. It builds the level's objects with
// the names the scripts Find, reads lines "FRAMES X Y BUTTON" from a file or standard input, runs
// that many frames of 1/60 s with the mouse at (X, Y) and the left button held when BUTTON is 1,
// and prints one state line per input line. It stops when a level load is asked for.
using System;
using System.IO;
using UnityEngine;

public static class Level {
	public static void Build() {
		Engine.Clear();
		Screen.width = 800;
		Screen.height = 600;
		Time.deltaTime = 1 / 60f;
		GameObject cam = Make("Main Camera", 0, 1, -14);
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		cam.AddComponent<gui>();
		cam.AddComponent<CameraZoom>();
		cam.AddComponent<control>();
		GameObject h = Make("hero", 0, 0, 0);
		h.AddComponent<Rigidbody>();
		h.AddComponent<Animation>();
		hero script = h.AddComponent<hero>();
		script.sdw = Make("shadow", 0, 0, 0);
		script.sdw.transform.parent = h.transform;
		Make("startpoint", -5, 0, 0);
		Make("finish", 15, 0, 0);
		Make("s2", 0, 0, 0).AddComponent<AudioSource>();
		Make("l", -10, 0, 0);
		Make("r", 40, 0, 0);
		Make("d", 0, -5, 0);
		Make("u", 0, 10, 0);
		// GUITextures: viewport position and pixel size; hero's Start sizes bp, win, next_level and main_menu.
		string[] names = { "bp", "win", "next_level", "main_menu", "objcontrol", "b_run", "b_jump", "b_accel", "b_zoomin", "b_zoomout" };
		float[] x = { 0, 0.5f, 0.1f, 0.1f, 1, 0.9f, 0.9f, 0.9f, 0.9f, 0.9f };
		float[] y = { 0, 0.5f, 0.5f, 0.2f, 0.5f, 0.9f, 0.75f, 0.6f, 0.45f, 0.3f };
		for (int i = 0; i < names.Length; i++)
			Make(names[i], x[i], y[i], 0).AddComponent<GUITexture>().pixelInset = new Rect(0, 0, 64, 64);
		GameObject box = Make("box", 0, 1, 0);
		box.tag = "moveble";
		box.AddComponent<Collider>();
		box.AddComponent<Rigidbody>();
		Renderer renderer = box.AddComponent<Renderer>();
		renderer.material.shader = Shader.Find("Diffuse");
		renderer.material.mainTexture = new Texture();
		OnObject onObject = box.AddComponent<OnObject>();
		onObject.enabled = false;
		(onObject.blue = Make("blue", 0, 1, 0)).AddComponent<ParticleEmitter>();
		(onObject.red = Make("red", 0, 1, 0)).AddComponent<ParticleEmitter>();
		Make("block", 3, 1, 0).AddComponent<Collider>();
		// Saved by a screen that is not part of this code.
		foreach (string key in new[] { "jump_h", "jump_d", "accel", "weight" })
			PlayerPrefs.SetFloat(key, 1);
		Engine.Awake();
	}

	static GameObject Make(string name, float x, float y, float z) {
		GameObject o = new GameObject(name);
		o.transform.position = new Vector3(x, y, z);
		return o;
	}

	public static void Run(int frames, float x, float y, bool button) {
		Input.mousePosition = new Vector3(x, y, 0);
		Input.mouseButton = button;
		for (int i = 0; i < frames && Application.levelAsked == null; i++)
			Engine.Frame();
	}

	public static T Get<T>(string name) where T : Component {
		return GameObject.Find(name).GetComponent(typeof(T)) as T;
	}

	static string V(Vector3 v) { return string.Format("{0:F2},{1:F2},{2:F2}", v.x, v.y, v.z); }

	public static string State() {
		hero h = Get<hero>("hero");
		control c = Get<control>("Main Camera");
		Rigidbody box = Get<Rigidbody>("box");
		return string.Format("hero {0} vel {1} rot {2} {3} kinematic {4} run {5} jump {6} accel {7} s2 {8} b_accel {9:F2}"
			+ " | cam {10} zoom {11} | cach {12} held {13} box {14} {15} trigger {16} gravity {17} red {18} blue {19} collid {20} objcontrol {21}"
			+ " | bp {22:F2} win {23:F2} next_level {24:F2} level {25} load {26}",
			V(h.transform.position), V(h.rigidbody.velocity), h.transform.localEulerAngles.y, h.animation.clip, h.rigidbody.isKinematic,
			h.run, h.jump, h.accel, Get<AudioSource>("s2").isPlaying, Get<GUITexture>("b_accel").color.a,
			V(GameObject.Find("Main Camera").transform.position), Get<CameraZoom>("Main Camera").zoom,
			c.cach, c.cachobj == null ? "-" : c.cachobj.name, V(box.position), box.renderer.material.shader.name, box.collider.isTrigger,
			box.useGravity, Get<ParticleEmitter>("red").emit, Get<ParticleEmitter>("blue").emit, Get<gui>("Main Camera").collid,
			GameObject.Find("objcontrol").transform.position.x,
			Get<GUITexture>("bp").color.a, Get<GUITexture>("win").color.a, Get<GUITexture>("next_level").color.a,
			PlayerPrefs.GetInt("level"), Application.levelAsked ?? "-");
	}

	static void Main(string[] args) {
		Build();
		TextReader input = args.Length > 0 ? File.OpenText(args[0]) : Console.In;
		string line;
		while (Application.levelAsked == null && (line = input.ReadLine()) != null) {
			string[] f = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (f.Length < 4)
				continue;
			Run(int.Parse(f[0]), float.Parse(f[1]), float.Parse(f[2]), f[3] == "1");
			Console.WriteLine(State());
		}
	}
}
