using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// Does the engine's part for the start of the game: registers the scenes, loads the first and
// feeds the player's input from standard input, one command a line:
//   click NAME | type NAME TEXT | enter NAME | leave NAME | wait SECONDS
// After each command it prints the scene, the active buttons and the non-empty texts. Saves last
// between runs; an optional first argument names the PlayerPrefs file to use.
EngineHost.Reset(args.Length > 0 ? args[0] : PlayerPrefs.FilePath);
Scenes.RegisterAll();
SceneManager.LoadScene(Scenes.Title);
EngineHost.Frame();
Show();

string line;
while (!Application.quitRequested && (line = Console.ReadLine()) != null)
{
    string[] words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
    if (words.Length < 2) continue;
    try
    {
        if (words[0] == "wait")
            EngineHost.Run(float.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture));
        else
        {
            GameObject target = Find(words[1]);
            switch (words[0])
            {
                case "click": target.GetComponent<Button>().onClick.Invoke(); break;
                case "type": target.GetComponent<Text>().text = words.Length > 2 ? words[2] : ""; break;
                case "enter": target.SendMessage("OnTriggerEnter", GameObject.FindWithTag("Player").GetComponent<Collider>()); break;
                case "leave": target.SendMessage("OnTriggerExit", GameObject.FindWithTag("Player").GetComponent<Collider>()); break;
                default: Console.WriteLine("unknown command: " + words[0]); continue;
            }
            EngineHost.Frame();
        }
    }
    catch (Exception e)
    {
        Console.WriteLine("error: " + (e.InnerException ?? e).Message);
    }
    Show();
}

static GameObject Find(string name)
{
    return EngineHost.SceneObjects().FirstOrDefault(g => g.activeInHierarchy && g.name == name)
        ?? throw new ArgumentException("no active object named " + name);
}

static void Show()
{
    var shown = EngineHost.SceneObjects().Where(g => g.activeInHierarchy).ToList();
    Console.WriteLine("scene: " + SceneManager.GetActiveScene().name);
    if (GameObject.FindWithTag("Player") is GameObject player) Console.WriteLine("player: " + player.transform.position);
    Console.WriteLine("buttons: " + string.Join(", ", shown.Where(g => g.GetComponent<Button>() != null).Select(g => g.name)));
    foreach (GameObject g in shown)
        if (g.GetComponent<Text>() is Text t && t.text != "") Console.WriteLine("  " + g.name + ": " + t.text);
}
