// The start: loads the main scene, then plays the game from typed commands, one a line:
//   <object path> <Method> [arg]   a click or a physics event, sent with SendMessage
//   show <panel>                   what a panel button does
//   wait <seconds>                 lets simulated time run
//   quit
// After each command it prints what is on screen and the log lines the command caused.
using System;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        Console.Write(Start());
        string line;
        while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
        {
            Console.WriteLine("> " + line);
            Console.Write(Execute(line));
        }
    }

    public static string Start()
    {
        return Capture(delegate
        {
            Scenes.Register();
            Host.LoadScene(ProductInfo.Instance.mainScene);
            Host.Run(0.2f);
        });
    }

    public static string Execute(string line)
    {
        string[] words = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
        return Capture(delegate
        {
            if (words.Length == 0)
            {
                return;
            }
            if (words[0] == "quit")
            {
                Application.Quit();
                return;
            }
            if (words[0] == "wait")
            {
                Host.Run(float.Parse(words[1]));
                return;
            }
            if (words[0] == "show")
            {
                UI.instance.ShowPanel(UI.instance.transform.Find(words[1]).gameObject);
            }
            else
            {
                GameObject target = Find(words[0]);
                if (target == null)
                {
                    Debug.LogError("No object " + words[0]);
                    return;
                }
                if (words.Length > 2)
                {
                    target.SendMessage(words[1], words[2]);
                }
                else
                {
                    target.SendMessage(words[1]);
                }
            }
            Host.Run(0.1f);
        });
    }

    /// <summary>
    /// A path from a root object; a number picks a child by its place, for tiles that share a name.
    /// </summary>
    public static GameObject Find(string path)
    {
        string[] names = path.Split('/');
        GameObject found = GameObject.Find(names[0]);
        for (int i = 1; i < names.Length && found != null; i++)
        {
            Transform child = found.transform.Find(names[i]);
            int index;
            if (child == null && int.TryParse(names[i], out index) && index < found.transform.childCount)
            {
                child = found.transform.GetChild(index);
            }
            found = child != null ? child.gameObject : null;
        }
        return found;
    }

    /// <summary>
    /// Runs the action, then tells what is on screen and what was logged meanwhile.
    /// </summary>
    private static string Capture(Action action)
    {
        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        try
        {
            action();
        }
        catch (Exception e)
        {
            Console.WriteLine("Exception: " + e);
        }
        finally
        {
            Console.SetOut(console);
        }

        StringBuilder screen = new StringBuilder();
        if (UI.instance)
        {
            foreach (UIPanel panel in UI.instance.GetComponentsInChildren<UIPanel>().Where(p => p.transform.parent == UI.instance.transform))
            {
                screen.AppendLine("[" + panel.name + "]");
                foreach (Transform item in panel.GetComponentsInChildren<Transform>().Where(t => t != panel.transform))
                {
                    string shown = Describe(item);
                    if (!string.IsNullOrEmpty(shown))
                    {
                        screen.AppendLine("  " + PathOf(item, panel.transform) + ": " + shown);
                    }
                }
            }
        }
        GameObject billboard = GameObject.Find("Billboard");
        if (billboard)
        {
            screen.AppendLine("(Billboard shows " + billboard.renderer.material.mainTexture.name + ")");
        }
        string logged = log.ToString();
        if (logged.Length > 0)
        {
            screen.AppendLine("log:");
            foreach (string line in logged.TrimEnd().Split('\n'))
            {
                screen.AppendLine("  " + line.TrimEnd());
            }
        }
        return screen.ToString();
    }

    /// <summary>
    /// A label's text, a sprite's name, a texture, a checkbox, a button, or a plain marker (such as a lock) shown.
    /// </summary>
    private static string Describe(Transform item)
    {
        UILabel label = item.GetComponent<UILabel>();
        UISlicedSprite sprite = item.GetComponent<UISlicedSprite>();
        UITexture texture = item.GetComponent<UITexture>();
        UICheckbox checkbox = item.GetComponent<UICheckbox>();
        if (label)
        {
            return label.text.Length > 0 ? "\"" + label.text.Replace("\n", "\\n") + "\"" : null;
        }
        if (sprite)
        {
            return sprite.spriteName;
        }
        if (texture)
        {
            return "texture" + (texture.mainTexture ? " " + texture.mainTexture.name : string.Empty);
        }
        if (checkbox)
        {
            return checkbox.isChecked ? "checked" : "unchecked";
        }
        if (item.GetComponent<UIButton>())
        {
            return "button";
        }
        return item.childCount == 0 && item.GetComponents<Component>().Length == 1 ? "shown" : null;
    }

    private static string PathOf(Transform transform, Transform top)
    {
        string path = string.Empty;
        for (Transform t = transform; t != top; t = t.parent)
        {
            bool shared = t.parent.Cast<Transform>().Count(s => s.name == t.name) > 1;
            path = "/" + (shared ? Enumerable.Range(0, t.parent.childCount).First(i => t.parent.GetChild(i) == t).ToString() : t.name) + path;
        }
        return path.Substring(1);
    }
}
