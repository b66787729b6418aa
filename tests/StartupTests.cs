/*
 * Runs MainInit under the UI root, which reads the config values into GameState, stores the device
 * ids and clones the named screen prefabs (here the Loading screen gets no clone), then repeats
 * the run off Android.
 */
using System.IO;
using HutongGames.PlayMaker;
using UnityEngine;
using Xunit;

public class StartupTests
{
	[Fact]
	public void MainInitReadsConfigStoresDeviceIdsAndCreatesScreens()
	{
		Harness.Reset();
		foreach (string name in new[] { "Lobby", "Settings", "Loading" })
			Resources.Add(name, new GameObject(name));
		var init = new MainInit { screenNames = new FsmString[] { "Lobby", "Settings", "Loading" } };

		Assert.Equal("FINISHED", Harness.Run(Harness.Obj("UI Root"), init));

		GameState state = ActionBase.gameState;
		// These values come from the config the test harness supplies.
		Assert.Equal(new[] { "1", "key-1", "cp-1", "fb-1" }, new[] { state.serviceId, state.serviceKey, state.cpId, state.facebookId });
		Assert.Equal("device-1", state.deviceUid);
		Assert.Equal("imei-1", state.imei);
		Assert.NotNull(GameObject.Find("UI Root/Lobby(Clone)"));
		Assert.NotNull(GameObject.Find("UI Root/Settings(Clone)"));
		// Loading is among the names, but no clone of it is made.
		Assert.Null(GameObject.Find("UI Root/Loading(Clone)"));

		// Off Android there is no Java bridge: the engine's device id stands in, with no IMEI.
		ActionBase.gameState = state = new GameState();
		// The platform setting applies only during this call.
		Assert.Equal("FINISHED", Harness.WithSetting("GAME_PLATFORM", "IPhonePlayer", () => Harness.Run(Harness.Obj("UI Root"), new MainInit { screenNames = init.screenNames })));
		Assert.Equal(("1", "device-1", ""), (state.serviceId, state.deviceUid, state.imei));
	}
}
