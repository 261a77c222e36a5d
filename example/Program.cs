// The start: does the engine's part for the drawing game. It builds the canvas objects as the drawGame scene holds them,
// runs PanelDraw's calc as PanelTopDraw does, paints strokes with the pens that the pen panel's changeDrawPen chooses,
// then writes the canvas to the PNG file it is given and prints how many pixels were painted.
using System;
using System.IO;
using UnityEngine;

public static class Example {
	static GameObject child(GameObject parent, string name, float x, float y) {
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		go.transform.localPosition = new Vector3(x, y, 0);
		return go;
	}

	// Mouse down at the first point, moves through the rest over frames, up at the end.
	static void stroke(params Vector2[] points) {
		for (int i = 0; i < points.Length; i++) {
			Vector3 p = Camera.main.WorldToScreenPoint(points[i]);
			Engine.MoveMouse(p.x, p.y);
			if (i == 0) {
				Engine.Press(KeyCode.Mouse0);
			}
			Engine.Frame();
		}
		Engine.Release(KeyCode.Mouse0);
		Engine.Frame();
	}

	public static int Main(string[] args) {
		if (args.Length != 1) {
			Console.Error.WriteLine("usage: example <canvas.png>");
			return 2;
		}
		GameObject panelBan = new GameObject("panel_ban");
		PanelDraw draw = panelBan.AddComponent<PanelDraw>();
		draw.p1 = child(panelBan, "p1", -2.56f, 1.92f);
		draw.p2 = child(panelBan, "p2", 2.56f, 1.92f);
		draw.p3 = child(panelBan, "p3", -2.56f, -1.92f);
		draw.p4 = child(panelBan, "p4", 2.56f, -1.92f);
		draw.baseBG = child(panelBan, "base", 0, 0);
		draw.paint = new GameObject("paint");
		Painter painter = draw.paint.AddComponent<Painter>();
		painter.p1 = draw.p1;
		painter.p3 = draw.p3;
		painter.p4 = draw.p4;
		painter.bg = child(draw.paint, "bg", 0, 0);
		painter.bg.AddComponent<SpriteRenderer>().sprite = Sprite.Create(new Texture2D(512, 384), new Rect(0, 0, 512, 384), new Vector2(0.5f, 0.5f));
		panelBan.SendMessage("calc");
		Engine.Frame();

		Messenger.Broadcast<PenType, Color, Color>("changeDrawPen", PenType.Single, Color.red, Color.white);
		stroke(new Vector2(-2, 1.2f), new Vector2(-1, 1.4f), new Vector2(0, 1.2f), new Vector2(1, 1.4f), new Vector2(2, 1.2f));
		Messenger.Broadcast<float>("penR", 1f);
		Messenger.Broadcast<PenType, Color, Color>("changeDrawPen", PenType.Double, new Color(0, 0.6f, 0), Color.yellow);
		stroke(new Vector2(-2, 0), new Vector2(0, -0.5f), new Vector2(2, 0));
		Messenger.Broadcast<PenType, Color, Color>("changeDrawPen", PenType.Color, Color.white, Color.white);
		stroke(new Vector2(-2, -1.2f), new Vector2(-1, -1.4f), new Vector2(0, -1.2f), new Vector2(1, -1.4f), new Vector2(2, -1.2f));

		File.WriteAllBytes(args[0], painter.baseTX.EncodeToPNG());
		int painted = Array.FindAll(painter.baseTX.GetPixels(), c => c.a > 0).Length;
		Console.WriteLine("painted " + painted + " pixels into " + args[0]);
		return 0;
	}
}
