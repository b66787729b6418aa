/*
 * Rebuilds the boss HP markers under the owner. It destroys the markers from the previous run
 * listed in the shared liveObjs, spawns maxHp copies of livePrefab as children, then has the
 * owner's UIGrid lay them out.
 */
using UnityEngine;
using System.Collections.Generic;
using HutongGames.PlayMaker;
using Vectrosity;

public class KillBossInitBossHP3Q : KillBossActionBase {

	private UIGrid gridLive;
	public GameObject livePrefab;
	private Transform liveParrent;

	public override void OnEnter ()
	{
		base.OnEnter ();

		gridLive = Owner.GetComponent<UIGrid> ();
		
		if (liveObjs != null) {
			foreach (GameObject g in liveObjs) {
				Object.Destroy(g);
			}
		}
		// A fresh list replaces the old one, so liveObjs only ever holds the markers of the
		// current run.
		liveObjs = new List<GameObject>();

		liveParrent = Owner.transform;
		for (int i = 0; i < maxHp; ++i) {
			GameObject go = Object.Instantiate (livePrefab);
			go.transform.SetParent(liveParrent);
			// SetParent keeps world scale by default, so the local scale is reset after parenting;
			// the grid then sets the final positions.
			go.transform.localScale = Vector3.one;
			go.transform.localPosition = Vector3.one;
			liveObjs.Add (go);
		}

		gridLive.Reposition ();
		gridLive.enabled = true;
		gridLive.Reposition ();

		Finish ();
	}
}
