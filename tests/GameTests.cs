using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// Each test loads its scene through the start's own scene setup and plays frames as it does; the
// stand-in is static, so the tests stay in this one class, which xunit runs one test at a time.
public class GameTests
{
	static GameTests()
	{
		SceneManager.sceneLoaded += Scenes.Build;
	}

	public GameTests()
	{
		Input.mousePosition = new Vector3(400, 300, 0);
		Load("Level1");
	}

	static void Load(string scene)
	{
		SceneManager.LoadScene(scene);
		Frames(1);
		Scenes.Sounds();
	}

	static void Frames(int count)
	{
		for (int i = 0; i < count; i++)
		{
			PlayerLoop.Frame();
		}
	}

	static void Click(int button)
	{
		Input.PressMouseButton(button);
		Frames(1);
	}

	static void Walk(float horizontal, float vertical, int frames)
	{
		Input.SetAxis("Horizontal", horizontal);
		Input.SetAxis("Vertical", vertical);
		Frames(frames);
		Input.SetAxis("Horizontal", 0);
		Input.SetAxis("Vertical", 0);
	}

	static Transform Find(string name) => GameObject.Find(name)?.transform;

	static bool Showing(string screen) => GameObject.Find(screen).GetComponent<Image>().enabled;

	static string Scene() => SceneManager.GetActiveScene().name;

	static void AssertNear(Vector3 expected, Vector3 actual) => Assert.True(Vector3.Distance(expected, actual) < 0.01f, $"expected {expected}, got {actual}");

	// The start's camera: 40 pixels a floor unit.
	static void Aim(float x, float z)
	{
		var camera = Find("Main Camera").position;
		Input.mousePosition = new Vector3(400 + 40 * (x - camera.x), 300 + 40 * (z - camera.z), 0);
	}

	static void AssertWalksToward(Vector3 target)
	{
		var start = Find("Bridesmaid").position;
		Frames(60);
		AssertNear(start + (target - start).normalized * 3.5f, Find("Bridesmaid").position);
	}

	static void ReachGoal()
	{
		Find("Player").position = Find("GameManager").position;
		Frames(1);
	}

	[Fact]
	public void OpeningShowsSplashThenLogoThenMenu()
	{
		Load("Main");
		Frames(70);
		Assert.True(Showing("SplashScreen"));
		Frames(1);
		Assert.True(Showing("LogoScreen") && !Showing("SplashScreen"));
		Frames(83);
		Assert.Null(Find("Menu"));
		Frames(1);
		Assert.NotNull(Find("Menu"));
		Assert.False(Showing("LogoScreen"));
	}

	[Fact]
	public void MenuStartsLevel1AndQuits()
	{
		Load("Main");
		Frames(155);
		var director = GameObject.Find("OpeningDirector").GetComponent<OpeningDirector>();
		director.QuitGame();
		Assert.True(Application.hasQuit);
		director.StartGame();
		Frames(1);
		Assert.Equal("ButtonSound", Scenes.Sounds());
		Assert.Equal("Level1", Scene());
	}

	[Fact]
	public void MoveCapsDiagonalSpeedAndStopsWhileKicking()
	{
		Walk(1, 1, 60);
		AssertNear(new Vector3(3.54f, 0, 3.54f), Find("Player").position);
		Input.PressMouseButton(0);
		Walk(1, 1, 12);
		AssertNear(new Vector3(3.59f, 0, 3.59f), Find("Player").position);
	}

	[Fact]
	public void AimEasesTowardMouseFloorPoint()
	{
		Aim(5, 0);
		Frames(1);
		AssertNear(Quaternion.Euler(0, 18, 0) * new Vector3(0, 0, 1), Find("Player").forward);
		Frames(60);
		AssertNear(new Vector3(1, 0, 0), Find("Player").forward);
	}

	// She is hit in the frame after the click.
	static Vector3 Kick(string bridesmaid)
	{
		Find(bridesmaid).position = new Vector3(0, 0, 1.5f);
		Click(0);
		Frames(1);
		return GameObject.Find(bridesmaid).GetComponent<Rigidbody>().velocity;
	}

	[Fact]
	public void SpinKickKnocksBridesmaidAlongFacing()
	{
		AssertNear(new Vector3(0, 0, 11), Kick("Bridesmaid"));
		Assert.Equal("POW", Scenes.Sounds());
		var renderer = GameObject.Find("Sprite").GetComponent<SpriteRenderer>();
		Assert.Equal("Kick0", renderer.sprite.name);
		Frames(11);
		Assert.Equal("Kick6", renderer.sprite.name);
		Assert.NotNull(Find("KickHitBox"));
		Frames(1);
		Assert.Equal("Bride", renderer.sprite.name);
		Assert.Null(Find("KickHitBox"));
		AssertNear(new Vector3(0, 0, 1), Find("Player").forward);
	}

	[Fact]
	public void FatBridesmaidFliesLessFar()
	{
		AssertNear(new Vector3(0, 0, 6), Kick("FatBridesmaid"));
	}

	// Walks within 18 units of the Bridesmaid and throws; returns the frames played until OnThrow.
	static int Throw(float x, float z)
	{
		Walk(0, 1, 60);
		Aim(x, z);
		Click(1);
		Assert.Equal("BouquetThrow", Scenes.Sounds());
		int frames = 1;
		for (; Find("Particles") == null && frames < 30; frames++)
		{
			Frames(1);
		}
		AssertNear(new Vector3(x, 0, z), Find("Particles").position);
		Frames(1);
		AssertNear(new Vector3(x, 0.1f, z), Bouquet.bouquetPosition);
		return frames + 1;
	}

	[Fact]
	public void BouquetLuresBridesmaidsUntilItExpires()
	{
		int frames = Throw(6, 2);
		Frames(1);
		AssertWalksToward(Bouquet.bouquetPosition);
		Frames(177 - frames - 61);
		Assert.NotNull(Find("Bouquet"));
		Frames(5);
		Assert.Null(Find("Bouquet"));
		AssertWalksToward(Find("Player").position);
	}

	[Fact]
	public void BouquetTouchedOnceLandedExpiresHalfASecondLater()
	{
		Throw(-1, 12);
		for (int i = 0; i < 120 && Vector3.Distance(Find("Bridesmaid").position, Find("Bouquet").position) >= 1; i++)
		{
			Frames(1);
		}
		Frames(28);
		Assert.NotNull(Find("Bouquet"));
		Frames(4);
		Assert.Null(Find("Bouquet"));
	}

	[Fact]
	public void BridesmaidWithin18ChasesFacingBride()
	{
		Find("Player").position = new Vector3(-2, 0, 3);
		Frames(1);
		AssertWalksToward(Find("Player").position);
		AssertNear(new Vector3(0, 0, -1), Find("Bridesmaid").forward);
	}

	[Fact]
	public void AggroOnlyWithin18AndForGood()
	{
		Find("Player").position = new Vector3(-2, 0, 1.9f);
		Frames(60);
		AssertNear(new Vector3(-2, 0, 20), Find("Bridesmaid").position);
		Find("Player").position = new Vector3(-2, 0, 2.1f);
		Frames(2);
		Find("Player").position = new Vector3(-2, 0, -20);
		AssertWalksToward(Find("Player").position);
	}

	[Fact]
	public void ThirdHitEndsGameAndClickReturnsToMain()
	{
		Find("Bridesmaid").position = new Vector3(0, 0, 0.8f);
		Frames(1);
		Assert.Equal("LittleHurt BridesmaidLaugh", Scenes.Sounds());
		Assert.Null(Find("Sprite"));
		var laughingAt = Find("Bridesmaid").position;
		Walk(1, 0, 60);
		AssertNear(laughingAt, Find("Bridesmaid").position);
		Frames(300);
		Assert.Equal("BigHurt BridesmaidLaugh BitchLaugh GameLost BridesmaidLaugh", Scenes.Sounds());
		Assert.True(Showing("GameOverScreen"));
		Assert.Equal(0, Time.timeScale);
		Click(0);
		Assert.Equal("Main", Scene());
	}

	[Fact]
	public void NoDamageWhileBlinkingThenHitAgain()
	{
		Find("Bridesmaid").position = new Vector3(0, 0, 0.8f);
		Frames(82);
		Assert.Equal("LittleHurt BridesmaidLaugh", Scenes.Sounds());
		Frames(1);
		Assert.Equal("BigHurt BridesmaidLaugh", Scenes.Sounds());
	}

	[Fact]
	public void GoalWinsLevelAndClickLoadsNextLevel()
	{
		ReachGoal();
		Assert.True(Showing("GameWonScreen"));
		Assert.Equal(0, Time.timeScale);
		Assert.Equal("GameWon", Scenes.Sounds());
		Click(0);
		Frames(1);
		Assert.Equal("Level2", Scene());
		Assert.Equal(1, Time.timeScale);
		ReachGoal();
		Click(0);
		Assert.Equal("Level3", Scene());
	}

	[Fact]
	public void Level3ShowsFinalScreenAndReturnsToMain()
	{
		Load("Level3");
		ReachGoal();
		Assert.True(Showing("GameWonFinalScreen"));
		Assert.Equal("GameWonFinal", Scenes.Sounds());
		Click(0);
		Assert.Equal("Main", Scene());
	}

	[Fact]
	public void CameraKeepsXAndHeightAndEasesDepth()
	{
		Walk(1, 1, 30);
		var camera = Find("Main Camera").position;
		Walk(1, 1, 1);
		float depth = Find("Player").position.z + 1.6f;
		AssertNear(new Vector3(0, 10, camera.z + (depth - camera.z) * 0.1f), Find("Main Camera").position);
	}

	[Fact]
	public void MotherInLawWatchesBride()
	{
		Walk(1, 0, 30);
		var mother = Find("MotherInLaw");
		AssertNear((Find("Player").position - mother.position).normalized, mother.forward);
	}
}
