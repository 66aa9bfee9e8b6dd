using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the engine stand-in afresh, with its own PlayerPrefs file and the example's
/// scenes registered, and drives the scripts as the engine would.
/// </summary>
public abstract class GameTest : IDisposable
{
    readonly string prefsFile = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".json");

    protected GameTest()
    {
        EngineHost.Reset(prefsFile);
        Scenes.RegisterAll();
    }

    public void Dispose() => File.Delete(prefsFile);

    protected static string ActiveScene => SceneManager.GetActiveScene().name;

    protected static void Load(string scene)
    {
        SceneManager.LoadScene(scene);
        EngineHost.Frame();
    }

    /// <summary>Registers a scene built by the test and loads it.</summary>
    protected static void Open(string scene, Action build)
    {
        EngineHost.RegisterScene(scene, build);
        Load(scene);
    }

    protected static void Click(Button button)
    {
        Assert.True(button.gameObject.activeInHierarchy, button.name + " is not shown");
        button.onClick.Invoke();
        EngineHost.Frame();
    }

    protected static void Enter(Component zone, GameObject player = null) =>
        zone.gameObject.SendMessage("OnTriggerEnter", (player ?? GameObject.FindWithTag("Player")).GetComponent<Collider>());

    protected static void Leave(Component zone, GameObject player = null) =>
        zone.gameObject.SendMessage("OnTriggerExit", (player ?? GameObject.FindWithTag("Player")).GetComponent<Collider>());

    /// <summary>The component of the loaded object with that name.</summary>
    protected static T Find<T>(string name) where T : Component =>
        EngineHost.SceneObjects().First(g => g.name == name && g.GetComponent<T>() != null).GetComponent<T>();

    protected static bool Shown(Component c) => c.gameObject.activeInHierarchy;

    protected static bool Shown(GameObject go) => go.activeInHierarchy;

    /// <summary>The title scene's spirit root, kept across scenes, as the game starts it.</summary>
    protected static void StartSpiritWorld()
    {
        Load(Scenes.Title);
        EngineHost.Frame();
    }

    /// <summary>A saved spirit, as ChooseSpirit writes it, with its position on the given scene.</summary>
    protected static void SaveSpirit(int index, string name = "小羽", int exp = 0, string scene = Scenes.MainMap, params int[] maps)
    {
        string s = Spirit(index);
        PlayerPrefs.SetInt("CurrentSpiritIndex", index);
        PlayerPrefs.SetString("S_Info_" + s, Newtonsoft.Json.JsonConvert.SerializeObject(new SpiritInfo(name, index, maps.ToList(), exp)));
        PlayerPrefs.SetString("CP_" + s, Newtonsoft.Json.JsonConvert.SerializeObject(new CurrentPosition(scene, 9, 5.5f, 0, 0, 0)));
        PlayerPrefs.SetString("RP_" + s, Newtonsoft.Json.JsonConvert.SerializeObject(new ReturnCityPosition(scene, 9, 5.5f, 0, 0)));
    }

    protected static string Spirit(int index) => new[] { "Feather", "Snow", "Clover" }[index];

    protected static T Json<T>(string key) => Newtonsoft.Json.JsonConvert.DeserializeObject<T>(PlayerPrefs.GetString(key));

    protected static string[] Models() =>
        Scenes.Player.GetComponent<SetPlayerPrefab>().PlayerContainer.transform.Cast<Transform>().Select(t => t.name).ToArray();
}
