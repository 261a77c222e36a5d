/*
 * xUnit tests that build the home screen, the book shelf and user data through Scene's builders,
 * then drive them with button presses, key presses and Engine frames. Each test checks the shared
 * singletons afterwards: the recorded Android calls, PlayerPrefs, the lock screen, keyMonitor's
 * receiver, the loaded level and the sounds played. sprite and text read the tk2d components that
 * Scene.obj puts on every object. shelf builds the inactive PanelIner inside PanelBooks' wiring,
 * so each panel refers to the other before either is enabled.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class HomeTests {
	/// <summary>
	/// xUnit makes a new instance for each Fact, so every test starts after Scene.fresh has
	/// reloaded "test", unlocked the screen and cleared the recorded calls and sounds.
	/// </summary>
	public HomeTests() {
		Scene.fresh();
	}

	static string sprite(GameObject go) {
		return go.GetComponent<tk2dSprite>().CurrentSprite.name;
	}

	static string text(GameObject go) {
		return go.GetComponent<tk2dTextMesh>().text;
	}

	static PanelBooks shelf() {
		// iner is set inside books' wire, so build does not replace it with a placeholder. It gets
		// a sprite collection, a collider and a link back to the shelf.
		PanelBooks books = Scene.build<PanelBooks>("panel_books", null, b => {
			b.iner = Scene.build<PanelIner>("iner", null, i => {
				i.car = new tk2dSpriteCollectionData();
				i.gameObject.AddComponent<BoxCollider>();
				i.panel_books = b.gameObject;
			}).gameObject;
			// The book panel starts hidden; the book test expects pressing a book to activate it.
			b.iner.SetActive(false);
		});
		// One frame runs so that the shelf is set up before the test reads it.
		Engine.Frame();
		return books;
	}

	[Fact]
	public void homeSwitchesTurnMusicAndSoundOffAndOn() {
		// Music is switched on before HomeControl is built, so the button should start as
		// home_musicON.
		UserData.getInstance().MusicSound = 1;
		HomeControl home = Scene.build<HomeControl>("home");
		Engine.Frame();
		Assert.Equal("home_musicON", sprite(home.buttonSoundMusic));
		Assert.True(Scene.sound().isPlaying);
		// The background track is one of bg1 to bg8, and the audio clip's name must match the
		// chosen number.
		Assert.InRange(ItselfAudio.bgNum, 1, 8);
		Assert.Equal("bg" + ItselfAudio.bgNum, Scene.sound().clip.name);
		Scene.press(home.buttonSoundMusic, home.gameObject, "onSoundMusic");
		// The toggle is persisted under "musicSound" as 0 when off.
		Assert.Equal(0, PlayerPrefs.GetInt("musicSound"));
		Assert.Equal("home_musicOFF", sprite(home.buttonSoundMusic));
		Assert.False(Scene.sound().isPlaying);
		Scene.press(home.buttonSoundMusic, home.gameObject, "onSoundMusic");
		Assert.True(Scene.sound().isPlaying);
		Scene.press(home.buttonSoundEffect, home.gameObject, "onSoundEffect");
		Assert.Equal(0, PlayerPrefs.GetInt("effectSound"));
		Assert.Equal("home_effectOFF", sprite(home.buttonSoundEffect));
		// With effects off, onPen must not add "button" to the played sounds; after effects are
		// back on, it must be the last sound played.
		Scene.press(home.buttonDraw, home.gameObject, "onPen");
		Assert.DoesNotContain("button", Scene.played());
		Scene.press(home.buttonSoundEffect, home.gameObject, "onSoundEffect");
		Assert.Equal("home_effectON", sprite(home.buttonSoundEffect));
		Scene.press(home.buttonDraw, home.gameObject, "onPen");
		Assert.Equal("button", Scene.played().Last());
	}

	[Fact]
	public void homeOpensTheGamesCallsTheAppsBackAndShowsTheQQGroupItAnswers() {
		// Scene.fresh clears PROGRAM_QQ, so it is set here before HomeControl is built. The QQ
		// panel should show this number.
		Environment.SetEnvironmentVariable("PROGRAM_QQ", "123456");
		HomeControl home = Scene.build<HomeControl>("home");
		Engine.Frame();
		Assert.True(Scene.called("UTAshowQQqun", "home"));
		Assert.True(home.qq.activeSelf);
		Assert.Equal("123456", text(home.qq.transform.FindChild("num").gameObject));
		// An answer of "0" is expected to hide the QQ panel.
		home.SendMessage("getQQ", "0");
		Assert.False(home.qq.activeSelf);
		// Scene.obj makes a fresh "back" button; press wires it to onBack, and onBack should call
		// UTAopenBack with an empty argument.
		Scene.press(Scene.obj("back"), home.gameObject, "onBack");
		Assert.True(Scene.called("UTAopenBack", ""));
		Scene.press(home.buttonColor, home.gameObject, "onColor");
		// The level name only changes after a frame.
		Engine.Frame();
		Assert.Equal("selectColor", Application.loadedLevelName);
		// Loading selectColor removed home, so it is built again before onPen is tested.
		home = Scene.build<HomeControl>("home");
		Engine.Frame();
		Scene.press(home.buttonDraw, home.gameObject, "onPen");
		Engine.Frame();
		Assert.Equal("drawGame", Application.loadedLevelName);
	}

	[Fact]
	public void shelfSlidesBetweenItsTwoPagesWithTheScreenLocked() {
		PanelBooks books = shelf();
		Assert.Equal("1/2", text(books.num));
		Assert.False(books.buttonL.GetComponent<tk2dButton>().enabled);
		Scene.press(books.buttonR, books.gameObject, "onR");
		Assert.True(LockScreen.getInstance().isLocking());
		// The slide takes 13 frames. A page is 6.4 units wide, the same as the locker's collider,
		// so after the slide panel1 sits at -6.4 and panel2 at 0.
		Scene.frames(13);
		Assert.False(LockScreen.getInstance().isLocking());
		Assert.Equal(-6.4f, books.panel1.transform.localPosition.x, 4);
		Assert.Equal(0, books.panel2.transform.localPosition.x, 4);
		Assert.Equal("2/2", text(books.num));
		Assert.False(books.buttonR.GetComponent<tk2dButton>().enabled);
		Assert.True(books.buttonL.GetComponent<tk2dButton>().enabled);
		Scene.press(books.buttonL, books.gameObject, "onL");
		Scene.frames(13);
		Assert.Equal("1/2", text(books.num));
		Assert.Equal(6.4f, books.panel2.transform.localPosition.x, 4);
		// Escape on the shelf is expected to load home.
		Scene.key(KeyCode.Escape);
		Assert.Equal("home", Application.loadedLevelName);
	}

	[Fact]
	public void bookOpensOverTheShelfWithItsPicturesAndAPictureStartsTheColouringGame() {
		PanelBooks books = shelf();
		PanelIner iner = books.iner.GetComponent<PanelIner>();
		Scene.press(books.book2, books.gameObject, "on2");
		Assert.True(books.iner.activeSelf);
		Assert.True(LockScreen.getInstance().isLocking());
		// The book opens over 12 frames. Afterwards keyMonitor's receiver is the book panel, so
		// Escape goes to it and not to the shelf.
		Scene.frames(12);
		Assert.False(LockScreen.getInstance().isLocking());
		Assert.Same(books.iner, keyMonitor.getInstance().CurrentReceiver);
		Assert.True(iner.mask.activeSelf);
		// pic[7] is the eighth picture and should show "x8". The title and background sprites
		// carry book 2's number.
		Assert.Equal(new[] { "title2", "coloring_sbg2", "x8" }, new[] { sprite(iner.title), sprite(iner.bg), sprite(iner.pic[7]) });
		Assert.Same(iner.car, iner.pic[7].GetComponent<tk2dSprite>().Collection);
		Scene.press(iner.buttonR, books.iner, "onR");
		Scene.frames(13);
		Assert.Equal("2/2", text(iner.num));
		// Escape closes the book and hands the receiver back to the shelf.
		Scene.key(KeyCode.Escape);
		Scene.frames(12);
		Assert.False(books.iner.activeSelf);
		Assert.Same(books.gameObject, keyMonitor.getInstance().CurrentReceiver);
		Scene.press(books.book2, books.gameObject, "on2");
		Scene.frames(12);
		// Opening the book again should reset it to its first page.
		Assert.Equal("1/2", text(iner.num));
		// pic[2] is wired to on3, so book 2 should set Exchange to "cars" with id 3 before loading
		// colorGame.
		Scene.press(iner.pic[2], books.iner, "on3");
		Engine.Frame();
		Assert.Equal("cars", Exchange.name);
		Assert.Equal(3, Exchange.id);
		Assert.Equal("colorGame", Application.loadedLevelName);
	}

	[Fact]
	public void backKeySendsEscapeToTheCurrentReceiverUnlessTheScreenIsLocked() {
		Scene.build<HomeControl>("home");
		Engine.Frame();
		// After this first press (KeyCode.A), the assertion expects exactly one UTAshowExitAD
		// call. The locked Escape below must not add a second one.
		Scene.key(KeyCode.A);
		Assert.Single(AndroidApp.calls, c => c[0] == "UTAshowExitAD");
		LockScreen.getInstance().lockAll();
		Scene.key(KeyCode.Escape);
		Assert.Single(AndroidApp.calls, c => c[0] == "UTAshowExitAD");
		LockScreen.getInstance().unlockAll();
		Scene.key(KeyCode.Escape);
		Assert.Equal(2, AndroidApp.calls.Count(c => c[0] == "UTAshowExitAD"));
	}

	[Fact]
	public void buttonPressDoesNothingWhileTheScreenIsLockedAndActsOnceUnlocked() {
		HomeControl home = Scene.build<HomeControl>("home");
		Engine.Frame();
		LockScreen.getInstance().lockAll();
		Scene.press(home.buttonColor, home.gameObject, "onColor");
		Engine.Frame();
		// "test" is the level Scene.fresh loads, so this name shows the locked press changed
		// nothing.
		Assert.Equal("test", Application.loadedLevelName);
		LockScreen.getInstance().unlockAll();
		Scene.press(home.buttonColor, home.gameObject, "onColor");
		Engine.Frame();
		Assert.Equal("selectColor", Application.loadedLevelName);
	}

	[Fact]
	public void levelScoresAndStarsAreKeptAsJoinedStringsAndReadBack() {
		// Scores run -1, 9, 19 … 889 and stars cycle 0 to 3. With a score of -1, level 1 reads as
		// not open, while levels 2 and 91 do.
		int[] scores = Enumerable.Range(0, 90).Select(i => i * 10 - 1).ToArray();
		int[] stars = Enumerable.Range(0, 90).Select(i => i % 4).ToArray();
		UserData.getInstance().LevelScoreArray = scores;
		UserData.getInstance().LevelStarArray = stars;
		// Scores are stored under "levelScore" joined by "|", for example "-1|9|19…".
		Assert.Equal(string.Join("|", scores), PlayerPrefs.GetString("levelScore"));
		Assert.Equal(scores, UserData.getInstance().LevelScoreArray);
		Assert.Equal(stars, UserData.getInstance().LevelStarArray);
		Assert.False(UserData.getInstance().isOpenLevel(1));
		Assert.True(UserData.getInstance().isOpenLevel(2));
		Assert.True(UserData.getInstance().isOpenLevel(91));
	}

	[Fact]
	public void persistentObjectsStayThroughALevelLoadWhileTheRestAndItsListenersGo() {
		// colorGame builds "base" with currentColor blue.
		PanelBan ban = Scene.colorGame("cars", 1, Scene.mask(0, 0, 10, 10)).panel_ban.GetComponent<PanelBan>();
		Application.LoadLevel("home");
		Engine.Frame();
		Assert.Null(GameObject.Find("base"));
		Assert.All(new[] { "Itself", "ItselfMask", "ItselfKeyMonitor", "PreLoad", "ItselfAudio" }, n => Assert.NotNull(GameObject.Find(n)));
		// base was destroyed by the load, so the broadcast red must not reach its listener and ban
		// keeps blue.
		Messenger.Broadcast<Color>("color", Color.red);
		Assert.Equal(Color.blue, ban.currentColor);
	}

	[Fact]
	public void screenRatiosScaleForWiderAndNarrowerScreensAndSortOrderSetsTheParticles() {
		try {
			Screen.SetResolution(1280, 960, true);
			// 1280x960 is expected to give (1, 0.5) and an overall factor of 0.5; 640x1280 is
			// expected to give (0.75, 1) and 0.75.
			Assert.Equal(new Vector2(1, 0.5f), UIadaptation.getXY());
			Assert.Equal(0.5f, UIadaptation.getOnly());
			Screen.SetResolution(640, 1280, true);
			Assert.Equal(new Vector2(0.75f, 1), UIadaptation.getXY());
			Assert.Equal(0.75f, UIadaptation.getOnly());
		} finally {
			// The resolution goes back to 640x960 even when an assertion fails, so later tests see
			// the usual screen.
			Screen.SetResolution(640, 960, true);
		}
		SortOrder order = Scene.build<SortOrder>("particles", null, s => s.sortOrder = 5);
		// The ParticleRenderer is added after build, and the frame then lets SortOrder copy 5 into
		// it.
		order.gameObject.AddComponent<ParticleRenderer>();
		Engine.Frame();
		Assert.Equal(5, order.GetComponent<ParticleRenderer>().sortingOrder);
	}
}
