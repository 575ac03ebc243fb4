// Stand-in for the Unity player's host side: boots a scene, runs frames (at a steady real-time rate,
// or with a fixed step for tests) and runs the typed commands of DESIGN.md against the world.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.StandIn;
using UnityEngine.UI;

namespace Player
{
    public static class Runner
    {
        /// <summary>Seconds a frame lasts in the normal (real-time) mode.</summary>
        public const float FramePeriod = 1f / 30f;

        /// <summary>When above 0, every frame's deltaTime is this and `wait s` runs s/FixedStep frames, each paced by a sleep of that length.</summary>
        public static float FixedStep;

        static readonly Stopwatch clock = new Stopwatch();
        static double lastFrame;
        static readonly List<GameObject> numbered = new List<GameObject>();

        public static bool QuitRequested
        {
            get { return Engine.QuitRequested; }
        }

        /// <summary>Loads the scene (Login, Main or Play) into a fresh world; Start runs in the first frame.</summary>
        public static void Boot(string scene = "Login")
        {
            Engine.LoadScene(scene);
            clock.Start();
            lastFrame = clock.Elapsed.TotalSeconds;
        }

        /// <summary>One frame: coroutines, Update, tweens, end-of-frame destroys, a pending scene switch.</summary>
        public static void Frame(float deltaTime)
        {
            Engine.Frame(deltaTime);
        }

        /// <summary>One frame at the mode's pace: the fixed step (then a sleep of that length), or the real time since the last frame (sleeping to keep the frame rate).</summary>
        public static void Tick()
        {
            if (FixedStep > 0)
            {
                Engine.Frame(FixedStep);
                Thread.Sleep(TimeSpan.FromSeconds(FixedStep));
                return;
            }
            double wait = lastFrame + FramePeriod - clock.Elapsed.TotalSeconds;
            if (wait > 0)
            {
                Thread.Sleep(TimeSpan.FromSeconds(wait));
            }
            double now = clock.Elapsed.TotalSeconds;
            Engine.Frame((float)(now - lastFrame));
            lastFrame = now;
        }

        /// <summary>Runs frames for the given game seconds (stops early on quit).</summary>
        public static void Wait(float seconds)
        {
            if (FixedStep > 0)
            {
                for (int i = (int)Math.Round(seconds / FixedStep); i > 0 && !QuitRequested; i--)
                {
                    Tick();
                }
                return;
            }
            double end = clock.Elapsed.TotalSeconds + seconds;
            while (clock.Elapsed.TotalSeconds < end && !QuitRequested)
            {
                Tick();
            }
        }

        /// <summary>Runs one typed command and returns what it prints (empty when it has nothing to say).</summary>
        public static string Execute(string line)
        {
            string[] words = line.Trim().Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                return "";
            }
            try
            {
                string command = words[0];
                if (command == "quit")
                {
                    Application.Quit();
                    return "";
                }
                if (command == "wait")
                {
                    Wait(float.Parse(words[1], CultureInfo.InvariantCulture));
                    return "";
                }
                if (command == "show" && words.Length == 1)
                {
                    return Show(null);
                }
                if (words.Length < 2)
                {
                    return "usage: show [target] | click|down|up|enter target | type target text | toggle target on|off | slide target value | pick target index | call target Method | wait seconds | quit\n";
                }
                GameObject target = Find(words[1]);
                if (target == null)
                {
                    return "no active object " + words[1] + "\n";
                }
                string arg = words.Length > 2 ? words[2] : "";
                switch (command)
                {
                    case "show":
                        return Show(target);
                    case "click":
                        // click calls only OnPointerClick on the named object or its nearest
                        // ancestor with a handler, after Engine.Mouse. In Unity, a real click is
                        // found by a raycast at the pointer, and the input module sends pointer
                        // down on press, then up and click on release. Here, down and up handlers
                        // run only through the separate down and up commands.
                        Engine.Mouse(true, true);
                        return Send<IPointerClickHandler>(target, h => h.OnPointerClick(new PointerEventData()));
                    case "down":
                        Engine.Mouse(true, false);
                        return Send<IPointerDownHandler>(target, h => h.OnPointerDown(new PointerEventData()));
                    case "up":
                        Engine.Mouse(false, true);
                        return Send<IPointerUpHandler>(target, h => h.OnPointerUp(new PointerEventData()));
                    case "enter":
                        return Send<IPointerEnterHandler>(target, h => h.OnPointerEnter(new PointerEventData()));
                    case "type":
                        string text = line.Trim().Substring(command.Length).TrimStart();
                        Get<InputField>(target).text = text.Length > words[1].Length ? text.Substring(words[1].Length + 1) : "";
                        return "";
                    case "toggle":
                        Get<Toggle>(target).isOn = arg == "on";
                        return "";
                    case "slide":
                        Get<Slider>(target).value = float.Parse(arg, CultureInfo.InvariantCulture);
                        return "";
                    case "pick":
                        Get<Dropdown>(target).value = int.Parse(arg);
                        return "";
                    case "call":
                        target.SendMessage(arg);
                        return "";
                }
                return "unknown command " + command + "\n";
            }
            catch (Exception e)
            {
                return e + "\n";
            }
        }

        static T Get<T>(GameObject target) where T : Component
        {
            T c = target.GetComponent<T>();
            if (c == null)
            {
                throw new InvalidOperationException(target.name + " has no " + typeof(T).Name);
            }
            return c;
        }

        /// <summary>#N from the last show, a path a/b/c (the first part an active object's name), or an active object's name; first in hierarchy order.</summary>
        static GameObject Find(string target)
        {
            int number;
            if (target.StartsWith("#") && int.TryParse(target.Substring(1), out number))
            {
                return number > 0 && number <= numbered.Count ? numbered[number - 1] : null;
            }
            string[] parts = target.Split(new char[] { '/' }, 2);
            foreach (GameObject g in Engine.Hierarchy(true))
            {
                if (g.name == parts[0])
                {
                    Transform t = parts.Length > 1 ? g.transform.Find(parts[1]) : g.transform;
                    if (t != null && t.gameObject.activeInHierarchy)
                    {
                        return t.gameObject;
                    }
                }
            }
            return null;
        }

        /// <summary>Delivers a pointer event to the target's active, enabled handlers, else to the nearest ancestor that has one; like Unity, a handler's exception is reported and the others still run.</summary>
        static string Send<T>(GameObject target, Action<T> deliver) where T : class
        {
            for (Transform t = target.transform; t != null; t = t.parent)
            {
                List<T> handlers = new List<T>();
                foreach (T h in t.gameObject.GetComponents<T>())
                {
                    if ((h as Behaviour).isActiveAndEnabled)
                    {
                        handlers.Add(h);
                    }
                }
                if (handlers.Count > 0)
                {
                    string errors = "";
                    foreach (T h in handlers)
                    {
                        try
                        {
                            deliver(h);
                        }
                        catch (Exception e)
                        {
                            errors += e + "\n";
                        }
                    }
                    return errors;
                }
            }
            return "no " + typeof(T).Name + " on " + target.name + " or its parents\n";
        }

        static string Show(GameObject target)
        {
            numbered.Clear();
            StringBuilder sb = new StringBuilder();
            if (target != null)
            {
                ShowTree(target, 0, sb);
            }
            else
            {
                foreach (GameObject g in Engine.Hierarchy(true))
                {
                    if (g.transform.parent == null)
                    {
                        ShowTree(g, 0, sb);
                    }
                }
            }
            return sb.ToString();
        }

        static void ShowTree(GameObject g, int depth, StringBuilder sb)
        {
            numbered.Add(g);
            sb.Append('#').Append(numbered.Count).Append(' ').Append(new string(' ', depth * 2)).Append(g.name);
            Text text = g.GetComponent<Text>();
            InputField input = g.GetComponent<InputField>();
            Toggle toggle = g.GetComponent<Toggle>();
            Slider slider = g.GetComponent<Slider>();
            Dropdown dropdown = g.GetComponent<Dropdown>();
            Image image = g.GetComponent<Image>();
            Button button = g.GetComponent<Button>();
            if (text != null)
            {
                sb.Append(" text=\"").Append(text.text.Replace("\n", "\\n")).Append('"');
            }
            if (input != null)
            {
                sb.Append(" input=\"").Append(input.text).Append('"');
            }
            if (toggle != null)
            {
                sb.Append(toggle.isOn ? " toggle=on" : " toggle=off");
            }
            if (slider != null)
            {
                sb.Append(" slider=").Append(slider.value.ToString(CultureInfo.InvariantCulture));
            }
            if (dropdown != null)
            {
                sb.Append(" pick=").Append(dropdown.value);
            }
            if (image != null && image.overrideSprite != null)
            {
                sb.Append(" sprite=").Append(image.overrideSprite.name);
            }
            if (button != null)
            {
                sb.Append(button.interactable ? " button" : " button=off");
            }
            sb.Append('\n');
            for (int i = 0; i < g.transform.childCount; i++)
            {
                GameObject child = g.transform.GetChild(i).gameObject;
                if (child.activeInHierarchy)
                {
                    ShowTree(child, depth + 1, sb);
                }
            }
        }
    }
}
