/*
 * Runs the game without a window, driven by standard input. Main builds the room with Room.Build,
 * then passes each line to Command until input ends or Application.quitting fires. Command takes
 * the first word as a verb: it sets the pointer, buttons or axes through Input, or advances the
 * world with Engine.Frame, one FrameSeconds step at a time. Time moves only in wait, click and
 * rclick. Show prints the clock, then each active object that draws, animates, films or plays,
 * with its screen pixel from Camera.main, then the mixer's two bus volumes.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// The start: does the host's part. It builds the room, runs the frames and takes the player's
/// pointer, clicks and keys as typed commands, one a line, until the input ends.
/// </summary>
public static class Program
{
    /// <summary>
    /// Thirty frames a second, so "wait 1" runs Round(1 / (1/30)) = 30 frames and "wait 0.5" runs
    /// 15.
    /// </summary>
    public const float FrameSeconds = 1f / 30f;

    public static void Main()
    {
        Room.Build();
        bool quit = false;
        // Application.Quit raises quitting, so the loop stops before it reads another line.
        Application.quitting += () => quit = true;
        string line;
        while (!quit && (line = Console.ReadLine()) != null)
        {
            Command(line);
        }
    }

    public static void Command(string line)
    {
        // Empty entries are dropped, so a blank or all-space line has no words and does nothing.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return;
        }
        try
        {
            switch (words[0])
            {
                case "wait":
                    // A negative time gives a count of zero or less, so no frame runs.
                    for (int i = (int)Math.Round(Number(words[1]) / FrameSeconds); i > 0; i--)
                    {
                        Engine.Frame(FrameSeconds);
                    }
                    break;
                case "mouse":
                    Input.SetMousePosition(Number(words[1]), Number(words[2]));
                    break;
                case "click":
                case "rclick":
                    // The button is held for one frame and released in the next, so the game sees
                    // GetMouseButtonUp in that second frame.
                    int button = words[0] == "click" ? 0 : 1;
                    Input.SetMouseButton(button, true);
                    Engine.Frame(FrameSeconds);
                    Input.SetMouseButton(button, false);
                    Engine.Frame(FrameSeconds);
                    break;
                case "key":
                    // Values outside -1 to 1 are clamped, so "key Horizontal 3" sets 1.
                    Input.SetAxis(words[1], Math.Clamp(Number(words[2]), -1, 1));
                    break;
                case "send":
                    GameObject target = GameObject.Find(words[1]);
                    if (target == null)
                    {
                        Console.WriteLine("no object " + words[1]);
                        break;
                    }
                    // The fourth word, if there is one, goes as the message's only argument;
                    // otherwise null is passed.
                    target.SendMessage(words[2], words.Length > 3 ? words[3] : null);
                    break;
                case "show":
                    Show();
                    break;
                default:
                    Console.WriteLine("unknown command: " + words[0]);
                    break;
            }
        }
        catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException || e is System.Reflection.TargetParameterCountException)
        {
            // A missing word raises IndexOutOfRangeException and a bad number raises
            // FormatException, and both end here as one line; exception types not listed leave
            // Command.
            Console.WriteLine("cannot do: " + line);
        }
    }

    /// <summary>
    /// Invariant culture reads "0.5" the same on every machine.
    /// </summary>
    static float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);

    /// <summary>
    /// What the screen shows and the speakers play, an object a line.
    /// </summary>
    static void Show()
    {
        Camera camera = Camera.main;
        Console.WriteLine(FormattableString.Invariant($"time {Time.time:0.00} unscaled {Time.unscaledTime:0.00} timeScale {Time.timeScale}"));
        foreach (GameObject o in GameObject.all.Where(o => o.activeInHierarchy))
        {
            string parts = "";
            foreach (Renderer r in o.GetComponents<Renderer>().Where(r => r.enabled))
            {
                parts += " material " + r.material?.name;
                if (r is LineRenderer line && line.positionCount > 0)
                {
                    parts += " end" + Pixel(camera, line.GetPosition(line.positionCount - 1));
                }
            }
            Animator animator = o.GetComponent<Animator>();
            if (animator != null)
            {
                parts += " animator" + string.Concat(animator.flags.Select(f => " " + f.Key + "=" + f.Value));
            }
            if (o.GetComponent<Camera>() != null)
            {
                parts += " camera";
            }
            foreach (AudioSource s in o.GetComponents<AudioSource>().Where(s => s.isPlaying))
            {
                parts += FormattableString.Invariant($" plays {s.clip.name} at {s.volume:0.00} on {s.outputAudioMixerGroup?.name}");
            }
            // An object with none of the parts above prints nothing, so objects with nothing to
            // show are skipped.
            if (parts != "")
            {
                Vector3 angles = o.transform.rotation.eulerAngles;
                Console.WriteLine($"{o.name}{Pixel(camera, o.transform.position)} turned ({Degrees(angles.x)},{Degrees(angles.y)},{Degrees(angles.z)}){parts}");
            }
        }
        if (Diary.instance != null && Diary.instance.mainMixer != null)
        {
            Diary.instance.mainMixer.GetFloat("MusicVolume", out float musicVolume);
            Diary.instance.mainMixer.GetFloat("SFXVolume", out float sfxVolume);
            Console.WriteLine(FormattableString.Invariant($"mixer MusicVolume {musicVolume} dB SFXVolume {sfxVolume} dB"));
        }
    }

    static string Pixel(Camera camera, Vector3 position)
    {
        Vector3 p = camera.WorldToScreenPoint(position);
        // Points behind the camera (z not above 0) get no pixel text.
        return p.z > 0 ? $" at pixel ({MathF.Round(p.x)},{MathF.Round(p.y)})" : "";
    }

    /// <summary>
    /// Adding 0f turns a rounded -0 into 0, and % 360 turns 359.7, which rounds to 360, into 0.
    /// </summary>
    static float Degrees(float angle) => (MathF.Round(angle) + 0f) % 360;
}
