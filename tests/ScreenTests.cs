/*
 * Tests the screen-creating actions and the SceneControl scene manager. MainCreateScreen takes a
 * screen name from the FSM event data, clones the prefab under the root and pushes the clone onto
 * a static stack that InGameCreateScreen reuses. SceneControl is built the way the engine builds
 * it; the test checks that only one manager survives, that the loading screen reports progress,
 * and that textures are loaded from the bundle into the manager's materials.
 */
using System.Collections.Generic;
using HutongGames.PlayMaker;
using UnityEngine;
using Xunit;

public class ScreenTests
{
	[Fact]
	public void CreateScreenOpensTheNamedScreenAndReusesItsClone()
	{
		Harness.Reset();
		var prefab = new GameObject("Shop");
		Resources.Add("Shop", prefab);
		// The prefab is inactive, so a visible clone shows that the action activates what it
		// creates.
		prefab.SetActive(false);
		// screenStack is static and outlives other tests, so it is emptied first.
		MainCreateScreen.screenStack.Clear();
		GameObject root = Harness.Obj("UI Root");
		Fsm.EventData.StringData = "Shop";

		Assert.Equal("FINISHED", Harness.Run(root, new MainCreateScreen()));
		GameObject shop = GameObject.Find("UI Root/Shop(Clone)");
		Assert.True(shop.activeSelf);
		Assert.Equal(Vector3.zero, shop.transform.localPosition);

		shop.SetActive(false);
		// The same name finds the existing clone rather than creating another: the root keeps one
		// child and the stack holds that clone twice.
		Assert.Equal("FINISHED", Harness.Run(root, new InGameCreateScreen()));
		Assert.True(shop.activeSelf);
		Assert.Equal(1, root.transform.childCount);
		Assert.Equal(new[] { shop, shop }, MainCreateScreen.screenStack.ToArray());
	}

	[Fact]
	public void SceneControlKeepsOneManagerShowsProgressAndLoadsBundleTextures()
	{
		Harness.Reset();
		GameObject loading = Harness.Obj("Loading");
		Harness.Get<UITexture>("Loading/Sprite - Foregound");
		Harness.Obj("Loading/Icon");
		Resources.Add("Loading", loading);

		// The first manager renames its object to "SceneManager". The second one removes its own
		// object, so "Copy" is gone.
		SceneControl manager = Manager("Manager", loading);
		Assert.Equal("SceneManager", manager.gameObject.name);
		Manager("Copy", loading);
		Assert.Null(GameObject.Find("Copy"));

		GameObject shown = GameObject.Find("Loading(Clone)");
		var bar = shown.transform.Find("Sprite - Foregound").GetComponent<UITexture>();
		Transform icon = shown.transform.Find("Icon");
		// The loading clone starts half full, with its icon at x 0.
		Assert.Equal(0.5f, bar.fillAmount);
		Assert.Equal(0f, icon.localPosition.x);

		// The bar is zeroed so that the recorded samples can only show values the loading sets.
		bar.fillAmount = 0;
		var seen = new List<(float, float)>();
		manager.LoadLevel("12ConGiap");
		// RunUntil steps frames until the loading screen hides, and returns false if that never
		// happens.
		Assert.True(EngineLoop.RunUntil(() =>
		{
			seen.Add((bar.fillAmount, icon.localPosition.x));
			return !shown.activeSelf;
		}));
		Assert.Contains((0.5f, -25f), seen);
		// After the level loads, each material carries the texture of that name from the level's
		// bundle.
		Assert.Equal(new[] { "12Ingame", "12DoubleDown", "12BonusGame", "12Animal" }, new[] { manager.materialMainTN.mainTexture.name,
			manager.materialDoudleDownTN.mainTexture.name, manager.materialBonusTN.mainTexture.name, manager.materialAnimal.mainTexture.name });
	}

	// A manager as the engine makes it: fields set before Awake.
	static SceneControl Manager(string name, GameObject loading)
	{
		var go = new GameObject(name);
		// Inactive while the fields are set; activating it runs Awake with them in place.
		go.SetActive(false);
		var control = go.AddComponent<SceneControl>();
		control.LoadingPrefab = loading;
		control.materialMainTN = new Material();
		control.materialDoudleDownTN = new Material();
		control.materialBonusTN = new Material();
		control.materialAnimal = new Material();
		go.SetActive(true);
		return control;
	}
}
