using UnityEngine;
using Xunit;

public class DrawGameTests {
	public DrawGameTests() {
		Scene.fresh();
	}

	[Fact]
	public void strokeThroughPainterPaintsAlongItInTheChosenColour() {
		Painter painter = Scene.canvas();
		GameObject.Find("panel_ban").SendMessage("calc");
		Engine.Frame();
		Color green = new Color(0, 1, 0);
		Messenger.Broadcast<PenType, Color, Color>("changeDrawPen", PenType.Single, green, Color.white);
		Scene.stroke(new Vector2(-1, 0), new Vector2(0, 0), new Vector2(1, 0));
		for (float x = -1; x <= 1; x += 0.25f) {
			Assert.Equal(green, Scene.pixel(painter, x, 0));
			Assert.Equal(green, Scene.pixel(painter, x, 0.05f));
		}
		Assert.Equal(0, Scene.pixel(painter, 0, 0.3f).a);
		Assert.Equal(0, Scene.pixel(painter, 1.5f, 0).a);
		Assert.Equal(0, Scene.pixel(painter, -2, -1).a);
	}
}
