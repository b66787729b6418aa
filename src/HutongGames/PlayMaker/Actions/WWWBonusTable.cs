/*
 * Downloads eleven bonus-table images one after another and stores them in gameState.BonusTextures
 * slots 0 to 10. OnEnter reads a JSON object of URLs from the payTableUrl preference and starts
 * the first request. OnUpdate polls the current request each frame; when it completes, OnUpdate
 * stores its texture, advances index and starts the next request. The fields index, urls and
 * wwwObject carry that sequence from frame to frame. A download error finishes the action and
 * sends isError; after the eleventh image it sends isDone when errorString is empty.
 */
using System;
using HutongGames.PlayMaker;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Procurios.Public;

namespace HutongGames.PlayMaker.Actions {

    [ActionCategory("Web Player")]
    [Tooltip("Gets data from a url and store it in variables. See Unity WWW docs for more details.")]
    public class WWWBonusTable : ActionBase {

        [ActionSection("Results")]

        [UIHint(UIHint.Variable)]
        [Tooltip("Error message if there was an error during the download.")]
        public FsmString errorString;

        [UIHint(UIHint.Variable)]
        [Tooltip("How far the download progressed (0-1).")]
        public FsmFloat progress;

        [ActionSection("Events")]

        [Tooltip("Event to send when the data has finished loading (progress = 1).")]
        public FsmEvent isDone;

        [Tooltip("Event to send if there was an error.")]
        public FsmEvent isError;

        /// <summary>
        /// Picks the branch in OnEnter and OnUpdate: false reads URLs from urls, true reads
        /// BonusTable files from persistentDataPath.
        /// </summary>
        bool isLocal;
        WWW wwwObject;
        string protocol;
        /// <summary>
        /// Decoded payTableUrl JSON; keys are the string form of GameState.ConvertRoomIdToWS(index)
        /// and values are the image URLs.
        /// </summary>
        IDictionary urls;
        /// <summary>
        /// 1-based position of the image being downloaded; image n goes to BonusTextures[n - 1].
        /// Only this initializer sets it to 1; OnEnter and Reset leave it unchanged.
        /// </summary>
        int index = 1;

        /// <summary>
        /// Clears errorString, progress and isDone; isError and the download state fields keep
        /// their values.
        /// </summary>
        public override void Reset() {
            errorString = null;
            progress = null;
            isDone = null;
        }

        // Code that runs on entering the state.

        public override void OnEnter() {
            if(PlayerPrefs.GetInt("urlLocal") == 0)
                isLocal = false;
            else
                isLocal = true;
            protocol = "file://";
            isLocal = false; //Not use local path
            if(!isLocal) {
                // If the stored text does not decode to a dictionary, urls is null and the action
                // finishes without sending isDone or isError.
                urls = JSON.JsonDecode(PlayerPrefs.GetString("payTableUrl")) as IDictionary;
                if(urls == null) {
                    Finish();
                    return;
                }
                // Starts the download for index 1; the lookups here and in OnUpdate expect urls to
                // hold an entry for every index from 1 to 11.
                wwwObject = new WWW(urls[global::GameState.ConvertRoomIdToWS(index).ToString()].ToString());
            }
            else {
                wwwObject = new WWW(protocol + Application.persistentDataPath + "/BonusTable" + 1 + ".png");
            }
        }
    
        // Code that runs every frame.

        public override void OnUpdate() {
            // Guards against a missing request: it records a message and finishes without sending
            // an event.
            if(wwwObject == null) {
                errorString.Value = "WWW Object is Null!";
                Finish();
                return;
            }
    
            // The error is copied every frame, so errorString shows the current request's state; a
            // non-empty error stops the whole sequence, and textures already stored stay in place.
            errorString.Value = wwwObject.error;
            if(!string.IsNullOrEmpty(wwwObject.error)) {
                Finish();
                Fsm.Event(isError);
                return;
            }
    
            // Update results
    
            progress.Value = wwwObject.progress;
            // Downloads run strictly one at a time: each case waits until the current request
            // reports progress of exactly 1, so at most one image advances per frame.
            if(!isLocal) {
                switch(index) {
                    // Cases 1 to 10 share one pattern: store the finished texture at index - 1,
                    // advance index, then request the URL for the new index.
                    case 1:
                        if(progress.Value.Equals(1f)) {
                            // index is advanced before the lookup below, so the new request is for
                            // the following image rather than the one just stored.
                            index++;
                            gameState.BonusTextures[0] = wwwObject.texture;
                            errorString.Value = wwwObject.error;
                            // Replacing wwwObject here means the next frame's error and progress
                            // checks apply to the new request.
                            wwwObject = new WWW(urls[global::GameState.ConvertRoomIdToWS(index).ToString()].ToString());
                        }
                        break;
                    case 2:
                        if(progress.Value.Equals(1f)) {
                            index++;
                            gameState.BonusTextures[1] = wwwObject.texture;
                            errorString.Value = wwwObject.error;
                            wwwObject = new WWW(urls[global::GameState.ConvertRoomIdToWS(index).ToString()].ToString());
                        }
                        break;
                    // Example: when the request for index 3 finishes, its texture goes to
                    // BonusTextures[2], index becomes 4, and the URL under the key for
                    // ConvertRoomIdToWS(4) is requested.
                    case 3:
                        if(progress.Value.Equals(1f)) {
                            index++;
                            gameState.BonusTextures[2] = wwwObject.texture;
                            errorString.Value = wwwObject.error;
                            wwwObject = new WWW(urls[global::GameState.ConvertRoomIdToWS(index).ToString()].ToString());
                        }
                        break;
                    case 4:
                        if(progress.Value.Equals(1f)) {
                            index++;
                            gameState.BonusTextures[3] = wwwObject.texture;
                            errorString.Value = wwwObject.error;
                            wwwObject = new WWW(urls[global::GameState.ConvertRoomIdToWS(index).ToString()].ToString());
                        }
                        break;
                    case 5:
                        if(progress.Value.Equals(1f)) {
                            index++;
                            gameState.BonusTextures[4] = wwwObject.texture;
                            errorString.Value = wwwObject.error;
                            wwwObject = new WWW(urls[global::GameState.ConvertRoomIdToWS(index).ToString()].ToString());
                        }
                        break;
                    case 6:
                        if(progress.Value.Equals(1f)) {
                            index++;
                            gameState.BonusTextures[5] = wwwObject.texture;
                            errorString.Value = wwwObject.error;
                            wwwObject = new WWW(urls[global::GameState.ConvertRoomIdToWS(index).ToString()].ToString());
                        }
                        break;
                    case 7:
                        if(progress.Value.Equals(1f)) {
                            index++;
                            gameState.BonusTextures[6] = wwwObject.texture;
                            errorString.Value = wwwObject.error;
                            wwwObject = new WWW(urls[global::GameState.ConvertRoomIdToWS(index).ToString()].ToString());
                        }
                        break;
                    case 8:
                        if(progress.Value.Equals(1f)) {
                            index++;
                            gameState.BonusTextures[7] = wwwObject.texture;
                            errorString.Value = wwwObject.error;
                            wwwObject = new WWW(urls[global::GameState.ConvertRoomIdToWS(index).ToString()].ToString());
                        }
                        break;
                    case 9:
                        if(progress.Value.Equals(1f)) {
                            index++;
                            gameState.BonusTextures[8] = wwwObject.texture;
                            errorString.Value = wwwObject.error;
                            wwwObject = new WWW(urls[global::GameState.ConvertRoomIdToWS(index).ToString()].ToString());
                        }
                        break;
                    case 10:
                        if(progress.Value.Equals(1f)) {
                            index++;
                            gameState.BonusTextures[9] = wwwObject.texture;
                            errorString.Value = wwwObject.error;
                            wwwObject = new WWW(urls[global::GameState.ConvertRoomIdToWS(index).ToString()].ToString());
                        }
                        break;
                    // The last image starts no further request and index stays 11; Finish ends the
                    // per-frame polling.
                    case 11:
                        if(progress.Value.Equals(1f)) {
                            gameState.BonusTextures[10] = wwwObject.texture;
                            errorString.Value = wwwObject.error;
                            // The event choice reads the error of the request that just completed,
                            // which was copied on the line above.
                            Fsm.Event(string.IsNullOrEmpty(errorString.Value) ? isDone : isError);
                            Finish();
                        }
                        break;
                }
            }
            else {
                // Same sequence over the files BonusTable1 to BonusTable3 under
                // persistentDataPath, filling only slots 0 to 2 and finishing after the third
                // file.
                switch(index) {
                    case 1:
                        if(progress.Value.Equals(1f)) {
                            index++;
                            gameState.BonusTextures[0] = wwwObject.texture;
                            errorString.Value = wwwObject.error;
                            wwwObject = new WWW(protocol + Application.persistentDataPath + "/BonusTable" + 2 + ".png");
                        }
                        break;
                    case 2:
                        if(progress.Value.Equals(1f)) {
                            index++;
                            gameState.BonusTextures[1] = wwwObject.texture;
                            errorString.Value = wwwObject.error;
                            wwwObject = new WWW(protocol + Application.persistentDataPath + "/BonusTable" + 3 + ".png");
                        }
                        break;
                    case 3:
                        if(progress.Value.Equals(1f)) {
                            gameState.BonusTextures[2] = wwwObject.texture;
                            errorString.Value = wwwObject.error;
                            Fsm.Event(string.IsNullOrEmpty(errorString.Value) ? isDone : isError);
                            Finish();
                        }
                        break;

                }
            }
        }
    }
}
