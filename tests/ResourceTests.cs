using System.Collections.Generic;
using System.IO;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using UnityEngine;
using Xunit;

public class ResourceTests
{
	[Fact]
	public void LoadConfigKeepsTheResourceTextWhichTheScreensShow()
	{
		Settings();
		// A failed load ends in ERROR, so FINISHED means the config was loaded.
		Assert.Equal("FINISHED", Harness.Run(Harness.Obj("Main"), new SDKLoadConfig { errorString = "", progress = 0f, isError = new FsmEvent("ERROR") }, "ERROR"));
		List<string> lines = ActionBase.gameState.eachLine;
		Assert.Equal("Line 5", lines[5]);

		var config = new SDKConfig { indexStart = 90, itemConfigs = new[] { Harness.Get<UILabel>("Config/A"), Harness.Get<UILabel>("Config/B") } };
		Harness.Run(Harness.Obj("Config"), config);
		Assert.Equal("Vietcombank", Harness.Text("Config/A"));
		Assert.StartsWith("Account holder: Game Company\nAccount number: 001100091\n", Harness.Text("Config/B"));

		// The bank code comes from the event's string data. It is used as the logo sprite name,
		// and in upper case as the bank name.
		Fsm.EventData.StringData = "scb";
		var bank = new SDKChargingBankInfoInit { spriteLogo = Harness.Get<UISprite>("Bank/Logo"), lbBank = Harness.Get<UILabel>("Bank/Name"), lbInfo = Harness.Get<UILabel>("Bank/Info") };
		Harness.Run(Harness.Obj("Bank"), bank);
		Assert.Equal("scb", Harness.Get<UISprite>("Bank/Logo").spriteName);
		Assert.Equal("SCB", Harness.Text("Bank/Name"));
		Assert.Contains("\nAccount number: 0011000132\n", Harness.Text("Bank/Info"));

		// Loaded once: a later run keeps the lines.
		Harness.Run(Harness.Obj("Main"), new SDKLoadConfig { errorString = "", progress = 0f });
		// Same checks that the list object itself is kept, not just lines with equal content.
		Assert.Same(lines, ActionBase.gameState.eachLine);
	}

	[Fact]
	public void StartUpAdIsDownloadedCachedAndReadBack()
	{
		Settings();
		string file = Path.Combine(Application.persistentDataPath, "Ads.png");
		// With no cached file, the first successful run has to download the picture.
		File.Delete(file);
		// A download that fails is tried again at the next start.
		Assert.Equal("ERROR", Harness.Offline(() => Harness.Run(Harness.Obj("Ad"), Ad(), "DONE", "ERROR")));
		Assert.Equal("DONE", Harness.Run(Harness.Obj("Ad"), Ad(), "DONE", "ERROR"));
		// The downloaded picture is 1 pixel wide, so a width of 7 later can only come from the
		// marked file.
		Assert.Equal(1, ActionBase.gameState.AdsTextures.width);
		Assert.Equal(1, PlayerPrefs.GetInt("haveEvent"));
		Assert.Equal("http://game.example:8998/", PlayerPrefs.GetString("urlAdsLink"));

		// Unchanged settings: the picture comes from the saved file.
		Mark(file, 7);
		Assert.Equal("DONE", Harness.Run(Harness.Obj("Ad"), Ad(), "DONE", "ERROR"));
		Assert.Equal(7, ActionBase.gameState.AdsTextures.width);

		// An empty ad setting makes the run fail and clears the "haveEvent" flag.
		PlayerPrefs.SetString("startUpAds", "");
		Assert.Equal("ERROR", Harness.Run(Harness.Obj("Ad"), Ad(), "DONE", "ERROR"));
		Assert.Equal(0, PlayerPrefs.GetInt("haveEvent"));
	}

	[Fact]
	public void LobbyShowsOneBannerPerEventOrTheReviewBannerWithoutIAP()
	{
		Settings();
		File.Delete(Path.Combine(Application.persistentDataPath, "Event0.png"));
		// A download that fails is tried again at the next start.
		Assert.Equal("ERROR", Harness.Offline(() => Harness.Run(Harness.Obj("Lobby"), Lobby("Lobby/List0"), "DONE", "ERROR")));
		// Each run builds into its own new list, so childCount counts only the banners from that
		// run.
		WWWLobbyEvent lobby = Lobby("Lobby/List1");
		Assert.Equal("DONE", Harness.Run(Harness.Obj("Lobby"), lobby, "DONE", "ERROR"));
		Assert.Equal(2, lobby.eventParent.childCount);
		for (int i = 0; i < 2; i++)
		{
			Transform banner = lobby.eventParent.GetChild(i);
			Assert.Equal("Event " + (i + 1), banner.Find("Label - title").GetComponent<UILabel>().text);
			Assert.Equal("EV" + (i + 1), banner.Find("Label - code").GetComponent<UILabel>().text);
			Assert.Equal("http://game.example:8998/", banner.Find("Label - url").GetComponent<UILabel>().text);
			Assert.Equal(1, banner.Find("Sprite").GetComponent<UITexture>().mainTexture.width);
		}

		// Unchanged events: the images come from the saved files.
		Mark(Path.Combine(Application.persistentDataPath, "Event1.png"), 7);
		lobby = Lobby("Lobby/List2");
		Assert.Equal("DONE", Harness.Run(Harness.Obj("Lobby"), lobby, "DONE", "ERROR"));
		// Only the second banner's file was marked, so only that banner reads width 7.
		Assert.Equal(7, lobby.eventParent.GetChild(1).Find("Sprite").GetComponent<UITexture>().mainTexture.width);

		// Without IAP the review banner shows, even with no events stored.
		PlayerPrefs.SetString("lobbyEvents", "");
		ActionBase.gameState.enableIAP = false;
		lobby = Lobby("Lobby/List3");
		lobby.TextureReview = new Texture2D(4, 4);
		Assert.Equal("DONE", Harness.Run(Harness.Obj("Lobby"), lobby, "DONE", "ERROR"));
		Assert.Equal(1, lobby.eventParent.childCount);
		Transform review = lobby.eventParent.GetChild(0);
		Assert.Equal("Vương Quốc May Mắn", review.Find("Label - title").GetComponent<UILabel>().text);
		Assert.Same(lobby.TextureReview, review.Find("Sprite").GetComponent<UITexture>().mainTexture);
	}

	[Fact]
	public void BonusTablesAreDownloadedAndPaytablesShowTheRoomsTable()
	{
		Settings();
		var download = new WWWBonusTable { errorString = "", progress = 0f, isDone = new FsmEvent("DONE"), isError = new FsmEvent("ERROR") };
		Assert.Equal("DONE", Harness.Run(Harness.Obj("Main"), download, "DONE", "ERROR"));
		Texture2D[] tables = ActionBase.gameState.BonusTextures;
		Assert.All(tables, Assert.NotNull);

		UITexture background = Harness.Get<UITexture>("Paytable/Background");
		FsmEvent done = new FsmEvent("DONE"), fail = new FsmEvent("FAIL");
		// Room 5 takes table index 4 (roomId - 1). The TDK init in room 0 takes index 5.
		ActionBase.gameState.roomId = 5;
		Assert.Equal("DONE", Harness.Run(Harness.Obj("Paytable"), new PaytableInitScreen { Background = background, isDone = done, isFail = fail }, "DONE", "FAIL"));
		Assert.Same(tables[4], background.mainTexture);
		ActionBase.gameState.roomId = 0;
		Assert.Equal("DONE", Harness.Run(Harness.Obj("Paytable"), new PaytableInitScreenTDK { Background = background, isDone = done, isFail = fail }, "DONE", "FAIL"));
		Assert.Same(tables[5], background.mainTexture);

		tables[2] = null;
		// With one table missing, the non-TDK init ends in FAIL.
		Assert.Equal("FAIL", Harness.Run(Harness.Obj("Paytable"), new PaytableInitScreen { Background = background, isDone = done, isFail = fail }, "DONE", "FAIL"));
	}

	// A fresh scene and server, with the settings stored as the game does at start.
	static void Settings()
	{
		Harness.Reset(withServer: true);
		ActionBase.gameState.serviceId = "1";
		Assert.Equal("FINISHED", Harness.Run(Harness.Obj("Main"), new SDKWSGetSettings()));
	}

	// Gives the PNG at path another width, so a texture read from it can be told apart.
	static void Mark(string path, byte width)
	{
		byte[] png = File.ReadAllBytes(path);
		// In a PNG the 4-byte big-endian width starts at offset 16, so byte 19 is its lowest byte,
		// and a 1-pixel width becomes 7.
		png[19] = width;
		File.WriteAllBytes(path, png);
	}

	static WWWEvent Ad()
	{
		// Each call builds a fresh action with its own empty texture holder.
		return new WWWEvent { storeTexture = new FsmTexture(), errorString = "", progress = 0f, isDone = new FsmEvent("DONE"), isError = new FsmEvent("ERROR") };
	}

	// The action with a banner prefab, building into a new list at path.
	static WWWLobbyEvent Lobby(string list)
	{
		GameObject banner = Harness.Obj("Event");
		foreach (string label in new[] { "Label - title", "Label - code", "Label - url" })
			Harness.Get<UILabel>("Event/" + label);
		Harness.Get<UITexture>("Event/Sprite");
		// The banner object is registered under the name "Event", so the action can load it as its
		// prefab.
		Resources.Add("Event", banner);
		return new WWWLobbyEvent { tableEvent = Harness.Get<UITable>(list), eventParent = Harness.Obj(list).transform, eventPrefab = banner, storeTexture = new FsmTexture(),
			errorString = "", progress = 0f, isDone = new FsmEvent("DONE"), isError = new FsmEvent("ERROR") };
	}
}
