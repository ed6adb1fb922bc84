using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// The engine's host part: registers the scenes, loads the map, then plays it on typed lines:
// mouse X Y | down | up | key NAME | wait S. After each line it prints the scene and its objects.
CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
Scenes.Register();
Application.LoadLevel("LevelSelect");
Engine.Frame();
Engine.Frame();
Print();
for (string line; (line = Console.ReadLine()) != null;)
{
    var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    int frames = 1;
    try
    {
        switch (words[0])
        {
            case "mouse": Input.mousePosition = new Vector3(float.Parse(words[1]), float.Parse(words[2]), 0); break;
            case "down": Input.buttonDown = true; break;
            case "up": Input.buttonUp = true; break;
            case "key": Input.held.Add(words[1]); break;
            case "wait": frames = Math.Max(1, (int)Math.Round(float.Parse(words[1]) / Time.deltaTime)); break;
            default: throw new FormatException();
        }
    }
    catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
    {
        Console.WriteLine("cannot read: " + line);
        continue;
    }
    for (; frames > 0; frames--)
        Engine.Frame();
    Input.held.Clear();
    Print();
}

static void Print()
{
    Console.WriteLine("scene " + SceneManager.GetActiveScene().name);
    foreach (var o in Engine.objects)
        if (o.activeInHierarchy)
        {
            var p = o.transform.position;
            var text = o.GetComponent<Text>();
            Console.WriteLine($"  {o.name} ({p.x:0.00}, {p.y:0.00}) {o.transform.eulerAngles.z:0.00}" + (text == null ? "" : $" \"{text.text}\""));
        }
}
