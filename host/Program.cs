// The start program: does Unity's part and no more. It lays out the scenes (Scenes.cs), keeps PlayerPrefs in a
// file, loads HomeScene, then reads one command a line from standard input, runs the frames and feeds the
// player's input.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    public static void Main()
    {
        Scenes.Setup();
        // Application.productName is set in Scenes.Setup, so Setup has to run first or the file
        // lands in a folder with another name; SpecialFolderOption.Create makes the application
        // data folder itself if it is missing.
        PlayerPrefs.file = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData, Environment.SpecialFolderOption.Create), Application.productName, "PlayerPrefs.txt");
        Engine.LoadScene("HomeScene");
        string line;
        // QuitRequested is checked before reading, so a game that asks to quit ends the loop
        // without waiting for another line; end of input (null) also stops it.
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            // A bad or missing number makes float.Parse in Number throw FormatException; the
            // command list is printed instead and the loop goes on. Other exceptions are not
            // caught here.
            try { Run(line); }
            catch (FormatException) { Run("help"); }
        }
    }

    // Runs one command; the tests drive the game through here too.
    public static void Run(string line)
    {
        // At most two parts: the command word and everything after it, so "click Game1" gives
        // click and Game1. A blank line gives no words, FirstOrDefault gives null, and the null
        // case does nothing.
        string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        string argument = words.Length > 1 ? words[1].Trim() : "";
        switch (words.FirstOrDefault())
        {
            case "wait":
                // Seconds turn into frames at 60 a second: wait 0.5 runs 30 frames, and wait 0 or
                // a negative number runs none.
                for (int i = (int)Math.Round(Number(argument) * 60); i > 0 && !Engine.QuitRequested; i--) Engine.Frame();
                break;
            case "press":
                Frame(mouseButtonDown: true);
                break;
            case "release":
                Frame(mouseButtonUp: true);
                break;
            case "esc":
                Frame(escapeKey: true);
                break;
            case "click":
                Click(argument);
                break;
            case "drag":
                Drag(Number(argument));
                break;
            case "show":
                Console.WriteLine("Scene: " + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
                foreach (GameObject root in Engine.SceneObjects().Where(g => g.transform.parent == null)) Show(root, "");
                break;
            case null:
                break;
            default:
                Console.WriteLine("Commands: wait S, press, release, esc, click NAME, drag DX, show, quit");
                break;
        }
    }

    static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

    static void Frame(bool mouseButtonDown = false, bool mouseButtonUp = false, bool escapeKey = false, Vector2? dragDelta = null)
    {
        Engine.SetInput(mouseButtonDown, mouseButtonUp, escapeKey, dragDelta);
        Engine.Frame();
    }

    static void Click(string name)
    {
        Button button = UnityEngine.Object.FindObjectsOfType<Button>().FirstOrDefault(b => b.name == name && b.enabled);
        if (button == null)
        {
            Console.WriteLine("No active button named " + name);
            return;
        }
        // The listeners are called directly, not through pointer input. An exception from one is
        // printed and swallowed so the session goes on, and one frame follows either way so that
        // what the handler changed gets processed.
        try { button.onClick.Invoke(); }
        catch (Exception e) { Console.WriteLine(e.GetType().Name + ": " + e.Message + " in " + name + "\n" + e.StackTrace); }
        Engine.Frame();
    }

    // The finger goes down, moves the content dx sideways at 600 units a second, holds still for a quarter of a
    // second and is lifted.
    static void Drag(float dx)
    {
        if (!UnityEngine.Object.FindObjectOfType<ScrollRect>())
        {
            Console.WriteLine("No active scroll view");
            return;
        }
        // The move is cut into steps of at most 10 units, one per frame: dx 600 gives 60 steps of
        // 10 over 60 frames, which at 60 frames a second is the 600 units a second above. dx 0
        // still gives one step of 0.
        int steps = Math.Max(1, (int)Math.Ceiling(Math.Abs(dx) / 10));
        // After the steps come 15 frames with no movement, the quarter second of holding still;
        // the button goes down only on the first frame.
        for (int i = 0; i < steps + 15; i++)
            Frame(mouseButtonDown: i == 0, dragDelta: new Vector2(i < steps ? dx / steps : 0, 0));
        Frame(mouseButtonUp: true);
    }

    static void Show(GameObject g, string indent)
    {
        // activeSelf is false for an object switched off itself, and returning here also leaves
        // out its whole subtree.
        if (!g.activeSelf) return;
        string line = indent + g.name + " " + g.transform.position;
        if (g.GetComponent<Text>() is Text text) line += " text=\"" + text.text + "\"";
        if (g.GetComponent<TextMesh>() is TextMesh mesh) line += " text=\"" + mesh.text + "\"";
        // fillAmount prints with up to three decimals and a dot, such as 0.5 or 0.333.
        if (g.GetComponent<Image>() is Image image) line += " image=" + (image.sprite ? image.sprite.name : "none") + " fill=" + image.fillAmount.ToString("0.###", CultureInfo.InvariantCulture);
        if (g.GetComponent<SpriteRenderer>() is SpriteRenderer sprite) line += " sprite=" + (sprite.sprite ? sprite.sprite.name : "none");
        Console.WriteLine(line);
        for (int i = 0; i < g.transform.childCount; i++) Show(g.transform.GetChild(i).gameObject, indent + "  ");
    }
}
