using UnityEngine;
using Xunit;

// One class, so the tests run one at a time on the engine's shared scene.
public class LevelTests {
	static hero Hero { get { return Level.Get<hero>("hero"); } }
	static Transform Cam { get { return GameObject.Find("Main Camera").transform; } }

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
}
