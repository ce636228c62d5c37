// The start: a console host that runs the game from the title screen. It does Unity's part and no
// more: it builds the scenes' objects (Scenes.cs), keeps the frame loop, and turns typed lines into
// the player's touches:
//   tap NAME      press the named button and lift the finger a tenth of a second later
//   hold NAME     press the named button and keep the finger on it (enter, down)
//   release NAME  lift the finger from it (up, click, exit)
//   touch NAME    the hero goes to the named object and touches it (enters a room, stands by a torch)
//   leave NAME    the hero stops touching it
//   wait SECONDS  let the game run that long, at 60 frames a second
//   quit          stop; so does the end of input
// After each line it prints the scene, the open panels, and the hero's position, state and Hp.
using System;
using System.Globalization;
using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.SceneManagement;

static class Program
{
    static void Main()
    {
        Scenes.Setup();
        SceneManager.LoadScene(0);
        Host.Step();
        Console.WriteLine(Status());
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
            if (words.Length == 0) continue;
            if (words[0] == "quit") break;
            Console.WriteLine(Do(words[0], words.Length > 1 ? words[1] : string.Empty) ?? Status());
        }
    }

    static string Do(string verb, string arg)
    {
        if (verb == "wait")
        {
            if (!float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds)) return "wait takes seconds, e.g. wait 1.5";
            Host.Run(seconds);
            return null;
        }
        GameObject target = GameObject.Find(arg);
        if (target == null && verb is "tap" or "hold" or "release" or "touch" or "leave") return "no active object named " + arg;
        var contacts = UnityEngine.Object.FindObjectOfType<HeroContacts>();
        Collider2D collider = target?.GetComponent<Collider2D>();
        if (verb is "touch" or "leave" && (collider == null || contacts == null)) return "the hero cannot touch " + arg;
        switch (verb)
        {
            case "tap": Host.Hold(target); Host.Run(0.1f); Host.Release(target); break;
            case "hold": Host.Hold(target); break;
            case "release": Host.Release(target); break;
            case "touch": contacts.Reach(collider); break;
            case "leave": contacts.Leave(collider); break;
            default: return "unknown line: tap, hold, release, touch or leave NAME; wait SECONDS; quit";
        }
        Host.Step();
        return null;
    }

    static string Status()
    {
        string panels = string.Join(", ", Host.SceneObjects()
            .Where(o => o.activeInHierarchy && o.GetComponent<PanelBase>() != null)
            .Select(o => o.name.Replace("(Clone)", string.Empty)));
        string hero = Hero.Instance == null ? string.Empty
            : $" | hero {Hero.Instance.transform.position} {AnimFSM.Instance.currentState?.GetType().Name} Hp {Hero.Instance.Hp}";
        return $"[{Host.ActiveScene}] panels: {panels}{hero}";
    }
}
