/*
 * xUnit tests of the drawing game: each builds a scene with Scene.drawGame or a bare Painter,
 * chooses pens, stamps and backgrounds through panels or the changeDrawPen and pic messages,
 * strokes with the mouse and reads pixels of Painter's canvas texture. The canvas is 512 by 384
 * pixels over the world rectangle from (-2.56, -1.92) to (2.56, 1.92), so world (0, 0) is pixel
 * (256, 192) and one unit is 100 pixels. Panels are opened by their buttons and given 12 frames to
 * finish before use.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class DrawGameTests {
	static readonly Color blue = new Color(0, 0, 1), green = new Color(0, 1, 0);

	/// <summary>
	/// A new instance runs for each test, so every test starts from a fresh scene.
	/// </summary>
	public DrawGameTests() {
		Scene.fresh();
	}

	static string sprite(GameObject go) {
		return go.GetComponent<tk2dSprite>().CurrentSprite.name;
	}

	static Texture2D canvas() {
		return GameObject.Find("paint").GetComponent<Painter>().baseTX;
	}

	static Color pixel(int x, int y) {
		return canvas().GetPixel(x, y);
	}

	/// <summary>
	/// Reads the named PanelTopDraw field by reflection and sends the message made by replacing
	/// button with on, so buttonPen sends onPen; after 12 frames it returns the component on the
	/// panel's clone.
	/// </summary>
	static T open<T>(PanelTopDraw top, string button, string name) where T : Component {
		Scene.press((GameObject)typeof(PanelTopDraw).GetField(button).GetValue(top), top.gameObject, button.Replace("button", "on"));
		Scene.frames(12);
		return GameObject.Find(name + "(Clone)").GetComponent<T>();
	}

	[Fact]
	public void strokeThroughPainterPaintsAlongItInTheChosenColour() {
		Painter painter = Scene.canvas();
		// As in the drawing scene, calc is sent and a frame run before the first stroke.
		GameObject.Find("panel_ban").SendMessage("calc");
		Engine.Frame();
		Messenger.Broadcast<PenType, Color, Color>("changeDrawPen", PenType.Single, green, Color.white);
		Scene.stroke(new Vector2(-1, 0), new Vector2(0, 0), new Vector2(1, 0));
		// Every quarter unit along the stroke, on it and 5 pixels above, is green; 30 pixels
		// above, past the end at x 1.5 and far below stay clear.
		for (float x = -1; x <= 1; x += 0.25f) {
			Assert.Equal(green, Scene.pixel(painter, x, 0));
			Assert.Equal(green, Scene.pixel(painter, x, 0.05f));
		}
		Assert.Equal(0, Scene.pixel(painter, 0, 0.3f).a);
		Assert.Equal(0, Scene.pixel(painter, 1.5f, 0).a);
		Assert.Equal(0, Scene.pixel(painter, -2, -1).a);
	}

	[Fact]
	public void penPanelChoosesThePenAndColourThatPainterPaints() {
		PanelTopDraw top = Scene.drawGame();
		Exchange.penPer = 0.2f;
		PanelDrawPen pen = open<PanelDrawPen>(top, "buttonPen", "panel_drawPen");
		// On the double page button[2]'s p child gives the inner colour and p2 the outer; the
		// choice is saved as 3 with both colours and the top icons show them.
		Scene.press(pen.buttonDouble, pen.gameObject, "onDouble");
		pen.button[2].transform.FindChild("p").GetComponent<tk2dSprite>().color = blue;
		pen.button[2].transform.FindChild("p2").GetComponent<tk2dSprite>().color = Color.yellow;
		Scene.press(pen.button[2]);
		Assert.Equal(3, Exchange.drawSaveColorDouble);
		Assert.Equal(blue, Exchange.drawSaveColorDoubleCIner);
		Assert.Equal(Color.yellow, Exchange.drawSaveColorDoubleCOuter);
		Assert.Equal("draw_ssic", sprite(top.penColorUp));
		Assert.Equal(Color.yellow, top.penColorDown.GetComponent<tk2dSprite>().color);
		Assert.Equal(blue, top.penColorDown2.GetComponent<tk2dSprite>().color);
		Scene.frames(12);
		// A double stroke along row 192: blue at the centre, yellow 6 pixels up, nothing at 10.
		Scene.stroke(new Vector2(-1, 0), new Vector2(1, 0));
		Assert.Equal(blue, pixel(256, 192));
		Assert.Equal(Color.yellow, pixel(256, 198));
		Assert.Equal(0, pixel(256, 202).a);
	}

	[Fact]
	public void sliderSetsThePenSizeThatPainterStrokes() {
		PanelTopDraw top = Scene.drawGame();
		Exchange.penPer = 0.2f;
		PanelDrawPen pen = open<PanelDrawPen>(top, "buttonPen", "panel_drawPen");
		// The knob is dragged to world x 3, beyond its track: penPer stops at 1 and the knob at
		// local x 0.963.
		Scene.mouse(pen.slider.transform.position);
		Engine.Press(KeyCode.Mouse0);
		Engine.Frame();
		Scene.mouse(new Vector2(3, 0));
		Engine.Frame();
		Engine.Release(KeyCode.Mouse0);
		Engine.Frame();
		Assert.Equal(1, Exchange.penPer, 3);
		Assert.Equal(0.963f, pen.slider.transform.localPosition.x, 3);
		Scene.press(pen.buttonClose, pen.gameObject, "onClose");
		Scene.frames(12);
		// At full size the stroke reaches 16 pixels from its centre row but not 19.
		Scene.stroke(new Vector2(-1, 0), new Vector2(1, 0));
		Assert.NotEqual(0, pixel(256, 192 + 16).a);
		Assert.Equal(0, pixel(256, 192 + 19).a);
	}

	[Fact]
	public void stampPanelChoosesTheStampThatATapPutsOnTheCanvas() {
		// A solid red 20 by 20 PNG is written as stamp_2 in the stamp folder under Scene.folder.
		Texture2D red = new Texture2D(20, 20);
		red.SetPixels(0, 0, 20, 20, Enumerable.Repeat(Color.red, 400).ToArray());
		PanelTopDraw top = Scene.drawGame();
		Directory.CreateDirectory(Path.Combine(Scene.folder, "stamp"));
		File.WriteAllBytes(Path.Combine(Scene.folder, "stamp", "stamp_2.png"), red.EncodeToPNG());
		PanelDrawPic pic = open<PanelDrawPic>(top, "buttonPic", "panel_pic");
		Assert.Equal("draw_xjd", sprite(pic.button[0]));
		// button[0] shows draw_xjd; pressing button[1] selects stamp_2 for top.pic.
		Scene.press(pic.button[1]);
		Assert.Equal("stamp_2", sprite(top.pic));
		Scene.frames(12);
		Assert.Null(GameObject.Find("panel_pic(Clone)"));
		// A click at world (1, 0.5), pixel (356, 242), paints red there and 9 pixels left and
		// down, but not 12 pixels up.
		Scene.mouse(new Vector2(1, 0.5f));
		Scene.key(KeyCode.Mouse0);
		Assert.Equal(Color.red, pixel(356, 242));
		Assert.Equal(Color.red, pixel(347, 233));
		Assert.Equal(0, pixel(356, 254).a);
		// A click at world y 3 is off the canvas: the count stays 400, the one 20 by 20 stamp.
		Scene.mouse(new Vector2(0, 3));
		Scene.key(KeyCode.Mouse0);
		Assert.Equal(400, canvas().GetPixels().Count(c => c.a > 0));
	}

	[Fact]
	public void eraserMakesTheStrokedPixelsTransparentAndKeepsThePenIcon() {
		PanelTopDraw top = Scene.drawGame();
		Scene.stroke(new Vector2(-1, 0), new Vector2(1, 0));
		Assert.NotEqual(0, pixel(256, 192).a);
		Scene.press(top.buttonEaser, top.gameObject, "onEaser");
		// The eraser's vertical stroke through x 0 clears pixel 256 of the row but not 200, and
		// the top pen icon keeps draw_qbic.
		Scene.stroke(new Vector2(0, -0.5f), new Vector2(0, 0.5f));
		Assert.Equal(0, pixel(256, 192).a);
		Assert.NotEqual(0, pixel(200, 192).a);
		Assert.Equal("draw_qbic", sprite(top.penColorUp));
	}

	[Fact]
	public void backgroundPanelShowsThePlainColourOrThePictureChosen() {
		PanelTopDraw top = Scene.drawGame();
		PanelDrawBG bg = open<PanelDrawBG>(top, "buttonBG", "panel_bg");
		bg.buttonPure[2].name = "c3";
		bg.buttonPure[2].GetComponent<tk2dSprite>().color = green;
		// A plain swatch shows the pure background in its colour and hides the picture one; on the
		// picture page a picture swatch does the reverse with its sprite.
		Scene.press(bg.buttonPure[2]);
		Assert.True(top.panel_pureBG.activeSelf);
		Assert.False(top.panel_staticBG.activeSelf);
		Assert.Equal(green, top.panel_pureBG.GetComponent<tk2dSprite>().color);
		Scene.frames(12);
		bg = open<PanelDrawBG>(top, "buttonBG", "panel_bg");
		Scene.press(bg.buttonBGTop, bg.gameObject, "onButtonBGTop");
		bg.buttonBG[1].name = "b2";
		bg.buttonBG[1].GetComponent<tk2dSprite>().SetSprite("Background_2");
		Scene.press(bg.buttonBG[1]);
		Assert.True(top.panel_staticBG.activeSelf);
		Assert.False(top.panel_pureBG.activeSelf);
		Assert.Equal("Background_2", sprite(top.panel_staticBG));
	}

	[Fact]
	public void openPanelPausesPainterTakesTheBackKeyAndEscapeClosesIt() {
		PanelTopDraw top = Scene.drawGame();
		Scene.press(top.buttonPen, top.gameObject, "onPen");
		// One frame after opening, the pen panel holds the back key but its close button is still
		// hidden until 12 frames pass.
		Engine.Frame();
		PanelDrawPen pen = GameObject.Find("panel_drawPen(Clone)").GetComponent<PanelDrawPen>();
		Assert.False(pen.buttonClose.activeSelf);
		Assert.Same(pen.gameObject, keyMonitor.getInstance().CurrentReceiver);
		Scene.frames(12);
		Assert.True(pen.buttonClose.activeSelf);
		// While the panel is open a stroke at y 1, row 292, paints nothing.
		Scene.stroke(new Vector2(-1, 1), new Vector2(1, 1));
		Assert.Equal(0, pixel(256, 292).a);
		// Escape hands the back key to the top panel at once; the panel is gone 12 frames later.
		Scene.key(KeyCode.Escape);
		Assert.Same(top.gameObject, keyMonitor.getInstance().CurrentReceiver);
		Scene.frames(12);
		Assert.Null(GameObject.Find("panel_drawPen(Clone)"));
		// A changeDrawPen message changes what Painter paints but not Exchange's saved single
		// colour.
		Color saved = Exchange.drawSaveColorSingleC;
		Messenger.Broadcast<PenType, Color, Color>("changeDrawPen", PenType.Single, green, Color.white);
		Assert.Equal(saved, Exchange.drawSaveColorSingleC);
		Scene.stroke(new Vector2(-1, 1), new Vector2(1, 1));
		Assert.Equal(green, pixel(256, 292));
	}

	[Fact]
	public void firstBackOpensTheShareToSaveAndABackAfterASaveGoesHome() {
		PanelTopDraw top = Scene.drawGame();
		// The first back opens the share panel with shareCreateBy 2 and calls Android's
		// UTAclickButton with clickDrawButton and 1; the second loads home, whose load removes
		// panel_top.
		Scene.press(top.buttonBack, top.gameObject, "onBack");
		Engine.Frame();
		Assert.NotNull(GameObject.Find("panel_share(Clone)"));
		Assert.Equal(2, Exchange.shareCreateBy);
		Assert.True(Scene.called("UTAclickButton", "clickDrawButton", "1"));
		Scene.press(top.buttonBack, top.gameObject, "onBack");
		Engine.Frame();
		Assert.Equal("home", Application.loadedLevelName);
		Assert.Null(GameObject.Find("panel_top"));
	}

	[Fact]
	public void marksKeepAStrokeFromPaintingOverItselfUntilTheMouseIsUp() {
		Scene.drawGame();
		Messenger.Broadcast<PenType, Color, Color>("changeDrawPen", PenType.Double, blue, Color.yellow);
		// One stroke out along row 192 and back along row 198: each leg's outer ring would reach
		// the other's centre, yet both rows stay blue until the mouse is up; a new stroke along
		// 198 then paints 192 yellow.
		Scene.stroke(new Vector2(-1, 0), new Vector2(1, 0), new Vector2(1, 0.06f), new Vector2(-1, 0.06f));
		Assert.Equal(blue, pixel(256, 192));
		Assert.Equal(blue, pixel(256, 198));
		Scene.stroke(new Vector2(-1, 0.06f), new Vector2(1, 0.06f));
		Assert.Equal(Color.yellow, pixel(256, 192));
	}

	[Fact]
	public void lightPenPaintsAWhiteCoreInFadingRings() {
		Scene.drawGame();
		Messenger.Broadcast<PenType, Color, Color>("changeDrawPen", PenType.Light, blue, Color.white);
		Scene.stroke(new Vector2(-1, 0), new Vector2(1, 0));
		// The light pen gives white on the centre row, the colour 2 pixels out, then alpha 0.7,
		// 0.5, 0.3, 0.2 and 0 at 4, 6, 8, 10 and 12 pixels.
		Assert.Equal(Color.white, pixel(256, 192));
		Assert.Equal(blue, pixel(256, 194));
		Assert.Equal(new[] { 0.7f, 0.5f, 0.3f, 0.2f, 0 }, new[] { 196, 198, 200, 202, 204 }.Select(y => pixel(256, y).a));
	}

	[Fact]
	public void multiCrayonPaintsPartOfTheStrokeAndRainbowChangesColourEachMove() {
		Scene.drawGame();
		Messenger.Broadcast<PenType, Color, Color>("changeDrawPen", PenType.Single2, blue, Color.white);
		Scene.stroke(new Vector2(-1, 0), new Vector2(1, 0));
		// The block is 200 by 9 pixels from (156, 188), 1800 in all; the multi crayon must paint
		// between 360 and 1620 of them, a fifth to nine tenths, all blue.
		Color[] block = canvas().GetPixels(156, 188, 200, 9);
		Assert.InRange(block.Count(c => c.a > 0), 360, 1620);
		Assert.All(block.Where(c => c.a > 0), c => Assert.Equal(blue, c));
		Messenger.Broadcast<PenType, Color, Color>("changeDrawPen", PenType.Color, Color.white, Color.white);
		// The rainbow colour differs between moves on row 292: pixel 206 lies in the first move,
		// 306 in the second.
		Scene.stroke(new Vector2(-1, 1), new Vector2(0, 1), new Vector2(1, 1));
		Assert.Equal(new Color(1, 69f / 255, 0), pixel(206, 292));
		Assert.Equal(new Color(1, 1, 0), pixel(306, 292));
	}

	[Fact]
	public void strokesAreClampedAtTheCanvasEdgesAndStampsCrossingTheFarEdgesAreRefused() {
		Scene.drawGame();
		Messenger.Broadcast<PenType, Color, Color>("changeDrawPen", PenType.Single, blue, Color.white);
		// A stroke past the right edge and then below the bottom is clamped to column 511, down to
		// row 0.
		Scene.stroke(new Vector2(2, 0), new Vector2(4, 0), new Vector2(4, -3));
		Assert.Equal(blue, pixel(511, 192));
		Assert.Equal(blue, pixel(511, 0));
		// stamp_1 at (2.5, 1.5), pixel (506, 342), would cross the far edges and is refused,
		// leaving no white pixel; near the lower left corner it is accepted and covers pixels 0 to
		// 63 each way.
		Messenger.Broadcast<string>("pic", "stamp_1");
		Scene.mouse(new Vector2(2.5f, 1.5f));
		Scene.key(KeyCode.Mouse0);
		Assert.Equal(0, canvas().GetPixels().Count(c => c == Color.white));
		Scene.mouse(new Vector2(-2.5f, -1.8f));
		Scene.key(KeyCode.Mouse0);
		Assert.Equal(Color.white, pixel(0, 0));
		Assert.Equal(Color.white, pixel(63, 63));
		Assert.Equal(0, pixel(64, 64).a);
	}
}
