/*
 * Each test rebuilds the shared static scene with Level.Build, which also clears any pending level
 * request, so no test depends on another's leftovers. It then drives the scripts through Level.Run
 * with mouse positions in pixels on the 800 by 600 screen and asserts on the scripts' fields
 * through Find-based accessors. HUD hits follow GUITexture.HitTest: viewport position times screen
 * size, plus the 64 by 64 inset.
 */
using UnityEngine;
using Xunit;

// One class, so the tests run one at a time on the engine's shared scene.
public class LevelTests {
	static hero Hero { get { return Level.Get<hero>("hero"); } }
	static Transform Cam { get { return GameObject.Find("Main Camera").transform; } }
	static control Control { get { return Level.Get<control>("Main Camera"); } }
	static OnObject Box { get { return Level.Get<OnObject>("box"); } }
	static float Zoom { get { return Level.Get<CameraZoom>("Main Camera").zoom; } }

	// Press, release, and one more frame for the ray control casts after a release.
	static void Click(float x, float y) {
		Level.Run(1, x, y, true);
		Level.Run(2, x, y, false);
	}

	[Fact]
	public void StartPinsHeroIdleAtStartpointAndCameraEasesToZoom() {
		Level.Build();
		Level.Run(60, 400, 100, false);
		Assert.Equal(-5, Hero.transform.position.x);
		Assert.True(Hero.rigidbody.isKinematic);
		Assert.Equal("idle", Hero.animation.clip);
		// With no press at all, zoom reads -15 after one second; the zoom test below steps from
		// this value.
		Assert.Equal(-15, Level.Get<CameraZoom>("Main Camera").zoom);
		Assert.Equal(-15, Cam.position.z, 0.05);
		Assert.Equal(0, Level.Get<GUITexture>("bp").color.a);
		Assert.Equal(0, Level.Get<GUITexture>("win").color.a);
	}

	[Fact]
	public void ClickOnEmptyFieldPicksNothingAndControlGoesOn() {
		Level.Build();
		// No HUD button starts at x 200: the right-hand buttons begin at 0.9 × 800 = 720, and
		// objcontrol sits off screen at viewport x 1.
		Click(200, 500);
		Assert.Null(Control.cachobj);
		// (400, 300) is the screen centre, so the ray leaves the camera at (0, 1, -14) straight
		// along +z and meets the box at (0, 1, 0).
		Click(400, 300);
		Assert.Same(GameObject.Find("box"), Control.cachobj);
	}

	[Fact]
	public void DragOnFieldPansCameraAgainstIt() {
		Level.Build();
		Level.Run(1, 200, 500, true);
		// A drag of (-100, -50) pixels moves the camera by (+5, +2.5) from (0, 1), which is 0.05
		// world units per pixel against the drag.
		Level.Run(1, 100, 450, true);
		Assert.Equal(5, Cam.position.x, 0.001);
		Assert.Equal(3.5, Cam.position.y, 0.001);
		Assert.Equal(-1, Control.cach);
	}

	[Fact]
	public void CameraStaysInsideMarkersWiderWhenZoomedOut() {
		Level.Build();
		Level.Run(1, 100, 300, true);
		// A 600-pixel drag to the right would pan to -30, but the camera stops at -10, the x of
		// marker l.
		Level.Run(1, 700, 300, true);
		Assert.Equal(-10, Cam.position.x, 0.001);
		Level.Run(1, 700, 300, false);
		// b_zoomout spans pixels 720..784 by 180..244, so (750, 200) lands on it.
		Click(750, 200);
		Click(750, 200);
		Assert.Equal(0, Cam.position.x, 0.001);
	}

	[Fact]
	public void ZoomButtonsStepZoomWithinLimitsAndCameraEases() {
		Level.Build();
		for (int i = 0; i < 3; i++)
			Click(750, 200);
		Assert.Equal(-25, Zoom);
		Level.Run(60, 400, 100, false);
		Assert.Equal(-14 - 69 / 60f, Cam.position.z, 0.001);
		for (int i = 0; i < 4; i++)
			Click(750, 300);
		Assert.Equal(-8, Zoom);
	}

	[Fact]
	public void ClickOnMovableBoxPicksItUp() {
		Level.Build();
		Box.rigidbody.velocity = new Vector3(1, 1, 0);
		Click(400, 300);
		Assert.Equal(1, Control.cach);
		Assert.True(Box.enabled);
		Assert.Equal(1, Box.cach);
		Assert.True(Box.collider.isTrigger);
		Assert.Equal("Particles/Additive", Box.renderer.material.shader.name);
		Assert.False(Box.rigidbody.useGravity);
		Assert.Equal(0, Box.rigidbody.velocity.x);
		Assert.Equal(0, GameObject.Find("objcontrol").transform.position.x);
	}

	[Fact]
	public void DragMovesHeldBoxSwaysItAndCameraFollows() {
		Level.Build();
		Click(400, 300);
		Level.Run(1, 400, 300, true);
		// A drag of 40 by 20 pixels at 0.05 units per pixel moves the box from (0, 1) to (2, 2).
		Level.Run(1, 440, 320, true);
		Assert.Equal(2, Box.transform.position.x, 0.001);
		Assert.Equal(2, Box.transform.position.y, 0.001);
		Assert.NotEqual(0, Box.transform.localEulerAngles.z);
		Assert.Equal(0.1, Cam.position.x, 0.001);
		Assert.Equal(1.05, Cam.position.y, 0.001);
		Level.Run(1, 400, 300, true);
		Assert.Equal(0.1 - 0.1 / 15, Cam.position.x, 0.001);
	}

	[Fact]
	public void ContactShowsRedThenBlueAfterItEnds() {
		Level.Build();
		Click(400, 300);
		Level.Run(1, 400, 300, true);
		// Sixty pixels to the right puts the box at x 3, on the block, so their unit boxes
		// overlap.
		Level.Run(2, 460, 300, true);
		Assert.True(Level.Get<gui>("Main Camera").collid);
		Assert.True(Box.red.particleEmitter.emit);
		Assert.False(Box.blue.particleEmitter.emit);
		// At 520 the box is at x 6, three units from the block, so the contact ends.
		Level.Run(1, 520, 300, true);
		Level.Run(15, 520, 300, false);
		Assert.False(Level.Get<gui>("Main Camera").collid);
		Assert.False(Box.red.particleEmitter.emit);
		Assert.True(Box.blue.particleEmitter.emit);
	}

	[Fact]
	public void PutButtonPutsHeldBoxDown() {
		Level.Build();
		Texture texture = Box.renderer.material.mainTexture;
		Click(400, 300);
		// Once a box is held, the put button sits at viewport (0, 0.5), which is pixels 0..64 by
		// 300..364.
		Level.Run(1, 32, 330, true);
		Assert.Equal(0, Control.cach);
		Assert.False(Box.enabled);
		Assert.Equal("Diffuse", Box.renderer.material.shader.name);
		Assert.Same(texture, Box.renderer.material.mainTexture);
		Assert.False(Box.blue.particleEmitter.emit);
		Assert.False(Box.collider.isTrigger);
		Assert.True(Box.rigidbody.useGravity);
		Assert.Equal(-14.7, Cam.position.z, 0.001);
		Assert.Equal(1, GameObject.Find("objcontrol").transform.position.x);
	}

	[Fact]
	public void PutDownRefusedWhileHeldBoxTouches() {
		Level.Build();
		Click(400, 300);
		Level.Run(1, 400, 300, true);
		Level.Run(2, 460, 300, true);
		Level.Run(1, 460, 300, false);
		Click(32, 330);
		Assert.Equal(1, Control.cach);
		Assert.True(Box.collider.isTrigger);
	}

	[Fact]
	public void RunWalksHeroRightPicksNothingAndSecondPressStopsIt() {
		Level.Build();
		Level.Run(1, 400, 100, false);
		// b_run spans 720..784 by 540..604.
		Click(750, 570);
		Level.Run(60, 400, 100, false);
		Assert.True(Hero.run);
		Assert.False(Hero.rigidbody.isKinematic);
		Assert.Equal("walk", Hero.animation.clip);
		// gui is created before hero, so it updates first in every frame; the press frame, the two
		// release frames and the sixty frames give 63 frames at 2 units per second.
		Assert.Equal(-5 + 2 * 63 / 60f, Hero.transform.position.x, 0.001);
		Assert.True(Cam.position.x < 0);
		Click(400, 300);
		Assert.Null(Control.cachobj);
		Assert.Equal(2, GameObject.Find("objcontrol").transform.position.x);
		Click(750, 570);
		Assert.Equal(-5, Hero.transform.position.x);
		Assert.Equal("idle", Hero.animation.clip);
	}

	[Fact]
	public void JumpPushesHeroAndWalkingWaits() {
		Level.Build();
		Click(750, 570);
		// b_jump spans 720..784 by 450..514.
		Level.Run(1, 750, 480, true);
		Assert.Equal(8, Hero.rigidbody.velocity.x);
		Assert.Equal(18.5, Hero.rigidbody.velocity.y, 0.001);
		Assert.Equal("jump", Hero.animation.clip);
		float x = Hero.transform.position.x;
		Level.Run(30, 750, 480, false);
		Assert.Equal(x, Hero.transform.position.x);
		Level.Run(30, 750, 480, false);
		Assert.False(Hero.jump);
		Assert.True(Hero.transform.position.x > x);
	}

	[Fact]
	public void BoostPlaysSoundAndDoublesWalkingSpeed() {
		Level.Build();
		Click(750, 570);
		Assert.Equal(0.1, Level.Get<GUITexture>("b_accel").color.a, 0.001);
		float x = Hero.transform.position.x;
		// b_accel spans 720..784 by 360..424.
		Click(750, 390);
		Assert.False(Hero.accel);
		Assert.True(Level.Get<AudioSource>("s2").isPlaying);
		Level.Run(57, 400, 100, false);
		Assert.True(Hero.transform.position.x - x > 4);
	}

	[Fact]
	public void BoostDuringCoolDownWaitsForIt() {
		Level.Build();
		Click(750, 390);
		Click(750, 390);
		Level.Run(480, 400, 100, false);
		Assert.True(Hero.accel);
		Level.Run(30, 400, 100, false);
		Assert.False(Hero.accel);
	}

	[Fact]
	public void ClickOnFieldWhileRunningTurnsHero() {
		Level.Build();
		Click(750, 570);
		Click(400, 100);
		Assert.Equal(180, Hero.transform.localEulerAngles.y);
		Assert.Same(Hero.transform, Hero.sdw.transform.parent);
		float x = Hero.transform.position.x;
		Level.Run(30, 400, 100, false);
		// Thirty frames at 2 units per second is one unit, to the left after the turn.
		Assert.Equal(x - 1, Hero.transform.position.x, 0.001);
	}

	[Fact]
	public void FinishFadesInAndButtonsLoadNextLevelOrMenu() {
		Level.Build();
		Click(750, 570);
		Level.Run(560, 400, 100, false);
		Assert.False(Level.Get<gui>("Main Camera").enabled);
		Assert.False(Level.Get<CameraZoom>("Main Camera").enabled);
		Assert.False(Control.enabled);
		Assert.Equal(1, PlayerPrefs.GetInt("level"));
		Level.Run(120, 400, 100, false);
		Assert.True(Level.Get<GUITexture>("win").color.a > 0.45f);
		Assert.Equal(1, Level.Get<GUITexture>("next_level").color.a);
		Level.Run(1, 200, 340, true);
		// Run executes no frame while a request is pending, so it is cleared before the second
		// press.
		Assert.Equal("1", Application.levelAsked);
		Application.levelAsked = null;
		Level.Run(1, 200, 150, true);
		Assert.Equal("levels", Application.levelAsked);
	}
}
