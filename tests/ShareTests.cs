/*
 * Tests for the share panel opened from the colouring and drawing games: how its buttons appear,
 * the saved png, the Android share and click calls, the toast and sound, and how the panel closes.
 * The constructor deletes every png in Scene.folder, so saved() can demand exactly one file;
 * Single throws on none or several. share() finds the panel by the "(Clone)" name of an instance
 * made from its prefab.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class ShareTests {
	public ShareTests() {
		Scene.fresh();
		foreach (string f in Directory.GetFiles(Scene.folder, "*.png")) {
			File.Delete(f);
		}
	}

	static PanelShare share() {
		return GameObject.Find("panel_share(Clone)").GetComponent<PanelShare>();
	}

	static string saved() {
		return Directory.GetFiles(Scene.folder, "*.png").Single();
	}

	[Fact]
	public void saveWritesThePicturesRectangleIntoTheAppsFolderAndShowsAToast() {
		PanelTop top = Scene.colorGame("cars", 1, Scene.mask(0, 0, 10, 10));
		Scene.press(top.buttonShare, top.gameObject, "onShare");
		Engine.Frame();
		PanelShare panel = share();
		GameObject[] buttons = { panel.buttonClose, panel.buttonSave, panel.buttonFriend, panel.buttonQQ, panel.buttonWeChat };
		int[] shown = new int[5];
		// Each entry stores the first frame, out of 30, in which that button became active. The
		// assertion requires close to appear after frame 5 and every later button strictly after
		// the one before it.
		for (int frame = 1; frame <= 30; frame++) {
			Engine.Frame();
			for (int i = 0; i < 5; i++) {
				shown[i] = shown[i] == 0 && buttons[i].activeSelf ? frame : shown[i];
			}
		}
		Assert.True(shown[0] > 5 && shown.Zip(shown.Skip(1), (a, b) => a < b).All(x => x), string.Join(",", shown));
		Scene.press(panel.buttonSave, panel.gameObject, "onSave");
		Scene.frames(8);
		string file = saved();
		// The file is named with 14 digits and is read back through Resources, whose folder is
		// Scene.folder. It is expected to be 508x380, not the full 512x384 picture.
		Assert.Matches(@"^\d{14}\.png$", Path.GetFileName(file));
		Texture2D png = (Texture2D)Resources.Load(Path.GetFileNameWithoutExtension(file));
		Assert.Equal(new[] { 508, 380 }, new[] { png.width, png.height });
		Assert.True(Scene.called("UTAGetDir", "panel_share(Clone)"));
		Assert.True(Scene.called("UTAshowToast", "截图保存在:" + file));
		Assert.Contains("screenshot", Scene.played());
		Assert.True(Exchange.HaveSave);
		Assert.False(LockScreen.getInstance().isLocking());
		// Twelve frames after saving, the panel is gone and keys go to panel_top again.
		Scene.frames(12);
		Assert.Null(GameObject.Find("panel_share(Clone)"));
		Assert.Same(top.gameObject, keyMonitor.getInstance().CurrentReceiver);
	}

	[Fact]
	public void shareFromTheDrawingGamesBackSavesOpensQQAndGoesHome() {
		PanelTopDraw top = Scene.drawGame();
		Scene.press(top.buttonBack, top.gameObject, "onBack");
		// Back in the drawing game opens the share panel; 25 frames let its buttons appear before
		// QQ is pressed.
		Scene.frames(25);
		Scene.press(share().buttonQQ, share().gameObject, "onQQ");
		Scene.frames(8);
		// QQ shares with number 1 and the saved path, then counts click "3" and goes home.
		Assert.True(Scene.called("UTAopenSharePoint", "1,AndroidAndUnity," + saved()));
		Assert.True(Scene.called("UTAclickButton", "clickColorShareButton", "3"));
		Texture2D png = (Texture2D)Resources.Load(Path.GetFileNameWithoutExtension(saved()));
		Assert.Equal(new[] { 508, 380 }, new[] { png.width, png.height });
		Assert.Equal("home", Application.loadedLevelName);
	}

	[Fact]
	public void closeUnpausesAndDestroysThePanelOrChangesSceneWhenOpenedByBack() {
		PanelTop top = Scene.colorGame("cars", 1, Scene.mask(0, 0, 10, 10));
		PanelBan ban = top.panel_ban.GetComponent<PanelBan>();
		Scene.press(top.buttonShare, top.gameObject, "onShare");
		Scene.frames(12);
		Scene.press(share().buttonClose, share().gameObject, "onClose");
		Scene.frames(12);
		Assert.Null(GameObject.Find("panel_share(Clone)"));
		Assert.Same(top.gameObject, keyMonitor.getInstance().CurrentReceiver);
		// Pixel (5, 5) lies inside the 10x10 mask, so a tap after closing must paint piece 0 blue,
		// which shows input works again.
		Scene.tap(Scene.at(5, 5));
		Assert.Equal(Color.blue, ban.piece[0].GetComponent<SpriteRenderer>().material.GetColor("_Color"));
		Scene.press(top.buttonBack, top.gameObject, "onBack");
		Scene.frames(12);
		// For a panel opened by Back, Escape is expected to change scene to selectColor rather
		// than just close.
		Scene.key(KeyCode.Escape);
		Assert.Equal("selectColor", Application.loadedLevelName);
	}

	[Fact]
	public void eachShareButtonOpensItsShareWithItsNumberAndCountsItsClick() {
		// Each tuple holds the handler, its share number and its click id. Save's share number "0"
		// means its last call must not be UTAopenSharePoint.
		foreach (var share in new[] { ("onWeChat", "2", "2"), ("onFriend", "3", "4"), ("onSave", "0", "1") }) {
			PanelTop top = Scene.colorGame("cars", 1, Scene.mask(0, 0, 10, 10));
			Scene.press(top.buttonShare, top.gameObject, "onShare");
			Scene.frames(12);
			// A new child "button" carries the tk2dButton that press needs.
			Scene.press(Scene.obj("button", ShareTests.share().gameObject, 0, 0, -1), ShareTests.share().gameObject, share.Item1);
			Scene.frames(8);
			Assert.True(Scene.called("UTAclickButton", "clickColorShareButton", share.Item3));
			Assert.Equal(share.Item2 != "0", AndroidApp.calls.Last()[0] == "UTAopenSharePoint");
			// Resets the scene so the next handler starts with a new colorGame and an empty call
			// list.
			Scene.fresh();
		}
	}
}
