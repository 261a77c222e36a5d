using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Builds the objects that a scene would hold (scenes are not written) and drives the engine stand-in's frames.
static class Scene {
	/// <summary>
	/// Doubles as the flag that the persistent objects exist, so they are built only on the first
	/// call.
	/// </summary>
	static GameObject audio;
	public static string folder = Path.Combine(Path.GetTempPath(), "program-tests");

	// A new scene: the last test's objects go, the persistent objects (made once, as the first scene does) stay.
	public static void fresh() {
		if (audio == null) {
			persistent();
		}
		// Loading a level drops the last test's objects; the frame lets that happen before the
		// state below is reset.
		Application.LoadLevel("test");
		Engine.Frame();
		LockScreen.getInstance().unlockAll();
		AndroidApp.calls.Clear();
		sound().played.Clear();
		// Reset every time because the persistent objects carry this setting over from the
		// previous test.
		UserData.getInstance().EffectSound = 1;
		Directory.CreateDirectory(folder);
		// Resources and saves both resolve to the temp folder, so tests read back what they write;
		// the QQ setting is cleared for each test.
		Environment.SetEnvironmentVariable("PROGRAM_RESOURCES", folder);
		Environment.SetEnvironmentVariable("PROGRAM_SAVE_DIR", folder);
		Environment.SetEnvironmentVariable("PROGRAM_QQ", null);
	}

	static void persistent() {
		GameObject itself = new GameObject("Itself");
		itself.AddComponent<Itself>();
		// At z -5 the locker sits in front of the scene; its collider is 6.4 by 9.6 units, 0.1
		// deep.
		GameObject locker = obj("locker", itself, 0, 0, -5);
		locker.tag = "locker";
		locker.AddComponent<BoxCollider>().size = new Vector3(6.4f, 9.6f, 0.1f);
		GameObject mask = new GameObject("ItselfMask");
		mask.AddComponent<ItselfMask>();
		obj("masker", mask).tag = "masker";
		new GameObject("ItselfKeyMonitor").AddComponent<ItselfKeyMonitor>();
		new GameObject("PreLoad").AddComponent<PreLoad>();
		audio = new GameObject("ItselfAudio");
		audio.AddComponent<ItselfAudio>();
		audio.AddComponent<AudioSource>();
		// One frame so the persistent components start before the first level load.
		Engine.Frame();
	}

	public static AudioSource sound() {
		return audio.GetComponent<AudioSource>();
	}

	public static string[] played() {
		return sound().played.Select(c => c.name).ToArray();
	}

	public static bool called(params string[] call) {
		return AndroidApp.calls.Any(c => c.SequenceEqual(call));
	}

	public static GameObject obj(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0) {
		GameObject go = new GameObject(name);
		go.transform.parent = parent == null ? null : parent.transform;
		go.transform.localPosition = new Vector3(x, y, z);
		go.AddComponent<tk2dSprite>();
		go.AddComponent<MeshRenderer>();
		go.AddComponent<tk2dButton>();
		go.AddComponent<tk2dTextMesh>();
		return go;
	}

	// T on a new object; every public GameObject field that wire leaves empty gets an object of that name
	// in front of it (with children p, p2, p3, ge and num), every empty GameObject[] eight of them; OnEnable runs once all is wired.
	public static T build<T>(string name, GameObject parent = null, Action<T> wire = null, bool prefab = false) where T : MonoBehaviour, new() {
		GameObject go = obj(name, parent);
		if (prefab) {
			Engine.Prefab(go);
		}
		// Inactive while adding T and wiring, so OnEnable waits until activation below, after
		// every field is set.
		go.SetActive(false);
		T t = go.AddComponent<T>();
		if (wire != null) {
			wire(t);
		}
		foreach (FieldInfo f in typeof(T).GetFields()) {
			// Only empty fields are filled, so whatever wire assigned is kept.
			if (f.FieldType == typeof(GameObject) && f.GetValue(t) == null) {
				f.SetValue(t, full(f.Name, go));
			} else if (f.FieldType == typeof(GameObject[]) && f.GetValue(t) == null) {
				// Named from 1, e.g. field "button" gets button1..button8.
				f.SetValue(t, Enumerable.Range(1, 8).Select(i => full(f.Name + i, go)).ToArray());
			}
		}
		go.SetActive(true);
		return t;
	}

	// A pop-up panel's prefab with the collider that it sizes to the screen, as the scenes' panels carry PanelAnimationSys.
	public static GameObject panel<T>(string name, Action<T> wire = null) where T : MonoBehaviour, new() {
		GameObject go = build<T>(name, null, wire, true).gameObject;
		go.AddComponent<BoxCollider>();
		go.AddComponent<PanelAnimationSys>();
		return go;
	}

	static GameObject full(string name, GameObject parent) {
		GameObject go = obj(name, parent, 0, 0, -1);
		foreach (string c in new[] { "p", "p2", "p3", "ge", "num" }) {
			obj(c, go);
		}
		return go;
	}

	public static void frames(int n) {
		for (int i = 0; i < n; i++) {
			Engine.Frame();
		}
	}

	// Wires the button to its target's method, as the scenes do, and presses it.
	public static void press(GameObject button, GameObject target = null, string message = "") {
		tk2dButton b = button.GetComponent<tk2dButton>();
		b.targetObject = target;
		b.messageName = message;
		b.Press();
	}

	public static void mouse(Vector2 world) {
		Vector3 p = Camera.main.WorldToScreenPoint(world);
		Engine.MoveMouse(p.x, p.y);
	}

	// Mouse down at the first point, moves through the rest over frames, up at the end.
	public static void stroke(params Vector2[] points) {
		for (int i = 0; i < points.Length; i++) {
			mouse(points[i]);
			// The button goes down only at the first point, so the later points arrive as a drag.
			if (i == 0) {
				Engine.Press(KeyCode.Mouse0);
			}
			Engine.Frame();
		}
		Engine.Release(KeyCode.Mouse0);
		Engine.Frame();
	}

	public static void key(KeyCode key) {
		Engine.Press(key);
		Engine.Frame();
		Engine.Release(key);
		Engine.Frame();
	}

	// The drawing canvas as drawGame holds it: panel_ban's PanelDraw with corners p1..p4 around a 512x384 canvas at
	// 100 pixels a unit, and Painter's bg sprite over a blank texture; calc runs as PanelTopDraw runs it.
	public static Painter canvas() {
		Painter painter = null;
		build<PanelDraw>("panel_ban", null, d => {
			// The corners are half of 512x384 pixels at 100 a unit: ±2.56 by ±1.92.
			d.p1 = obj("p1", d.gameObject, -2.56f, 1.92f);
			d.p2 = obj("p2", d.gameObject, 2.56f, 1.92f);
			d.p3 = obj("p3", d.gameObject, -2.56f, -1.92f);
			d.p4 = obj("p4", d.gameObject, 2.56f, -1.92f);
			painter = build<Painter>("paint", null, p => {
				p.p1 = d.p1;
				p.p3 = d.p3;
				p.p4 = d.p4;
				p.bg = obj("bg", p.gameObject);
				p.bg.AddComponent<SpriteRenderer>().sprite = Sprite.Create(new Texture2D(512, 384), new Rect(0, 0, 512, 384), new Vector2(0.5f, 0.5f));
			});
			d.paint = painter.gameObject;
		});
		return painter;
	}

	// drawGame: the canvas, and panel_top with its pop-up panels' prefabs and the corner p2 that saving reads.
	public static PanelTopDraw drawGame() {
		canvas();
		GameObject pen = panel<PanelDrawPen>("panel_drawPen", p => {
			p.slider = obj("slider", p.gameObject, 0, -2.25f, -1);
			p.slider.AddComponent<BoxCollider>();
		});
		GameObject pic = panel<PanelDrawPic>("panel_pic");
		foreach (GameObject b in pic.GetComponent<PanelDrawPic>().button) {
			// Children are named button1..button8, so Substring(6) gives "stamp_1".."stamp_8".
			b.transform.FindChild("p").GetComponent<tk2dSprite>().SetSprite("stamp_" + b.name.Substring(6));
		}
		GameObject bg = panel<PanelDrawBG>("panel_bg");
		GameObject share = panel<PanelShare>("panel_share");
		PanelTopDraw top = build<PanelTopDraw>("panel_top", null, t => {
			t.panel_drawPen = pen;
			t.panel_pic = pic;
			t.panel_bg = bg;
			t.panel_share = share;
			// Found by name because canvas() above built panel_ban in this scene.
			t.panel_ban = GameObject.Find("panel_ban");
		});
		obj("p2", top.gameObject, 2.56f, 1.92f);
		Engine.Frame();
		return top;
	}

	// A 512x384 mask, opaque inside the rectangle.
	public static Texture2D mask(int x, int y, int w, int h) {
		Texture2D t = new Texture2D(512, 384);
		// Only the w*h block is set white; the rest keeps the new texture's initial pixels.
		t.SetPixels(x, y, w, h, Enumerable.Repeat(Color.white, w * h).ToArray());
		return t;
	}

	// colorGame: PanelBan on "base" with corners around the 512x384 picture, its masks written as <book>/<id>/<n> into the
	// Resources setting's folder; PanelTop with the pen and share panels' prefabs; the palettes PanelDown and PanelDownPic.
	public static PanelTop colorGame(string book, int id, params Texture2D[] masks) {
		// Cleared first so masks from an earlier run with more files don't stay behind.
		string dir = Path.Combine(folder, book, id.ToString());
		if (Directory.Exists(dir)) {
			Directory.Delete(dir, true);
		}
		Directory.CreateDirectory(dir);
		for (int i = 0; i < masks.Length; i++) {
			// Numbered from 1: masks[0] becomes 1.png.
			File.WriteAllBytes(Path.Combine(dir, (i + 1) + ".png"), masks[i].EncodeToPNG());
		}
		Exchange.name = book;
		Exchange.id = id;
		GameObject piece = Engine.Prefab(new GameObject("piece"));
		piece.AddComponent<SpriteRenderer>();
		new GameObject("mask").transform.parent = piece.transform;
		piece.transform.GetChild(0).gameObject.AddComponent<SpriteRenderer>();
		PanelBan ban = build<PanelBan>("base", null, b => {
			b.p1 = obj("p1", b.gameObject, -2.56f, 1.92f);
			b.p2 = obj("p2", b.gameObject, 2.56f, 1.92f);
			b.p3 = obj("p3", b.gameObject, -2.56f, -1.92f);
			b.p4 = obj("p4", b.gameObject, 2.56f, -1.92f);
			b.pieceInstantiate = piece;
			b.starInstantiate = Engine.Prefab(obj("star"));
			b.picInstantiate = Engine.Prefab(obj("stamp"));
			b.piece = new GameObject[30];
			b.car = new tk2dSpriteCollectionData();
			b.currentColor = Color.blue;
			b.currentPt = colorPenTye.Crayon;
			b.t = new Texture2D(8, 8);
		});
		PanelTop top = build<PanelTop>("panel_top", null, t => {
			t.panel_pen = panel<PanelPen>("panel_pen");
			t.panel_share = panel<PanelShare>("panel_share");
			t.panel_ban = ban.gameObject;
			t.panel_downColor = build<PanelDown>("panel_downColor", null, d => d.panel_top = t.gameObject).gameObject;
			t.panel_downPic = build<PanelDownPic>("panel_downPic", null, d => d.panel_top = t.gameObject).gameObject;
		});
		Engine.Frame();
		return top;
	}

	// The world point over a picture's or canvas's pixel.
	public static Vector2 at(int x, int y) {
		// 100 pixels a unit with the picture centred: at(0, 0) is (-2.56, -1.92), at(512, 384) is
		// (2.56, 1.92).
		return new Vector2(x / 100f - 2.56f, y / 100f - 1.92f);
	}

	public static void tap(Vector2 world) {
		mouse(world);
		key(KeyCode.Mouse0);
	}

	// The canvas pixel under a world point.
	public static Color pixel(Painter painter, float x, float y) {
		// Inverse of at; the cast truncates, so a world x of -2.555 gives pixel 0.
		return painter.baseTX.GetPixel((int)((x + 2.56f) * 100), (int)((y + 1.92f) * 100));
	}
}
