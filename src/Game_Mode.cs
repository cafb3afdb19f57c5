/*
 * Keeps game-wide settings in static fields that every scene sees, and offers a coroutine that
 * opens Android's share sheet.
 */
using System.Collections;
using UnityEngine;

public static class Game_Mode
{
    public enum Play_Mode { first, second }
    public enum Player_Mode { None, running, gameover }

    /// <summary>
    /// Scenes.Pillars reads this when it builds PlayScene2 or PlayScene3: second adds the
    /// mountains.
    /// </summary>
    public static Play_Mode play_mode;
    public static Player_Mode player_mode;
    public static bool second_time;

    // Opens Android's share sheet with a line inviting to play the game and its store link.
    public static IEnumerator Share_Game_1()
    {
        // The intent is built only after the current frame has finished rendering.
        yield return new WaitForEndOfFrame();
        AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
        AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
        intentObject.Call<AndroidJavaObject>("setAction", "android.intent.action.SEND");
        intentObject.Call<AndroidJavaObject>("setType", "text/plain");
        intentObject.Call<AndroidJavaObject>("putExtra", "android.intent.extra.TEXT",
            "Come and play " + Application.productName + " with me: https://play.google.com/store/apps/details?id=" + Application.identifier);
        AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
        // createChooser wraps the send intent, so a picker titled Share via is started instead of
        // the intent itself.
        AndroidJavaObject chooser = intentClass.CallStatic<AndroidJavaObject>("createChooser", intentObject, "Share via");
        currentActivity.Call("startActivity", chooser);
    }
}
