using UnityEngine;
using Xunit;

// One class, so the tests run one at a time on the engine's shared scene.
public class LevelTests {
	static hero Hero { get { return Level.Get<hero>("hero"); } }
	static Transform Cam { get { return GameObject.Find("Main Camera").transform; } }
	static control Control { get { return Level.Get<control>("Main Camera"); } }

	// Press, release, and one more frame for the ray control casts after a release.
	static void Click(float x, float y) {
		Level.Run(1, x, y, true);
		Level.Run(2, x, y, false);
	}

	[Fact]
	public void J1_StartPinsHeroIdleAtStartpointAndCameraEasesToZoom() {
		Level.Build();
		Level.Run(60, 400, 100, false);
		Assert.Equal(-5, Hero.transform.position.x);
		Assert.True(Hero.rigidbody.isKinematic);
		Assert.Equal("idle", Hero.animation.clip);
		Assert.Equal(-15, Level.Get<CameraZoom>("Main Camera").zoom);
		Assert.Equal(-15, Cam.position.z, 0.05);
		Assert.Equal(0, Level.Get<GUITexture>("bp").color.a);
		Assert.Equal(0, Level.Get<GUITexture>("win").color.a);
	}

	[Fact]
	public void ClickOnEmptyFieldPicksNothingAndControlGoesOn() {
		Level.Build();
		Click(200, 500);
		Assert.Null(Control.cachobj);
		Click(400, 300);
		Assert.Same(GameObject.Find("box"), Control.cachobj);
	}
}
