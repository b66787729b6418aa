/*
 * Fills a lobby table with one entry per event in the lobbyEvents preference, a JSON list of
 * dictionaries. When gameState.enableIAP is false, it adds only a fixed review entry and sends
 * isDone. Otherwise OnEnter starts loading the image for entry 0, from its image URL, or from the
 * cached Event0.png when lobbyEvents equals the saved lobbyEventsLocal text. Each time OnUpdate
 * sees a request complete, it builds the entry with CreateEvent, advances countLoad and starts the
 * next image. countLoad is shared by OnEnter, OnUpdate and CreateEvent and names the entry whose
 * image is loading.
 */
using HutongGames.PlayMaker;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Procurios.Public;

namespace HutongGames.PlayMaker.Actions
{
  public class WWWLobbyEvent : ActionBase
	{

        /// <summary>
        /// Picture for the single entry shown when IAP is disabled.
        /// </summary>
        public Texture2D TextureReview;
        public UITable tableEvent;
        public UIGrid gridEvent;
        public GameObject eventPrefab;
        public Transform eventParent;

		[UIHint (UIHint.Variable)]
		public FsmTexture storeTexture;
		
		[UIHint (UIHint.Variable)]
		[Tooltip ("Error message if there was an error during the download.")]
		public FsmString errorString;
		
		[UIHint (UIHint.Variable)]
		[Tooltip ("How far the download progressed (0-1).")]
		public FsmFloat progress;
		
		[ActionSection ("Events")]
		
		[Tooltip ("Event to send when the data has finished loading (progress = 1).")]
		public FsmEvent isDone;
		
		[Tooltip ("Event to send if there was an error.")]
		public FsmEvent isError;

		bool isLocal;
		WWW wwwObject;
		string protocol;
        /// <summary>
        /// Number of entries in listEvents, or 0 when the preference does not decode to a list;
        /// countLoad runs from 0 up to this value.
        /// </summary>
        int countEvent;
        int countLoad;

        IList listEvents;
        
		public override void Reset ()
		{
			errorString = null;
			progress = null;
			isDone = null;
		}

        /// <summary>
        /// Adds the entry used when IAP is disabled, with a fixed title and TextureReview; it sets
        /// no code or url labels.
        /// </summary>
        void CreateEventReview()
        {
            Transform tfEvent = GameObject.Instantiate(eventPrefab).transform;
            tfEvent.SetParent(eventParent);
            // Scale and position are reset after SetParent because parenting keeps the prefab's
            // world transform; the table then lays the children out.
            tfEvent.localScale = Vector3.one;
            tfEvent.localPosition = Vector3.zero;
            tfEvent.Find("Label - title").GetComponent<UILabel>().text = "Vương Quốc May Mắn";
            tfEvent.Find("Sprite").GetComponent<UITexture>().mainTexture = TextureReview;
            // table len list event
            tableEvent.Reposition();
        }

        /// <summary>
        /// Builds the entry for listEvents[countLoad], so it must run before countLoad is advanced.
        /// Its picture is gameState.AdsTextures, so that field must already hold this entry's
        /// image.
        /// </summary>
        void CreateEvent()
        {
            Transform tfEvent = GameObject.Instantiate(eventPrefab).transform;
            tfEvent.SetParent(eventParent);
            tfEvent.localScale = Vector3.one;
            tfEvent.localPosition = Vector3.zero;
            IDictionary lobbyEvent = listEvents[countLoad] as IDictionary;

            // code is optional; web and title are required in every entry.
            if(lobbyEvent.Contains("code"))
            {
                tfEvent.Find("Label - code").GetComponent<UILabel>().text = lobbyEvent["code"].ToString();
            }
            
            tfEvent.Find("Label - url").GetComponent<UILabel>().text = lobbyEvent["web"].ToString();
            tfEvent.Find("Label - title").GetComponent<UILabel>().text = lobbyEvent["title"].ToString();
            tfEvent.Find("Sprite").GetComponent<UITexture>().mainTexture = gameState.AdsTextures;
            // table len list event
            tableEvent.Reposition();
        }
    
		// Code that runs on entering the state.
		public override void OnEnter ()
		{
            listEvents = JSON.JsonDecode(PlayerPrefs.GetString("lobbyEvents")) as IList;

            // No stored lobbyEvents counts as no events.
            countEvent = listEvents == null ? 0 : listEvents.Count;

            // With IAP off, nothing is downloaded and the lobbyEvents list is ignored.
            if(!gameState.enableIAP)
            {
                CreateEventReview();
                Fsm.Event(isDone);
                Finish();
            }
            else
            {
                countLoad = 0;
                // An empty or undecodable list sends isError and leaves the table unchanged.
                if (countEvent == 0)
                {
                    Fsm.Event(isError);
                    Finish();
                }
                else
                {
                    // The cache check compares the whole JSON text, so an edit to any entry
                    // reloads every image from its URL.
                    if ((PlayerPrefs.GetString("lobbyEvents")) == PlayerPrefs.GetString("lobbyEventsLocal"))
                    {
                        isLocal = true;
                    }
                    else
                    {
                        isLocal = false;
                    }


                    protocol = "file://";

                    // Start the download
                    if (!isLocal)
                    {
                        IDictionary lobbyEvent = listEvents[countLoad] as IDictionary;
                        wwwObject = new WWW(lobbyEvent["image"].ToString());
                    }
                    else
                    {
                        // Cached images are named by position, Event0.png, Event1.png and so on,
                        // matching the files written during download.
                        wwwObject = new WWW(protocol + Application.persistentDataPath + "/Event" + countLoad + ".png");
                    }
                }
            }
		}
		
		// Code that runs every frame.
		
		public override void OnUpdate ()
		{
            if(!gameState.enableIAP)
            {
                Fsm.Event(isDone);
                Finish();
            }
			if (wwwObject == null) {
				errorString.Value = "WWW Object is Null!";
				Fsm.Event (isError);
				Finish ();
				return;
			}
			
			errorString.Value = wwwObject.error;
			if (!string.IsNullOrEmpty (wwwObject.error)) {
				Fsm.Event (isError);
				Finish ();
				return;
			}
			
			// Update results
			
			progress.Value = wwwObject.progress;
			if (!isLocal) {
				if (progress.Value.Equals (1f)) {
					// The texture must be in gameState.AdsTextures before CreateEvent reads it.
					gameState.AdsTextures = wwwObject.texture;
					storeTexture.Value = gameState.AdsTextures;
					errorString.Value = wwwObject.error;
					byte[] bytes = wwwObject.texture.EncodeToPNG ();
					// The file name uses countLoad before it is incremented, so file n holds the
					// image of entry n.
					File.WriteAllBytes (Application.persistentDataPath + "/Event" + countLoad + ".png", bytes);
                    CreateEvent();
                    countLoad++;
                    // Example: with 3 entries, images 0, 1 and 2 are loaded; after the third,
                    // countLoad is 3, the test 3 < 3 fails, and the action saves the cache key and
                    // finishes.
                    if (countLoad < countEvent)
                    {
                        IDictionary lobbyEvent = listEvents[countLoad] as IDictionary;
                        wwwObject = new WWW(lobbyEvent["image"].ToString());
                    }
                    else
                    {
                        // The cache key is saved once every image is, so a failed download is
                        // tried again.
                        PlayerPrefs.SetString("lobbyEventsLocal", PlayerPrefs.GetString("lobbyEvents"));
                        tableEvent.Reposition();
                        Fsm.Event(isDone);
                        Finish();
                    }
					
				}
			} else {
				if (progress.Value.Equals (1f)) {
					gameState.AdsTextures = wwwObject.texture;
					storeTexture.Value = gameState.AdsTextures;
					errorString.Value = wwwObject.error;
                    CreateEvent();
                    countLoad++;
                    if (countLoad < countEvent)
                    {
                        wwwObject = new WWW(protocol + Application.persistentDataPath + "/Event" + countLoad + ".png");
                    }
                    else
                    {
                        tableEvent.Reposition();
                        Fsm.Event(isDone);
                        Finish();
                    }
				}
			}
		}
	}
}
