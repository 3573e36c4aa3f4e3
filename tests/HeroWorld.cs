using System;
using UnityEngine;

/// <summary>The player's level 1 with the hero put down away from its pickups and enemy, and helpers
/// that add objects to it as a scene would hold them.</summary>
public abstract class HeroWorld : World
{
    protected Hero hero;
    protected HeroStats stats;

    protected void Level(float x = -30)
    {
        Load(Scenes.Level1Index);
        hero = Hero.instance;
        stats = HeroStats.instance;
        hero.transform.position = new Vector3(x, 1, 0);
        Engine.Step(20);
    }

    protected void Legs()
    {
        Click("ChangeState");
        Engine.Step(25);
    }

    protected int State => hero.anim.GetInteger("state");

    /// <summary>Makes objects as a scene holds them: their Awake comes once all are made.</summary>
    protected static T Build<T>(Func<T> make)
    {
        T made = default;
        Engine.Build(() => made = make());
        return made;
    }

    protected static GameObject Box(string name, float x, float y, float w, float h, bool trigger = false, int layer = 0)
    {
        var g = new GameObject(name) { layer = layer };
        g.transform.position = new Vector3(x, y, 0);
        var box = g.AddComponent<BoxCollider2D>();
        box.size = new Vector2(w, h);
        box.isTrigger = trigger;
        return g;
    }

    /// <summary>A prefab: an object kept under an inactive holder.</summary>
    protected static GameObject Prefab(string name)
    {
        var holder = new GameObject(name + "Prefab");
        holder.SetActive(false);
        var g = new GameObject(name);
        g.transform.parent = holder.transform;
        return g;
    }

    /// <summary>An enemy standing on the ground that does not look for the hero.</summary>
    protected static Enemy Foe(float x, int health = 10) => Build(() =>
    {
        if (!ScoreManager.instance) new GameObject("ScoreManager").AddComponent<ScoreManager>();
        GameObject g = Box("Foe", x, 1.5f, 1.5f, 3);
        g.AddComponent<Rigidbody2D>().fixedAngle = true;
        new GameObject("Sprite").transform.parent = g.transform;
        g.AddComponent<SpriteRenderer>();
        var enemy = g.AddComponent<Enemy>();
        enemy.animator = g.AddComponent<Animator>();
        enemy.health = health;
        enemy.speed = 0;
        return enemy;
    });
}

static class Setting
{
    /// <summary>Sets fields of an object made in a scene, then hands it on.</summary>
    public static T Set<T>(this T obj, System.Action<T> set) { set(obj); return obj; }
}
