/*
 * Loads one startup advertisement image and shares it through gameState.AdsTextures and
 * storeTexture. OnEnter decodes the startUpAds JSON. When that text equals the urlAdsLocal
 * preference, the image is read from the cached Ads.png; otherwise it is downloaded from the pic
 * URL and the link URL is stored as urlAdsLink. OnUpdate polls the request. On success it saves a
 * downloaded image to Ads.png, sets haveEvent to 1 and sends isDone; a failure sets haveEvent to 0
 * and sends isError.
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

  [ActionCategory("Web Player")]
  public class WWWEvent : ActionBase
  {

    [ActionSection("Results")]

    [UIHint(UIHint.Variable)]
    public FsmTexture storeTexture;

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

    bool isLocal;
    WWW wwwObject;
    string protocol;

    IDictionary urls;

    public override void Reset()
    {
      errorString = null;
      progress = null;
      isDone = null;
    }

    // Code that runs on entering the state.
    public override void OnEnter()
    {
      urls = JSON.JsonDecode(PlayerPrefs.GetString("startUpAds")) as IDictionary;

      // An empty pic value means there is no ad to show, and it is handled like a failure.
      if (urls == null || urls["pic"].ToString() == string.Empty)
      {
        PlayerPrefs.SetInt("haveEvent", 0);
        Fsm.Event(isError);
        Finish();
        return;
      }
      else
      {
        // The cache key is the whole startUpAds text, so any change to it, even to the link alone,
        // forces a new download.
        if (PlayerPrefs.GetString("startUpAds") == PlayerPrefs.GetString("urlAdsLocal"))
        {
          isLocal = true;
        }
        else
        {
          isLocal = false;
        }

      }



      protocol = "file://";

      // Start the download
      if (!isLocal)
      {
        urls = JSON.JsonDecode(PlayerPrefs.GetString("startUpAds")) as IDictionary;
        if (urls == null)
        {
          Finish();
          return;
        }
        // urlAdsLink is written only on the download path; the cached path keeps the value saved
        // by the earlier download.
        PlayerPrefs.SetString("urlAdsLink", urls["link"].ToString());
        wwwObject = new WWW(urls["pic"].ToString());
      }
      else
      {
        wwwObject = new WWW(protocol + Application.persistentDataPath + "/Ads.png");
      }


    }

    // Code that runs every frame.

    public override void OnUpdate()
    {
      if (wwwObject == null)
      {
        errorString.Value = "WWW Object is Null!";
        PlayerPrefs.SetInt("haveEvent", 0);
        Fsm.Event(isError);
        Finish();
        return;
      }

      errorString.Value = wwwObject.error;
      // A request error clears haveEvent, so later readers of that preference see no ad.
      if (!string.IsNullOrEmpty(wwwObject.error))
      {
        PlayerPrefs.SetInt("haveEvent", 0);
        Fsm.Event(isError);
        Finish();
        return;
      }

      // Update results

      progress.Value = wwwObject.progress;
      if (!isLocal)
      {
        // The texture is read only once progress equals exactly 1.
        if (progress.Value.Equals(1f))
        {
          gameState.AdsTextures = wwwObject.texture;
          storeTexture.Value = gameState.AdsTextures;
          errorString.Value = wwwObject.error;
          // The decoded texture is re-encoded, so Ads.png holds PNG data whatever image format was
          // downloaded.
          byte[] bytes = wwwObject.texture.EncodeToPNG();
          File.WriteAllBytes(Application.persistentDataPath + "/Ads.png", bytes);
          // The cache key is saved once the file is, so a failed download is tried again.
          PlayerPrefs.SetString("urlAdsLocal", PlayerPrefs.GetString("startUpAds"));
          PlayerPrefs.SetInt("haveEvent", 1);
          Fsm.Event(isDone);
          Finish();
        }
      }
      else
      {
        if (progress.Value.Equals(1f))
        {
          gameState.AdsTextures = wwwObject.texture;
          storeTexture.Value = gameState.AdsTextures;
          errorString.Value = wwwObject.error;
          PlayerPrefs.SetInt("haveEvent", 1);
          Fsm.Event(isDone);
          Finish();
        }
      }
    }
  }
}
