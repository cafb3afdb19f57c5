/*
 * Gives each xUnit test class a game host it drives with text commands through Program.Run, and
 * captures everything printed to the console. The constructor resets static game state,
 * PlayerPrefs, the platform and the rewarded video singleton, and only then calls Scenes.Start.
 * Dispose puts back the console and the screen size, clears the purchase flag and WWW_BASE_URL,
 * and stops the listener if Online started one. The tests share statics and the process-wide
 * Console.Out, which is why the assembly attribute turns off parallel runs.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts as a fresh run: empty PlayerPrefs, the home scene, and drives the game through the host's
// commands, then reads the game's objects and what was printed.
public abstract class HostTest : IDisposable
{
    /// <summary>
    /// Kept so Dispose can put back the real console after the test has redirected it.
    /// </summary>
    readonly TextWriter console = Console.Out;
    /// <summary>
    /// Buffers all output of one test; Output and Count read from it.
    /// </summary>
    readonly StringWriter output = new StringWriter();
    /// <summary>
    /// Stays null unless Online runs, which is why Dispose stops it with ?.
    /// </summary>
    HttpListener server;

    protected HostTest()
    {
        // Redirected before Scenes.Start so that whatever the first scene prints on startup is
        // captured too.
        Console.SetOut(output);
        PlayerPrefs.DeleteAll();
        Time.timeScale = 1f;
        Engine.QuitRequested = false;
        Game_Mode.second_time = false;
        Game_Mode.player_mode = Game_Mode.Player_Mode.None;
        // Set before Scenes.Start so that the first scene already reads this platform and the
        // fresh ad instance.
        Application.platform = RuntimePlatform.Android;
        RewardBasedVideoAd.Instance = new RewardBasedVideoAd();
        Scenes.Start();
    }

    public void Dispose()
    {
        Console.SetOut(console);
        // Restores 1080x1920, the size the camera assertions compute with (1920f / 1080f).
        Screen.width = 1080;
        Screen.height = 1920;
        UnityPurchasing.paid = false;
        Environment.SetEnvironmentVariable("WWW_BASE_URL", null);
        // Stopping the listener makes the blocked GetContext throw, and the catch then ends the
        // answering thread.
        server?.Stop();
    }

    protected string Output => output.ToString();

    protected void Run(params string[] commands)
    {
        foreach (string command in commands) Program.Run(command);
    }

    /// <summary>
    /// Uses the invariant culture so the decimal point is always "."; for example 1.2f is sent as
    /// "wait 1.2" and never "wait 1,2".
    /// </summary>
    protected void Wait(float seconds) => Run("wait " + seconds.ToString(CultureInfo.InvariantCulture));

    // Holds for as long as the distance needs: the pressure grows 0.008 a frame from the press.
    protected void Jump(float distance, float pressureToDistance)
    {
        Run("press");
        // Converts the distance to whole frames, clamps them to 1..120 and waits one frame less at
        // 60 a second. Example: distance 2 with ratio 8 gives 2 / 0.064 = 31.25, rounded to 31
        // frames, so it waits 30 / 60 = 0.5 s. Distance 8 with ratio 8 gives 125, which is clamped
        // to 120, so it waits 119 / 60 s.
        Wait((Mathf.Clamp((float)Math.Round(distance / (0.008f * pressureToDistance)), 1, 120) - 1) / 60f);
        Run("release");
    }

    /// <summary>
    /// First throws InvalidOperationException when no scene object has that name.
    /// </summary>
    protected static GameObject Find(string name) => Engine.SceneObjects().First(g => g.name == name);

    protected static T Find<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType<T>();

    protected static string Scene => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;

    /// <summary>
    /// Counts output lines, so a message printed twice on separate lines counts 2.
    /// </summary>
    protected int Count(string text) => Output.Split('\n').Count(l => l.Contains(text));

    // Online: every request goes to a server on this machine that answers 200.
    protected void Online()
    {
        int port;
        for (;;)
        {
            // Tries random ports until Start succeeds; a port that is already taken throws
            // HttpListenerException and the loop tries another.
            port = new System.Random().Next(20000, 60000);
            server = new HttpListener();
            server.Prefixes.Add("http://127.0.0.1:" + port + "/");
            try { server.Start(); break; }
            catch (HttpListenerException) { }
        }
        // Runs as a background thread so it cannot keep the test process alive after the run.
        new Thread(() =>
        {
            try
            {
                while (server.IsListening)
                {
                    // Blocks until a request arrives; it throws once Dispose stops the listener,
                    // and the empty catch lets the thread finish.
                    HttpListenerContext context = server.GetContext();
                    context.Response.StatusCode = 200;
                    context.Response.Close();
                }
            }
            catch (Exception) { }
        }) { IsBackground = true }.Start();
        // Set only after Start has succeeded, so any request made through this base URL finds a
        // listener ready.
        Environment.SetEnvironmentVariable("WWW_BASE_URL", "http://127.0.0.1:" + port);
    }
}
