/*
 * Exercises the level camera through the test World harness: each test loads a scene, builds extra
 * objects inside Engine.Build, advances frames with Engine.Step and then checks the camera
 * transform, the controller's list of active shakes and that no errors were logged. The Cam
 * property and the Zone helper are shared by all tests, and Cam always reads the CameraController
 * on whatever Camera.main the loaded scene provides. Objects built in a callback are only
 * inspected after at least one step.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class CameraTests : World
{
    /// <summary>
    /// Evaluated on every access, so after Load swaps scenes it yields the controller of the new
    /// main camera rather than an earlier one.
    /// </summary>
    static CameraController Cam => Camera.main.GetComponent<CameraController>();

    /// <summary>
    /// Builds a trigger box, width by 6, centred at (x, 2), so it spans y from -1 to 5 and covers a
    /// hero walking near y = 1; the added component reaches the caller through the local assigned
    /// inside the Build callback.
    /// </summary>
    static T Zone<T>(string name, float x, float width) where T : Component
    {
        T zone = null;
        Engine.Build(() =>
        {
            var g = new GameObject(name);
            g.transform.position = new Vector3(x, 2, 0);
            var box = g.AddComponent<BoxCollider2D>();
            box.size = new Vector2(width, 6);
            box.isTrigger = true;
            zone = g.AddComponent<T>();
        });
        return zone;
    }

    [Fact]
    public void CameraFollowsTheRunningHeroWithItsOffsetAndShakesOnce()
    {
        Load(Scenes.Level1Index);
        Click("GoRight");
        // ShakeOnce(20, 1) is expected to give exactly one live shake with a non-zero offset after
        // 10 steps, and to be finished, with its spawned effect object destroyed, after 100 steps.
        Camera.main.GetComponent<CameraShake>().ShakeOnce(20, 1);
        Engine.Step(10);
        Assert.Single(Cam.shakes);
        Assert.NotEqual(Vector3.zero, Cam.shakes[0].offset);

        Engine.Step(90);
        Assert.Empty(Cam.shakes);
        Assert.Null(GameObject.Find("CameraShakeEffect(Clone)"));
        Vector3 hero = Hero.instance.transform.position;
        Assert.True(hero.x > 5);
        // The camera trails the running hero: x within 2 units behind it, y 2 above (the default
        // offset the zone test also returns to), and z fixed at -10.
        Assert.InRange(Camera.main.transform.position.x, hero.x - 2, hero.x);
        Assert.Equal(hero.y + 2, Camera.main.transform.position.y, 1);
        Assert.Equal(-10, Camera.main.transform.position.z);
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void CameraZoneEasesTheOffsetAndDisableZoneHoldsTheCamera()
    {
        Load(Scenes.Level1Index);
        // A 4-wide camera zone at x = 0 sets the offset to (0, 6, 0); with camSpeed 20 the test
        // expects it fully eased in within 50 steps.
        var zone = Zone<CameraZone>("CameraZone", 0, 4);
        zone.offset = new Vector3(0, 6, 0);
        zone.camSpeed = 20;
        // Centred at -20 with width 20, the disable zone spans x from -30 to -10.
        Zone<CameraZoneDisable>("CameraZoneDisable", -20, 20);
        Transform hero = Hero.instance.transform;
        Engine.Step(50);
        Assert.Equal(new Vector3(0, 6, 0), Cam.GetOffset());
        Assert.Equal(hero.position.y + 6, Camera.main.transform.position.y, 1);

        // At x = -5 the hero is outside both zones, so the offset must be back to the default (0,
        // 2, 0).
        hero.position = new Vector3(-5, 1, 0);
        Engine.Step(30);
        Assert.Equal(new Vector3(0, 2, 0), Cam.GetOffset());
        hero.position = new Vector3(-20, 1, 0);
        Engine.Step(30);
        // Inside the disable zone following stops; moving the hero to -15, still inside, must
        // leave the camera's x where it was held.
        Assert.False(Cam.lookAtPlayer);
        float held = Camera.main.transform.position.x;
        hero.position = new Vector3(-15, 1, 0);
        Engine.Step(30);
        Assert.Equal(held, Camera.main.transform.position.x, 2);

        // At -45 the hero is past the disable zone's left edge at -30, so following resumes and
        // the camera centres on the hero's x.
        hero.position = new Vector3(-45, 1, 0);
        Engine.Step(50);
        Assert.True(Cam.lookAtPlayer);
        Assert.Equal(-45, Camera.main.transform.position.x, 1);
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void ShakesStackAndKeepToTheirAxis()
    {
        Load(Scenes.Level1Index);
        var shake = Camera.main.GetComponent<CameraShake>();
        // The direction (0, 1) and the extra argument 2 keep the first shake's offset.x at zero;
        // the two shakes are expected to end at different times, one within 60 steps and the other
        // within 110.
        shake.ShakeOnce(20, 1, 2, new Vector2(0, 1));
        shake.ShakeOnce(20, 1);
        Engine.Step(10);
        Assert.Equal(2, Cam.shakes.Count);
        Assert.Equal(0, Cam.shakes[0].offset.x);
        Assert.NotEqual(0, Cam.shakes[0].offset.y);
        Engine.Step(50);
        Assert.Single(Cam.shakes);
        Engine.Step(50);
        Assert.Empty(Cam.shakes);

        // Without a prefab, ShakeOnce is expected to create no shake and to log no error.
        shake.shakePrefab = null;
        shake.ShakeOnce(20, 1);
        Engine.Step();
        Assert.Empty(Cam.shakes);

        CameraShakeEffect steady = null;
        Engine.Build(() =>
        {
            // An infinite effect built by hand must still be the only shake after 100 steps, with
            // an offset length between 0.001 and its power of 1.
            steady = Scenes.Obj("SteadyShake").AddComponent<CameraShakeEffect>();
            (steady.infinite, steady.time, steady.power, steady.speed, steady.Dir) = (true, 0.2f, 1, 20, Vector2.one);
        });
        Engine.Step(100);
        Assert.Same(steady, Cam.shakes.Single());
        Assert.InRange(steady.offset.magnitude, 0.001f, 1);
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void CameraWaitsForAHeroAndStopsWhereItStandsWhenFollowingIsOff()
    {
        Load(Scenes.MenuIndex);
        Hero.instance = null; // as when the game starts, before any level made a hero
        // A controller created while no hero exists must run several frames without logging
        // errors.
        Engine.Build(() => Scenes.Obj("LevelCamera").AddComponent<CameraController>());
        Engine.Step(3);
        Assert.Empty(Debug.errors);

        Load(Scenes.Level1Index);
        Engine.Step(30);
        Vector3 held = Camera.main.transform.position;
        // Once following is off the hero runs right, yet the camera must stay within 0.001 of
        // where it stood.
        Cam.DisableHeroFollowing();
        Click("GoRight");
        Engine.Step(30);
        Assert.InRange(Vector3.Distance(held, Camera.main.transform.position), 0, 0.001f);
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void BackgroundFollowsTheCameraAndScrollsLayersByDistance()
    {
        Load(Scenes.Level1Index);
        BackGround bg = null;
        Engine.Build(() =>
        {
            var g = new GameObject("BackGround");
            // The background starts at y = 3; after running, its x and z should match the camera
            // while its y stays 3.
            g.transform.position = new Vector3(0, 3, 5);
            bg = g.AddComponent<BackGround>();
            var far = new GameObject("Mountains");
            far.transform.parent = g.transform;
            far.transform.localPosition = new Vector3(0, 1, 0);
            far.AddComponent<MeshRenderer>();
            var flat = new GameObject("Sky");
            flat.transform.parent = g.transform;
            flat.transform.localPosition = Vector3.zero;
            bg.layers = new[]
            {
                new BackGround.Layer { dist = 20, GO = far, XAnim = 0.5f },
                new BackGround.Layer { dist = 0, GO = flat },
            };
        });
        Click("GoRight");
        Engine.Step(50);
        Vector3 cam = Camera.main.transform.position;
        Assert.Equal(new Vector3(cam.x, 3, cam.z), bg.transform.position);
        Transform far = bg.layers[0].GO.transform;
        // The far layer is expected at camera y plus its local 1, minus half the camera's height
        // above 3: for camera y 5 that is 5 + 1 - 1 = 5.
        Assert.Equal(cam.y + 1 - (cam.y - 3) / 2, far.position.y, 3);
        // Its texture scrolls by camera x over dist plus XAnim: at camera x 10 the offset is 10 /
        // 20 + 0.5 = 1.
        Assert.Equal(cam.x / 20 + 0.5f, far.renderer.material.mainTextureOffset.x, 2);
        // A layer with dist 0 is expected to stay at its local origin.
        Assert.Equal(Vector3.zero, bg.layers[1].GO.transform.localPosition);
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void DemonEffectTrailerCameraAndShakeObject()
    {
        Load(Scenes.Level1Index);
        GameObject demon = null, spawner = null, trailer = null, shaker = null;
        Engine.Build(() =>
        {
            GameObject prefabs = Scenes.Obj("DemonPrefabs", null, false);
            demon = Scenes.Obj("Demon");
            demon.transform.position = new Vector3(-10, 5, 0);
            var spawn = (spawner = Scenes.Obj("DemonSpawn")).AddComponent<SpawnDemonEffect>();
            spawn.demon = demon;
            spawn.specialEffect = Scenes.Obj("DemonFlames", prefabs.transform);
            (trailer = Scenes.Obj("TrailerCamera")).AddComponent<Trailer_Camera>();
            shaker = Scenes.Obj("Lamp", trailer.transform);
            var shake = shaker.AddComponent<ShakeEffectObject>();
            shake.radius = 0.5f;
            shake.speed = 1;
        });
        Engine.Step(60);
        // After 60 steps the main camera is expected to target the demon instead of the hero and
        // centre on its x of -10, with flames spawned and the trailer camera copying the main
        // camera's position.
        Assert.Equal(demon.transform, Cam.hero);
        Assert.Equal(-10, Camera.main.transform.position.x, 1);
        Assert.NotNull(GameObject.Find("DemonFlames(Clone)"));
        Assert.Equal(Camera.main.transform.position, trailer.transform.position);
        // The lamp under the shake object moves within its 0.5 radius in the x-y plane and never
        // along z.
        Vector3 lamp = shaker.transform.localPosition;
        Assert.InRange(lamp.magnitude, 0.001f, 0.5f);
        Assert.Equal(0, lamp.z);

        // Destroying the spawner must also remove the flames it spawned within two steps.
        Object.Destroy(spawner);
        Engine.Step(2);
        Assert.Null(GameObject.Find("DemonFlames(Clone)"));
        Assert.Empty(Debug.errors);
    }
}
