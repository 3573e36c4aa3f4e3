using System;
using System.Linq;
using UnityEngine;

/// <summary>Level 1 without its own enemy: the hero stands on the ground at x 0. Objects are placed
/// as a scene holds them (inside Engine.Build), prefabs under an inactive holder.</summary>
public abstract class LevelKit : World
{
    protected readonly Hero hero;
    Transform prefabs;

    protected LevelKit()
    {
        Load(Scenes.Level1Index);
        foreach (string name in new[] { "Enemy", "Coin", "Skate", "Checkpoint" }) UnityEngine.Object.Destroy(GameObject.Find(name));
        Engine.Step();
        hero = Hero.instance;
    }

    protected static GameObject Obj(string name, float x, float y, Transform parent = null)
    {
        GameObject g = Scenes.Obj(name, parent);
        g.transform.position = new Vector3(x, y, 0);
        return g;
    }

    protected static GameObject Box(string name, float x, float y, float w, float h, bool trigger = false, Transform parent = null)
    {
        GameObject g = Obj(name, x, y, parent);
        var box = g.AddComponent<BoxCollider2D>();
        box.size = new Vector2(w, h);
        box.isTrigger = trigger;
        return g;
    }

    protected static Rigidbody2D Body(GameObject g, bool kinematic = false, float gravity = 1)
    {
        var body = g.AddComponent<Rigidbody2D>();
        body.isKinematic = kinematic;
        body.gravityScale = gravity;
        return body;
    }

    /// <summary>An object kept under the inactive prefab holder, copied by Instantiate.</summary>
    protected GameObject Prefab(string name, float w = 0)
    {
        if (prefabs == null) prefabs = Scenes.Obj("TestPrefabs", null, false).transform;
        GameObject g = Scenes.Obj(name, prefabs);
        if (w > 0) g.AddComponent<BoxCollider2D>().size = new Vector2(w, w);
        return g;
    }

    /// <summary>An enemy as the levels hold one: kinematic body, box, animator, and a body child with
    /// the animation helper that the animation events reach.</summary>
    protected static T Foe<T>(float x, Action<T> set = null, float y = 1.5f) where T : Enemy
    {
        GameObject g = Box(typeof(T).Name, x, y, 1.5f, 3);
        Body(g, true);
        var e = g.AddComponent<T>();
        e.animator = g.AddComponent<Animator>();
        e.health = 3;
        e.spotRadius = 15;
        Obj("Body", x, y, g.transform).AddComponent<Enemy_AnimHelper>();
        set?.Invoke(e);
        return e;
    }

    /// <summary>Sends an animation event the way the engine does at the event's frame.</summary>
    protected static void Event(Component c, string message) => c.transform.GetChild(0).SendMessage(message);

    /// <summary>The hero's trick on the object he may use, as his trick input sends it.</summary>
    protected void Trick() => hero.interactionObject.SendMessage("DoTrick");

    protected static bool StepUntil(Func<bool> done, int frames = 500)
    {
        for (int i = 0; i < frames && !done(); i++) Engine.Step();
        return done();
    }


    /// <summary>The errors the game logs on purpose for damage that is not the hero's.</summary>
    protected static string[] OtherErrors(params string[] expected) => Debug.errors.Where(e => !expected.Contains(e)).ToArray();
}
