using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;
using Debug = UnityEngine.Debug;

// What the tests share to build objects the way a scene holds them.
static class TestScene
{
    // Sets fields the way a scene would, serialized private ones included: name, value, name, value...
    public static void Set(object target, params object[] namesAndValues)
    {
        for (int i = 0; i < namesAndValues.Length; i += 2)
        {
            FieldInfo field = null;
            for (Type t = target.GetType(); field == null; t = t.BaseType)
            {
                field = t.GetField((string)namesAndValues[i], BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            }
            field.SetValue(target, namesAndValues[i + 1]);
        }
    }

    public static void NoErrors()
    {
        Assert.DoesNotContain(Debug.messages, m => m.StartsWith("Error"));
    }

    public static GameObject Child(GameObject parent, string name)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent.transform);
        return go;
    }

    public static GameObject Inactive(string name)
    {
        var go = new GameObject(name);
        go.SetActive(false);
        return go;
    }

    public static GameObject Child(string name, Transform parent)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent);
        return go;
    }

    // A component on an inactive object, so that its fields can be set before it wakes.
    public static T Dormant<T>(string name, Transform parent = null) where T : Component
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent);
        go.SetActive(false);
        return go.AddComponent<T>();
    }

    public static T Painted<T>(GameObject go) where T : Renderer
    {
        T renderer = go.AddComponent<T>();
        renderer.material = new Material((Shader)null);
        renderer.material.mainTexture = new Texture2D(64, 64, TextureFormat.RGB24, false);
        return renderer;
    }

    // The persistent UI root with its hidden loading overlay and power-up canvas.
    public static UIManager Ui()
    {
        var root = new GameObject("UIManager");
        UIManager ui = root.AddComponent<UIManager>();
        ui.Loader = Child(root, "Loader").AddComponent<Loader>();
        ui.Loader.gameObject.SetActive(false);
        ui.m_PowerUpCanvas = Child(root, "PowerUpCanvas");
        ui.m_PowerUpCanvas.SetActive(false);
        return ui;
    }

    // The scene's cube manager, which the vehicles fill with pickup cubes when they die.
    public static CubePickupManager Cubes()
    {
        var cube = new GameObject("Cube");
        cube.SetActive(false);
        Painted<MeshRenderer>(cube);
        cube.AddComponent<Rigidbody>();
        cube.AddComponent<BoxCollider>();
        cube.AddComponent<CubePickup>();

        var go = new GameObject("CubePickupManager");
        go.SetActive(false);
        go.AddComponent<AudioSource>();
        CubePickupManager manager = go.AddComponent<CubePickupManager>();
        manager.poolTransform = new GameObject("Pool").transform;
        manager.CubePrefab = cube;
        go.SetActive(true);
        return manager;
    }

    public static Weapon Gun(WeaponID id, Transform parent, bool unlocked)
    {
        Weapon gun = Child(id.ToString(), parent).AddComponent<Weapon>();
        gun.id = id;
        gun.unlocked = unlocked;
        gun.bulletsPerClip = 10;
        gun.maxAmmo = 30;
        return gun;
    }

    // The player's rifle in hand, 5 units before the target and aimed at it along +z, fired once by the fire control.
    public static void Shoot(GameObject target, float damage)
    {
        var player = new GameObject("Player's controls");
        player.AddComponent<InputControl>();
        Weapon rifle = Gun(WeaponID.AssaultRifle, player.transform, true);
        player.transform.position = target.transform.position - Vector3.forward * 5;
        rifle.bulletsLeft = 1;
        rifle.values = new Weapon.Values { damage = damage, fireRate = 1f, range = 10f };
        Input.SetButton("Fire1", true);
        Engine.Run(2);
        Input.SetButton("Fire1", false);
    }

    // Runs frames until the condition holds (network replies arrive in real time), at most 10 s.
    public static void RunUntil(Func<bool> done)
    {
        Stopwatch watch = Stopwatch.StartNew();
        while (!done() && watch.Elapsed < TimeSpan.FromSeconds(10))
        {
            Engine.Step();
            Thread.Sleep(2);
        }
        Assert.True(done());
    }

    // How many coroutines the engine is running for a component.
    public static int Running(MonoBehaviour owner)
    {
        return ((System.Collections.IList)typeof(MonoBehaviour).GetField("routines", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner)).Count;
    }

    public static T[] Many<T>(int count, Func<int, T> make)
    {
        var items = new T[count];
        for (int i = 0; i < count; i++)
        {
            items[i] = make(i);
        }
        return items;
    }
}

// A web server on this machine that answers every request with `reply` and keeps what it got.
sealed class LocalServer : IDisposable
{
    readonly HttpListener listener = new HttpListener();
    public readonly List<string> requests = new List<string>();
    public readonly string url;

    public LocalServer(string reply)
    {
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
        probe.Stop();
        listener.Prefixes.Add(url);
        listener.Start();
        Task.Run(async () =>
        {
            try
            {
                while (true)
                {
                    HttpListenerContext context = await listener.GetContextAsync();
                    string body = new StreamReader(context.Request.InputStream).ReadToEnd();
                    lock (requests)
                    {
                        requests.Add(context.Request.Url.PathAndQuery + " " + WebUtility.UrlDecode(body));
                    }
                    byte[] bytes = Encoding.UTF8.GetBytes(reply);
                    context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                    context.Response.Close();
                }
            }
            catch (Exception)
            {
            }
        });
    }

    public int Count
    {
        get { lock (requests) return requests.Count; }
    }

    public void Dispose()
    {
        listener.Close();
    }
}
