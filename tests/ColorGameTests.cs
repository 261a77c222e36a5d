/*
 * xUnit tests that drive the colouring game through scene helpers and check which piece a tap
 * fills and how, the palette and pen panels, stamp mode, the eraser and the back button. Each test
 * starts from a 512 by 384 picture with two masks, the first covering x 0 to 299 over the full
 * height and the second x 200 to 399, y 100 to 199, so a pixel can lie in one, both or neither.
 * Taps are given as canvas pixels through Scene.at or as world points, and panel animations are
 * waited out with Scene.frames.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ColorGameTests {
	static readonly Color green = new Color(0, 1, 0);
	PanelTop top;
	PanelBan ban;

	/// <summary>
	/// xUnit makes a new instance for each test, so this runs before every test: Scene.fresh resets
	/// the scene, then the colouring scene is built anew.
	/// </summary>
	public ColorGameTests() {
		Scene.fresh();
		top = Scene.colorGame("cars", 2, Scene.mask(0, 0, 300, 384), Scene.mask(200, 100, 200, 100));
		ban = top.panel_ban.GetComponent<PanelBan>();
	}

	static Material material(GameObject go) {
		return go.GetComponent<SpriteRenderer>().material;
	}

	static string sprite(GameObject go) {
		return go.GetComponent<tk2dSprite>().CurrentSprite.name;
	}

	[Fact]
	public void pictureOpensWithAPieceForEachMaskAndItsTapRectangle() {
		Assert.Equal(new[] { "1", "2" }, new[] { ban.piece[0].name, ban.piece[1].name });
		// Only two masks were given, so the slots past the second stay empty.
		Assert.Null(ban.piece[2]);
		Assert.Same(ban.transform, ban.piece[1].transform.parent);
		Texture2D mask = (Texture2D)material(ban.piece[1]).GetTexture("_Mask2");
		// (250, 150) is inside the second mask's rectangle; (250, 250) is above it, where the mask
		// is transparent.
		Assert.Equal(Color.white, mask.GetPixel(250, 150));
		Assert.Equal(0, mask.GetPixel(250, 250).a);
		Assert.Equal("Blank", ban.bg.name);
		Assert.Equal(512, ban.bg.GetComponent<SpriteRenderer>().sprite.texture.width);
		Assert.Same(ban.car, ban.baseBG.GetComponent<tk2dSprite>().Collection);
		Assert.Equal("x2", sprite(ban.baseBG));
		// r is the picture's world rectangle: 5.12 by 3.84 units for 512 by 384 pixels, so 100
		// pixels per unit, centred on the origin.
		Assert.Equal(new Rect(-2.56f, -1.92f, 5.12f, 3.84f), ban.r);
	}

	[Fact]
	public void tapFillsTheRegionUnderItWithTheCrayonAndPutsAStar() {
		// Pixel (350, 150) lies only in the second mask, so piece[1] takes the colour and the
		// crayon texture t while piece[0] keeps its default colour.
		Scene.tap(Scene.at(350, 150));
		Assert.Equal(Color.blue, material(ban.piece[1]).GetColor("_Color"));
		Assert.Same(ban.t, material(ban.piece[1]).GetTexture("_MainTex"));
		Assert.Equal(new Color(), material(ban.piece[0]).GetColor("_Color"));
		// The star sits at the tap in world units: x = -2.56 + 350 / 100 = 0.94, y = -1.92 + 150 /
		// 100 = -0.42; == is used because Vector3 equality allows a tiny error.
		Assert.True(new Vector3(0.94f, -0.42f, -3) == GameObject.Find("star(Clone)").transform.position);
		Assert.Equal(new[] { "touch" }, Scene.played());
	}

	[Fact]
	public void tapFindsTheFirstPieceUnderItsPixelElseTheBackgroundAndNothingOutsideOrWhilePaused() {
		// (250, 150) is in both masks and the first piece in order wins; (350, 250) is in neither,
		// so the background fills.
		Scene.tap(Scene.at(250, 150));
		Assert.Equal(Color.blue, material(ban.piece[0]).GetColor("_Color"));
		Assert.Equal(new Color(), material(ban.piece[1]).GetColor("_Color"));
		Scene.tap(Scene.at(350, 250));
		Assert.Equal(Color.blue, material(ban.bg).GetColor("_Color"));
		Assert.Equal(new Color(), material(ban.piece[1]).GetColor("_Color"));
		// A tap while paused, and one at world y 3, above the picture's top edge at 1.92, fill
		// nothing and play nothing, so only the first two taps were heard.
		Messenger.Broadcast<bool>("pause", true);
		Scene.tap(Scene.at(350, 150));
		Messenger.Broadcast<bool>("pause", false);
		Scene.tap(new Vector2(0, 3));
		Assert.Equal(new Color(), material(ban.piece[1]).GetColor("_Color"));
		Assert.Equal(2, Scene.played().Length);
	}

	[Fact]
	public void tapOnTheTopRowOrRightColumnOfAScaledPictureFillsThePieceUnderIt() {
		// Rebuilt at 768 by 1024 with masks one pixel thick along the top row and the right
		// column; taps 0.001 units inside r's top and right edges must land on that last row or
		// column.
		Scene.fresh();
		try {
			Screen.SetResolution(768, 1024, true);
			ban = Scene.colorGame("dogs", 2, Scene.mask(0, 383, 512, 1), Scene.mask(511, 0, 1, 383)).panel_ban.GetComponent<PanelBan>();
			Scene.tap(new Vector2(0, ban.r.y + ban.r.height - 0.001f));
			Assert.Equal(Color.blue, material(ban.piece[0]).GetColor("_Color"));
			Scene.tap(new Vector2(ban.r.x + ban.r.width - 0.001f, 0));
			Assert.Equal(Color.blue, material(ban.piece[1]).GetColor("_Color"));
		} finally {
			// Screen is static, so the default 640 by 960 is put back even when an assertion
			// fails.
			Screen.SetResolution(640, 960, true);
		}
	}

	[Fact]
	public void paletteColourAndPensColourTheFillAndThePaletteOpensAndClosesWithPauseLockAndBackKey() {
		PanelDown down = top.panel_downColor.GetComponent<PanelDown>();
		// Opening the palette locks the screen, shows its box and routes the back key to the
		// palette; the lock lifts after 12 frames.
		Scene.press(down.colorButton, down.gameObject, "onShowColor");
		Assert.True(LockScreen.getInstance().isLocking());
		Assert.True(down.box.activeSelf);
		Assert.Same(down.gameObject, keyMonitor.getInstance().CurrentReceiver);
		Scene.frames(12);
		Assert.False(LockScreen.getInstance().isLocking());
		// A tap while the palette is open leaves the piece uncoloured.
		Scene.tap(Scene.at(350, 150));
		Assert.Equal(new Color(), material(ban.piece[1]).GetColor("_Color"));
		// Setting the swatch's ge child to green before the press makes green the top pen icon's
		// colour, the first pen's, and the next fill's.
		down.button[3].transform.FindChild("ge").GetComponent<tk2dSprite>().color = green;
		Scene.press(down.button[3]);
		Assert.Equal(green, top.penColorDown.GetComponent<tk2dSprite>().color);
		Assert.Equal(green, down.pen1.transform.FindChild("p").GetComponent<tk2dSprite>().color);
		// After 12 frames the palette closes and the back key returns to the top panel.
		Scene.frames(12);
		Assert.False(down.box.activeSelf);
		Assert.Same(top.gameObject, keyMonitor.getInstance().CurrentReceiver);
		Scene.tap(Scene.at(350, 150));
		Assert.Equal(green, material(ban.piece[1]).GetColor("_Color"));
		// Pen 3 takes its p child's colour for later fills, its local y is checked to four places,
		// and the selection marker moves onto it.
		down.pen3.transform.FindChild("p").GetComponent<tk2dSprite>().color = Color.red;
		Scene.press(down.pen3);
		Assert.Equal(0.31f, down.pen3.transform.localPosition.y + 0.3650267f, 4);
		Assert.Equal(down.pen3.transform.position, down.selectPen.transform.position);
		Scene.tap(Scene.at(350, 150));
		Assert.Equal(Color.red, material(ban.piece[1]).GetColor("_Color"));
		// Once the palette has opened, Escape closes it as the button does.
		Scene.press(down.colorButton, down.gameObject, "onShowColor");
		Scene.frames(12);
		Scene.key(KeyCode.Escape);
		Scene.frames(12);
		Assert.False(down.box.activeSelf);
	}

	[Fact]
	public void penPanelChoosesPenOrCrayonForFillIconAndPalette() {
		// The pen panel opens offering the crayon; choosing pen sets currentPt to Default, which
		// colorPenTye defines as the same value as Pen, and swaps the pen icons.
		Scene.press(top.buttonPen, top.gameObject, "onPen");
		Scene.frames(12);
		PanelPen pen = GameObject.Find("panel_pen(Clone)").GetComponent<PanelPen>();
		Assert.True(pen.buttonSelectCrayon.activeSelf);
		Assert.False(pen.buttonSelectPen.activeSelf);
		Scene.press(pen.buttonPen, pen.gameObject, "onPen");
		Assert.Equal(colorPenTye.Default, ban.currentPt);
		Assert.Equal("coloring_lbbic", sprite(top.penColorUp));
		Assert.Equal("coloring_suyd", sprite(top.panel_downColor.GetComponent<PanelDown>().pen4));
		Scene.frames(12);
		Assert.Null(GameObject.Find("panel_pen(Clone)"));
		Assert.Same(top.gameObject, keyMonitor.getInstance().CurrentReceiver);
		Scene.tap(Scene.at(350, 150));
		Assert.Equal(Color.blue, material(ban.piece[1]).GetColor("_Color"));
		// A pen fill sets only the colour; unlike the crayon fill it leaves _MainTex empty.
		Assert.Null(material(ban.piece[1]).GetTexture("_MainTex"));
	}

	[Fact]
	public void stampModePutsTheChosenStampAtTheTapAndPenReturnsToColouring() {
		// Stamp mode locks the screen for 8 frames.
		Scene.press(top.buttonPic, top.gameObject, "onPic");
		Assert.True(LockScreen.getInstance().isLocking());
		Scene.frames(8);
		Assert.False(LockScreen.getInstance().isLocking());
		PanelDownPic pics = top.panel_downPic.GetComponent<PanelDownPic>();
		// The press copies pen2's p sprite into top.pic.
		pics.pen2.transform.FindChild("p").GetComponent<tk2dSprite>().SetSprite("stamp_5");
		Scene.press(pics.pen2);
		Assert.Equal("stamp_5", sprite(top.pic));
		// In stamp mode the tap makes a stamp under ban at the tap point instead of filling
		// piece[1].
		Scene.tap(Scene.at(350, 150));
		GameObject stamp = GameObject.Find("stamp(Clone)");
		Assert.Equal("stamp_5", sprite(stamp));
		Assert.Same(ban.transform, stamp.transform.parent);
		Assert.True((Vector3)Scene.at(350, 150) == stamp.transform.position);
		Assert.Equal(new Color(), material(ban.piece[1]).GetColor("_Color"));
		// Opening the pen panel and closing it with Escape puts taps back to filling, while the
		// one stamp stays in picList.
		Scene.press(top.buttonPen, top.gameObject, "onPen");
		Scene.frames(12);
		Scene.key(KeyCode.Escape);
		Scene.frames(12);
		Scene.tap(Scene.at(350, 150));
		Assert.Equal(Color.blue, material(ban.piece[1]).GetColor("_Color"));
		Assert.Single(ban.picList);
	}

	[Fact]
	public void eraserTakesTheStampsOffElseClearsEveryColour() {
		// The first tap fills piece[1]; (450, 300) is outside both masks and fills the background;
		// paint type 1 makes the third tap lay a stamp.
		Scene.tap(Scene.at(350, 150));
		Scene.tap(Scene.at(450, 300));
		ban.SendMessage("onChangePaintType", 1);
		Scene.tap(Scene.at(100, 100));
		GameObject stamp = ban.picList[0];
		// While stamps exist the eraser only removes them, gone after the next frame; == is used
		// since a destroyed object equals null only through Object's == operator.
		Scene.press(top.buttonEaser, top.gameObject, "onEaser");
		Engine.Frame();
		Assert.True(stamp == null);
		Assert.Empty(ban.picList);
		Assert.Equal(Color.blue, material(ban.piece[1]).GetColor("_Color"));
		// With no stamps left the eraser whitens each piece and the background and drops the
		// background's texture.
		Scene.press(top.buttonEaser, top.gameObject, "onEaser");
		Assert.Equal(Color.white, material(ban.piece[1]).GetColor("_Color"));
		Assert.Equal(Color.white, material(ban.bg).GetColor("_Color"));
		Assert.Null(material(ban.bg).GetTexture("_MainTex"));
		Scene.fresh();
		// Thirty strips 17 pixels wide: the tap at x 493 lies in the last, piece[29], which the
		// eraser must reach too.
		top = Scene.colorGame("kids", 3, Enumerable.Range(0, 30).Select(i => Scene.mask(i * 17, 0, 17, 384)).ToArray());
		ban = top.panel_ban.GetComponent<PanelBan>();
		Scene.tap(Scene.at(29 * 17, 100));
		Scene.press(top.buttonEaser, top.gameObject, "onEaser");
		Assert.Equal(Color.white, material(ban.piece[29]).GetColor("_Color"));
	}

	[Fact]
	public void firstBackOpensTheShareToSaveAndABackAfterASaveGoesToTheShelf() {
		// The first back opens the share panel with shareCreateBy 1; a second back loads
		// selectColor, which Application applies only at the end of a frame.
		Scene.press(top.buttonBack, top.gameObject, "onBack");
		Engine.Frame();
		Assert.NotNull(GameObject.Find("panel_share(Clone)"));
		Assert.Equal(1, Exchange.shareCreateBy);
		Scene.press(top.buttonBack, top.gameObject, "onBack");
		Engine.Frame();
		Assert.Equal("selectColor", Application.loadedLevelName);
	}
}
