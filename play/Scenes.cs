// The game's two scenes, as the host would load them: each lists the scene's root objects, plain and
// without art. Assets (panels, models, pool items) come from the engine's prefab placeholders.
using PathologicalGames;
using UnityEngine;
using UnityEngine.Playables;
using VacuumShaders.CurvedWorld;

public static class Scenes
{
    public const string Loading = "LoadingGame";
    public const string Main = "MainScene";
    public const string SteeringArea = "DirectionInput";

    public static void Register()
    {
        Engine.RegisterScene(Loading, BuildLoading);
        Engine.RegisterScene(Main, BuildMain);
    }

    static GameObject Go(string name, Transform parent = null)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
        {
            go.transform.SetParent(parent, false);
        }
        return go;
    }

    static GameObject Canvas()
    {
        GameObject canvas = Go("UICanvas");
        canvas.AddComponent<Canvas>().worldCamera = Go("UICamera").AddComponent<Camera>();
        return canvas;
    }

    /// <summary>
    /// An object whose serialized fields must be set before its Awake runs.
    /// </summary>
    static void Configured<T>(string name, System.Action<T> configure) where T : MonoBehaviour
    {
        GameObject go = Go(name);
        go.SetActive(false);
        configure(go.AddComponent<T>());
        go.SetActive(true);
    }

    static T Panel<T>(string name, Transform canvas) where T : Component
    {
        GameObject go = Object.Instantiate(Resources.Load<GameObject>(name));
        go.name = name;
        go.transform.SetParent(canvas, false);
        return go.GetComponent<T>();
    }

    /// <summary>
    /// The size of a terrain tile: six by six objects, seven apart.
    /// </summary>
    const int TileSize = 42;

    static Vector3 Spawn(int index)
    {
        return Quaternion.Euler(0, index * 45, 0) * new Vector3(0, 0, 40);
    }

    /// <summary>
    /// A breakable object of the PlanetObjData row that index picks, in turn (or the object of that name).
    /// </summary>
    static void Place(Transform parent, int index, Vector3 position, string name = null)
    {
        PlanetObjData data = SingletonBase<PlanetObjData>.Instance;
        name = name ?? data.GetProperty("Name", data.GetIDList()[index % data.GetDataRow()]);
        GameObject obj = Object.Instantiate(Resources.Load<GameObject>(name), parent);
        obj.name = name;
        obj.transform.position = position;
    }

    static void BuildLoading()
    {
        LoadingPanel panel = Panel<LoadingPanel>("LoadingPanel", Canvas().transform);
        Configured<LoadingGame>("LoadingGame", game => game.loadingPanel = panel);
    }

    static void BuildMain()
    {
        Transform canvas = Canvas().transform;
        Go(SteeringArea, canvas).AddComponent<DirectionInput>();

        GameObject camera = Go("Main Camera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        camera.AddComponent<PlayableDirector>();
        camera.AddComponent<CameraFollow>();

        GameObject planet = Go("Planet");
        planet.AddComponent<CurvedWorld_Controller>();
        planet.AddComponent<DropManager>();

        // Eight spawn points on a circle, one for the player and one for each NPC.
        GameObject points = Go("InitialPointMgr");
        points.AddComponent<InitialPointMgr>();
        for (int i = 0; i < 8; i++)
        {
            GameObject point = Go("InitialPoint" + i, points.transform);
            point.transform.localPosition = Spawn(i);
            point.AddComponent<InitialPoint>();
        }

        Go("GamePSPool").AddComponent<SpawnPool>().gameObject.AddComponent<GamePSPool>();
        Go("SceneObjectsMgr").AddComponent<SceneObjectsMgr>();
        Go("AudioManager").AddComponent<AudioManager>();

        // The nine terrain tiles that TerrainMgr keeps around the player, under PlanetObjMgr: each
        // the same grid of breakable objects of every PlanetObjData row in turn (clear of each spawn
        // point however the tiles lie), so the land goes on wherever the player walks.
        GameObject objects = Go("PlanetObjMgr");
        objects.AddComponent<PlanetObjMgr>();
        int index = 0;
        for (int i = 0; i < 9; i++)
        {
            Transform tile = Go("Tile" + i, objects.transform).transform;
            tile.position = new Vector3(i % 3 - 1, 0, i / 3 - 1) * TileSize;
            for (int row = 0; row < 6; row++)
            {
                for (int column = 0; column < 6; column++)
                {
                    Vector3 position = new Vector3(column * 7 + row % 2 * 3.5f, 0, row * 7);
                    bool clear = true;
                    for (int p = 0; p < 8; p++)
                    {
                        Vector3 away = position - Spawn(p);
                        away.x = Mathf.Repeat(away.x + TileSize / 2f, TileSize) - TileSize / 2f;
                        away.z = Mathf.Repeat(away.z + TileSize / 2f, TileSize) - TileSize / 2f;
                        clear &= away.magnitude > 5;
                    }
                    if (clear)
                    {
                        Place(tile, index++, tile.position + position);
                    }
                }
            }
        }
        // A helicopter circling the middle of the spawn points; after the tiles, as TerrainMgr moves the first nine only.
        Place(objects.transform, 0, new Vector3(20, 8, 0), "Helicopter");
        Configured<TerrainMgr>("TerrainMgr", terrain =>
        {
            terrain.terrainContainer = objects.transform;
            terrain.drawLengthX = terrain.drawLengthZ = TileSize;
        });

        LoadingPanel loading = Panel<LoadingPanel>("LoadingPanel", canvas);
        Configured<GameMgr>("GameMgr", game => game.loadingPanel = loading);
        // The reward mode's buttons and pages, over the menu; its Start looks for the panels GameMgr makes.
        Panel<MainSceneManager>("MainSceneManager", canvas);
    }
}
