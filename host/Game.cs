/*
 * Runs the game without a screen or keyboard and prints what the player would see. The constructor
 * hands SceneManager a builder that runs Scenes.Build and reports each load, empties the input
 * state, then loads the chosen scene. Each Command line then becomes one or more input frames,
 * each followed by Engine.Step, and ends with one summary line of the scene, the player's position
 * and the enabled texts. The quit flag is set through the static current field when
 * Application.quitting fires; it stops stepping mid-run and makes later lines do nothing.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The start: builds a scene of the build list and plays it at 60 frames a second on typed lines,
/// printing what the screen would show.
/// </summary>
public class Game
{
    /// <summary>
    /// Set by each constructor, so the static quitting handler reaches the instance made last.
    /// </summary>
    static Game current;
    readonly TextWriter output;
    public bool quit { get; private set; }

    /// <summary>
    /// Subscribed once per process, before any instance exists; the handler marks whichever Game is
    /// current.
    /// </summary>
    static Game() => Application.quitting += () => current.quit = true;

    public Game(int scene, TextWriter output)
    {
        current = this;
        this.output = output;
        // Runs for each scene that SceneManager.Build makes, after Build has set the active index.
        SceneManager.builder = index =>
        {
            Scenes.Build(index);
            output.WriteLine("scene " + index + " loaded");
        };
        Input.SetJoystickNames();
        // Two empty frames leave both the held set and the one before it empty, so no button
        // starts out pressed or just released.
        Input.SetFrame(new string[0], new Dictionary<string, float>());
        Input.SetFrame(new string[0], new Dictionary<string, float>());
        Engine.Load(scene);
    }

    /// <summary>
    /// "[frames] [button ...] [Axis=value ...]" holds those buttons and sets those axes for that many
    /// frames (default 1); "pad NAME[,NAME ...]" sets the joystick names ("pad" alone: none); "show"
    /// prints every active object.
    /// </summary>
    public void Command(string line)
    {
        string[] words = line.Split(' ', System.StringSplitOptions.RemoveEmptyEntries);
        string first = words.FirstOrDefault() ?? "";
        // After a quit, every line is ignored, even show and pad.
        if (quit) return;
        if (first == "show")
        {
            Show();
            return;
        }
        if (first == "pad")
        {
            // The first word is "pad", so dropping three characters of the trimmed line leaves the
            // names: "pad A, B" gives ["A", "B"], and a bare "pad" gives none.
            string names = line.Trim().Substring(3).Trim();
            Input.SetJoystickNames(names.Length == 0 ? new string[0] : names.Split(',').Select(n => n.Trim()).ToArray());
            return;
        }
        // For "5 Jump Horizontal=-1" this gives 5 frames, buttons [Jump] and axes {Horizontal:
        // -1}. A number word is also kept out of the buttons. "0" runs no frame but still prints
        // the summary. A repeated axis name or an unparsable value throws.
        int frames = int.TryParse(first, out int n) ? n : 1;
        var buttons = words.Where(w => !int.TryParse(w, out _) && !w.Contains('=')).ToList();
        var axes = words.Where(w => w.Contains('=')).ToDictionary(w => w.Split('=')[0], w => float.Parse(w.Split('=')[1], CultureInfo.InvariantCulture));
        // The same buttons go into every frame, so GetButtonDown sees a press only on the first
        // frame, and only if the previous line did not hold that button too.
        for (int i = 0; i < frames && !quit; i++)
        {
            Input.SetFrame(buttons, axes);
            Engine.Step();
        }
        // Quit can fire during any Step, which ends the loop early.
        if (quit)
        {
            output.WriteLine("the game quit");
            return;
        }
        GameObject player = GameObject.Find("Player");
        // Newlines in texts are escaped so each summary stays on one output line.
        var texts = Engine.SceneObjects().SelectMany(g => g.GetComponents<Text>()).Where(t => t.enabled);
        output.WriteLine("scene " + SceneManager.GetActiveScene().buildIndex + " | player " + (player == null ? "none" : player.transform.position.ToString())
            + string.Concat(texts.Select(t => " | " + t.name + " \"" + t.text.Replace("\n", "\\n") + "\"")));
    }

    void Show()
    {
        foreach (GameObject g in Engine.SceneObjects())
        {
            var parts = new List<string>();
            foreach (var sr in g.GetComponents<SpriteRenderer>().Where(s => s.enabled))
                parts.Add("sprite " + sr.sprite?.name + (sr.flipX ? " flipped" : "") + " " + sr.color);
            foreach (var graphic in g.GetComponents<Graphic>().Where(t => t.enabled))
                parts.Add((graphic is Text text ? "text \"" + text.text.Replace("\n", "\\n") + "\"" : "image") + " " + graphic.color * graphic.canvasRenderer.GetColor());
            parts.AddRange(g.GetComponents<Slider>().Select(s => "slider " + s.value.ToString("0.00")));
            parts.AddRange(g.GetComponents<Light>().Where(l => l.enabled).Select(l => "light " + l.range.ToString("0.00")));
            // Only the main camera lists its enabled behaviours, which shows which camera effects
            // are on.
            if (g.tag == "MainCamera")
                parts.AddRange(g.GetComponents<Behaviour>().Where(b => b.enabled && !(b is Camera)).Select(b => "on " + b.GetType().Name));
            parts.AddRange(g.GetComponents<AudioSource>().Where(a => a.isPlaying).Select(a => "playing " + a.clip?.name));
            output.WriteLine(g.name + " " + g.transform.position + (parts.Count > 0 ? ": " + string.Join(", ", parts) : ""));
        }
    }
}
