/*
 * Shows a gift icon once an interstitial ad is loaded; tapping it plays the icon's exit animation,
 * shows the ad half a second later and restarts the watch for the next ad. Coroutines are started
 * and stopped by name, because StopCoroutine with a string only stops coroutines started with that
 * string.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GifticonScript : MonoBehaviour {

    public GameObject Gift_CardPlay; 

	// Use this for initialization
	void Start () {
		
        Gift_CardPlay.SetActive(false);
		StartCoroutine("GiftCard_Animplay");

	}

    IEnumerator GiftCard_Animplay()
    {

        // Runs only when the ShowAds preference is 1, which is also its value when unset; polling
        // every 0.1 s ends once the icon is shown.
        if(PlayerPrefs.GetInt("ShowAds", 1) == 1)
        {
            while (!Gift_CardPlay.activeSelf)
            {
                yield return new WaitForSeconds(0.1f);
                if (GoogleMobileAdsDemoScript.Instance.interstitial.IsLoaded() && !Gift_CardPlay.activeSelf)
                {
                    Gift_CardPlay.SetActive(true);
                    Gift_CardPlay.GetComponent<Animator>().Play("gift_icon_idel_Anim");
                    break;
                }
                else if (!GoogleMobileAdsDemoScript.Instance.interstitial.IsLoaded() && Gift_CardPlay.activeSelf)
                {
                    Gift_CardPlay.SetActive(false);
                }
            }
        }
    }

    public void Gift_Card_Adsplay()
    {
        // _home on and both game flags off, so a failed show in ShowInterstitial opens no continue
        // panel.
        GoogleMobileAdsDemoScript.Instance._only_interstitial = false;
        GoogleMobileAdsDemoScript.Instance._home = true;
        GoogleMobileAdsDemoScript.Instance._game1 = false;
        GoogleMobileAdsDemoScript.Instance._game2 = false;

        StopCoroutine("GiftCard_Animplay");
        StartCoroutine("GiftCard_AnimPlay1");
        Gift_CardPlay.GetComponent<Animator>().Play("gift_icon_destroy_Anim");
    }

    IEnumerator GiftCard_AnimPlay1()
    {
        yield return new WaitForSeconds(0.5f);
        Gift_CardPlay.SetActive(false);
        GoogleMobileAdsDemoScript.Instance.ShowInterstitial();
        StartCoroutine("GiftCard_Animplay");
    }
}
