// The start: it does the engine host's part on the stand-in in stubs/. It fills each scene with
// the objects it needs, plays frames from typed commands and prints what the screen would show.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
SceneManager.sceneLoaded += Scenes.Build;
SceneManager.LoadScene("Main");
PlayerLoop.Frame();
for (string line; !Application.hasQuit && (line = Console.ReadLine()) != null;)
{
	Console.WriteLine(Run(line.Split(' ', StringSplitOptions.RemoveEmptyEntries)) ?? Scenes.Show());
}

static string Run(string[] words)
{
	switch (words.FirstOrDefault())
	{
		case "frames" when words.Length == 2 && int.TryParse(words[1], out int count):
			for (int i = 0; i < count; i++)
			{
				PlayerLoop.Frame();
			}
			return null;
		case "axes" when words.Length == 3 && float.TryParse(words[1], out float horizontal) && float.TryParse(words[2], out float vertical):
			Input.SetAxis("Horizontal", horizontal);
			Input.SetAxis("Vertical", vertical);
			return null;
		case "mouse" when words.Length == 3 && float.TryParse(words[1], out float x) && float.TryParse(words[2], out float y):
			Input.mousePosition = new Vector3(x, y, 0);
			return null;
		case "click" or "rclick" when words.Length == 1:
			Input.PressMouseButton(words[0] == "click" ? 0 : 1);
			return null;
		case "press" when words.Length == 2 && words[1] is "StartGame" or "QuitGame":
			if (GameObject.Find("Menu") == null)
			{
				return "the menu is not showing";
			}
			var director = GameObject.Find("OpeningDirector").GetComponent<OpeningDirector>();
			if (words[1] == "StartGame")
			{
				director.StartGame();
			}
			else
			{
				director.QuitGame();
			}
			return null;
	}
	return "unknown command or bad number: " + string.Join(' ', words);
}

public static class Scenes
{
	// "Main" is the menu; the three levels share one plain layout.
	public static void Build(Scene scene)
	{
		if (scene.name == "Main")
		{
			var director = new GameObject("OpeningDirector").AddComponent<OpeningDirector>();
			director._buttonSound = Clip("ButtonSound");
			director._splashScreen = Screen("SplashScreen");
			director._logoScreen = Screen("LogoScreen");
			director._menu = new GameObject("Menu");
			director._menu.SetActive(false);
			return;
		}
		var player = Body("Player", "Player", Vector3.zero);
		var bride = player.AddComponent<Player>();
		var camera = new GameObject("Main Camera");
		camera.transform.position = new Vector3(0, 10, 1.6f);
		camera.transform.rotation = Quaternion.Euler(90, 0, 0);
		camera.AddComponent<CameraController>()._player = player;
		bride._myCamera = camera.AddComponent<Camera>();
		bride._littleHurt = Clip("LittleHurt");
		bride._bigHurt = Clip("BigHurt");
		bride._bitchLaugh = Clip("BitchLaugh");
		bride._orientationRayMask = 1;
		for (int i = 0; i < 7; i++)
		{
			bride.KickSprites[i] = new Sprite { name = "Kick" + i };
		}
		var hitBox = Child("KickHitBox", player, new Vector3(0, 0, 1), 1);
		hitBox.AddComponent<Kick>();
		hitBox.SetActive(false);
		var bouquet = Child("Bouquet", player, new Vector3(0.5f, 0, 0), 0.5f);
		bouquet.AddComponent<Bouquet>();
		bouquet.AddComponent<AudioSource>().clip = Clip("BouquetThrow");
		Child("Particles", bouquet, Vector3.zero, 0).SetActive(false);
		Child("Sprite", player, Vector3.zero, 0).AddComponent<SpriteRenderer>().sprite = new Sprite { name = "Bride" };
		Bridesmaid(Body("Bridesmaid", "Enemy", new Vector3(-2, 0, 20)).AddComponent<Bridesmaid>());
		Bridesmaid(Body("FatBridesmaid", "Enemy", new Vector3(3, 0, 24)).AddComponent<FatBridesmaid>());
		new GameObject("MotherInLaw").AddComponent<MotherInLaw>().transform.position = new Vector3(6, 0, 30);
		var manager = Child("GameManager", null, new Vector3(0, 0, 40), 1.5f).AddComponent<GameManager>();
		manager.gameObject.AddComponent<AudioSource>();
		manager._gameOverScreen = Screen("GameOverScreen");
		manager._gameWonScreen = Screen("GameWonScreen");
		manager._gameWonFinalScreen = Screen("GameWonFinalScreen");
		manager._gameWonClip = Clip("GameWon");
		manager._gameLostClip = Clip("GameLost");
		manager._gameWonFinalClip = Clip("GameWonFinal");
	}

	static GameObject Body(string name, string tag, Vector3 position)
	{
		var body = new GameObject(name) { tag = tag };
		body.transform.position = position;
		body.AddComponent<Rigidbody>();
		body.AddComponent<AudioSource>();
		body.AddComponent<Collider>();
		return body;
	}

	// Placed at that offset from its unturned parent; a trigger radius of 0 means no trigger.
	static GameObject Child(string name, GameObject parent, Vector3 offset, float triggerRadius)
	{
		var child = new GameObject(name);
		child.transform.parent = parent?.transform;
		child.transform.position = offset + (parent?.transform.position ?? Vector3.zero);
		if (triggerRadius > 0)
		{
			var trigger = child.AddComponent<Collider>();
			trigger.isTrigger = true;
			trigger.radius = triggerRadius;
		}
		return child;
	}

	static void Bridesmaid(Bridesmaid bridesmaid)
	{
		bridesmaid.GetComponent<Rigidbody>().drag = 2;
		bridesmaid.gameObject.AddComponent<NavMeshAgent>();
		bridesmaid._POW = Clip("POW");
		bridesmaid._laughSound = Clip("BridesmaidLaugh");
	}

	static AudioClip Clip(string name) => new AudioClip { name = name };

	static Image Screen(string name)
	{
		var screen = new GameObject(name).AddComponent<Image>();
		screen.enabled = false;
		return screen;
	}

	public static string Show()
	{
		var showing = new[] { "SplashScreen", "LogoScreen", "GameOverScreen", "GameWonScreen", "GameWonFinalScreen" }.Where(n => GameObject.Find(n)?.GetComponent<Image>().enabled == true).ToList();
		if (GameObject.Find("Menu") != null)
		{
			showing.Add("Menu");
		}
		var things = new[] { "Player", "Bouquet", "Bridesmaid", "FatBridesmaid", "MotherInLaw", "Main Camera" }.Select(GameObject.Find).Where(o => o != null);
		return $"{SceneManager.GetActiveScene().name} frame {Time.frameCount} | showing: {string.Join(" ", showing)}{string.Concat(things.Select(o => $" | {o.name} at {o.transform.position} facing {o.transform.forward}"))} | sounds: {Sounds()}";
	}

	// The sounds played since the last call.
	public static string Sounds()
	{
		var names = string.Join(" ", AudioSource.played.Select(c => c.name));
		AudioSource.played.Clear();
		return names;
	}
}
