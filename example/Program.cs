// The host's part: loads the first scene, steps frames and hands on what a user or the Android side does, one command a line.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program {
    const float Frame = 1 / 60f;

    public static void Main(string[] args) {
        Scenes.Register();
        // Saved data goes to a "trainer" folder under the user's local application data, and the
        // folder is created before any scene runs so that code writing there finds it present.
        Application.persistentDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "trainer");
        Directory.CreateDirectory(Application.persistentDataPath);
        // Register has to come first, because it fills Engine.Scenes with the builders; the first
        // argument names the starting scene, and "Launch" is used when there is none.
        SceneManager.LoadScene(args.Length > 0 ? args[0] : "Launch");
        // Steps a tenth of a second of frames so that the first scene wakes and starts before any
        // command is read.
        Run(0.1f);
        string line;
        // Reading ends at the end of input, or once the Android side's finish call has set
        // Engine.ActivityFinished.
        while (!Engine.ActivityFinished && (line = Console.ReadLine()) != null) {
            // Empty entries are dropped, so runs of spaces count as one, and a blank line gives no
            // words and is skipped.
            string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (w.Length > 0) Command(w);
        }
        if (Engine.ActivityFinished) Console.WriteLine("activity finished");
    }

    // Frames as they come in time, so that downloads go on meanwhile.
    static void Run(float seconds) {
        // Each pass advances one 1/60 s frame, so Run(0.1f) takes about six frames. A finish stops
        // it between frames.
        for (float t = 0; t < seconds && !Engine.ActivityFinished; t += Frame) {
            Engine.Step(Frame);
            Thread.Sleep(TimeSpan.FromSeconds(Frame));
        }
    }

    static void Command(string[] w) {
        // The second word is read as an object path; target is null when nothing matches or there
        // is no second word.
        GameObject target = w.Length > 1 ? Engine.Find(w[1]) : null;
        switch (w[0]) {
            case "send":
                // send does not use the path lookup: it takes the first root object whose name
                // equals the second word exactly and which is itself active. It expects the method
                // name as the third word, and the argument is optional.
                target = Engine.Roots.FirstOrDefault(r => r.name == w[1] && r.activeSelf);
                if (target == null) Console.WriteLine("no object " + w[1]);
                else target.SendMessage(w[2], w.Length > 3 ? w[3] : null);
                break;
            case "click":
                // The mouse is moved onto the target before the click, so code that reads
                // Input.mousePosition sees where the click landed.
                if (target != null) Input.mousePosition = target.transform.position;
                if (target == null || !Engine.Click(target)) Console.WriteLine("nothing to click at " + w[1]);
                break;
            case "finger":
                FingerGestures.FingerDown(0, new Vector2(Num(w[1]), Num(w[2])));
                break;
            case "tap":
                TBTap tap = target?.GetComponent<TBTap>();
                // The optional third word is the tap count and defaults to 1; the tap is raised at
                // the current mouse position.
                Console.WriteLine(tap != null && tap.RaiseTap(0, Input.mousePosition, w.Length > 2 ? int.Parse(w[2]) : 1) ? "tap raised" : "no tap");
                break;
            case "press":
                TBLongPress press = target?.GetComponent<TBLongPress>();
                Console.WriteLine(press != null && press.RaiseLongPress(0, Input.mousePosition) ? "long press raised" : "no long press");
                break;
            case "wait":
                Run(Num(w[1]));
                // wait runs its own frames and returns, skipping the tenth of a second that
                // follows the other commands.
                return;
            case "show":
                Show();
                // show only prints and advances no time.
                return;
            default:
                Console.WriteLine("commands: send OBJECT METHOD [ARG], click PATH, finger X Y, tap PATH [COUNT], press PATH, wait SECONDS, show");
                return;
        }
        // After send, click, finger, tap and press, a tenth of a second of frames lets their
        // effects start before the next line is read.
        Run(0.1f);
    }

    /// <summary>
    /// Invariant culture, so "0.5" means half whatever the machine's locale is.
    /// </summary>
    static float Num(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    static void Show() {
        Console.WriteLine("scene: " + SceneManager.GetActiveScene().name);
        foreach (GameObject root in Engine.Roots) Show(root, root.name);
    }

    static void Show(GameObject go, string path) {
        // An inactive object is skipped together with its whole subtree, because the recursion
        // into children never runs.
        if (!go.activeSelf) return;
        string s = path;
        Transform t = go.transform;
        // Only values that are not zero are printed; the main camera, for example, prints "Main
        // Camera at (0.00, 1.00, -10.00)".
        if (t.position.x != 0 || t.position.y != 0 || t.position.z != 0) s += " at " + t.position;
        if (t.localEulerAngles.x != 0 || t.localEulerAngles.y != 0 || t.localEulerAngles.z != 0) s += " angles " + t.localEulerAngles;
        Text text = go.GetComponent<Text>();
        if (text != null) s += " \"" + text.text + "\"";
        Image image = go.GetComponent<Image>();
        if (image != null && image.sprite != null) s += " sprite " + image.sprite.name;
        Button button = go.GetComponent<Button>();
        if (button != null && !button.enabled) s += " (disabled)";
        Renderer renderer = go.GetComponent<Renderer>();
        if (renderer != null) s += (renderer.enabled ? " material " : " hidden, material ") + string.Join(",", renderer.materials.Select(m => m != null ? m.name : "none"));
        // Only the first material's offset is checked, and only when its x is not zero.
        if (renderer != null && renderer.material.GetTextureOffset("_MainTex").x != 0) s += " offset " + renderer.material.GetTextureOffset("_MainTex");
        Animation ani = go.GetComponent<Animation>();
        if (ani != null) foreach (AnimationState a in ani.Playing) s += string.Format(CultureInfo.InvariantCulture, " plays {0} at {1:F2}s of {2:F2}s speed {3}", a.name, a.time, a.length, a.speed);
        AudioSource audio = go.GetComponent<AudioSource>();
        if (audio != null && audio.isPlaying) s += " sound " + audio.clip.name;
        // lastOneShot is never cleared, so the most recent one-shot sound is listed on every later
        // show.
        if (audio != null && audio.lastOneShot != null) s += " one shot " + audio.lastOneShot.name;
        Console.WriteLine(s);
        // Child paths join names with "/", as in "Model/手柄/Grip", the same form that click, tap
        // and press take.
        foreach (Transform child in t) Show(child.gameObject, path + "/" + child.name);
    }
}
