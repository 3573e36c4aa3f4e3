using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Level 1's Game, hero, camera and GUI (its enemy, pickups and ends put away) with a boss health bar, as a
/// boss level holds them; a test adds the fight's objects with Engine.Build.</summary>
public abstract class Arena : World
{
    protected static Transform prefabs;
    protected static BossUI bossUI;

    protected static Hero hero => Hero.instance;
    protected static bool Won => GUIManager.instance.EndGUI.activeSelf;

    protected static void Level()
    {
        Load(Scenes.Level1Index);
        foreach (string name in new[] { "Enemy", "Coin", "Skate", "Checkpoint", "LevelEnd" }) GameObject.Find(name).SetActive(false);
        Engine.Build(() =>
        {
            prefabs = Scenes.Obj("BossPrefabs", null, false).transform;
            Scenes.Obj("ScoreManager").AddComponent<ScoreManager>();
            Transform canvas = GameObject.Find("Canvas").transform;
            bossUI = Scenes.Obj("BossUI", canvas).AddComponent<BossUI>();
            bossUI.canvas = Scenes.Obj("BossBar", canvas);
            bossUI.hpBar = Ui<Image>("BossHP", bossUI.canvas.transform);
            bossUI.icon = Ui<Image>("BossIcon", bossUI.canvas.transform);
        });
    }

    protected static T Ui<T>(string name, Transform parent) where T : Component
    {
        GameObject g = Scenes.Obj(name, parent);
        g.AddComponent<RectTransform>();
        return g.AddComponent<T>();
    }

    protected static GameObject Make(string name, float x = 0, float y = 0, Transform parent = null)
    {
        GameObject g = Scenes.Obj(name, parent);
        g.transform.position = new Vector3(x, y, 0);
        return g;
    }

    protected static T Make<T>(string name, float x = 0, float y = 0, Transform parent = null) where T : Component =>
        Make(name, x, y, parent).AddComponent<T>();

    /// <summary>An empty prefab (an effect, a marker) under the inactive holder.</summary>
    protected static GameObject Prefab(string name) => Scenes.Obj(name, prefabs);

    protected static T Prefab<T>(string name) where T : Component => Prefab(name).AddComponent<T>();

    protected static BoxCollider2D Box(Component c, float w, float h, bool trigger = false)
    {
        var box = c.gameObject.AddComponent<BoxCollider2D>();
        box.size = new Vector2(w, h);
        box.isTrigger = trigger;
        return box;
    }

    protected static Rigidbody2D Body(Component c, bool kinematic)
    {
        var body = c.gameObject.AddComponent<Rigidbody2D>();
        body.isKinematic = kinematic;
        return body;
    }

    /// <summary>An enemy as level 1 holds one: a kinematic body, a box, an animator.</summary>
    protected static Enemy Foe(GameObject g, int health)
    {
        Box(g.transform, 1.5f, 3);
        Body(g.transform, true);
        var enemy = g.AddComponent<Enemy>();
        enemy.animator = g.AddComponent<Animator>();
        enemy.health = health;
        enemy.hitMask = 1 << Scenes.GroundLayer;
        return enemy;
    }

    protected static AudioClip[] Clips(int n)
    {
        var clips = new AudioClip[n];
        for (int i = 0; i < n; i++) clips[i] = new AudioClip { name = "clip" + i };
        return clips;
    }

    /// <summary>Steps frames until the condition holds, failing past the limit.</summary>
    protected static void StepUntil(Func<bool> done, int maxFrames = 5000)
    {
        for (int i = 0; i < maxFrames && !done(); i++) Engine.Step();
        Assert.True(done(), "not reached in " + maxFrames + " frames");
    }

    /// <summary>Turns the hero with a tap on the HUD's arrows.</summary>
    protected static void Face(bool right)
    {
        Click(right ? "GoRight" : "GoLeft");
        Engine.Step();
        Click("Stop");
        Engine.Step();
        Assert.Equal(right, hero.facingRight);
    }

    /// <summary>The HUD's stance button, then the transition's animation event.</summary>
    protected static void OnLegs()
    {
        Click("ChangeState");
        hero.SendMessage("OnLegs");
        Engine.Step();
    }

    /// <summary>A melee hit from the HUD: the attack starts, then its animation events Hit1 and
    /// ResetHitting come, and the hit timer runs out.</summary>
    protected static void Strike()
    {
        Click("Hit");
        Assert.Equal(9, hero.anim.GetInteger("state"));
        hero.SendMessage("Hit1");
        hero.SendMessage("ResetHitting");
        Engine.Step(16);
    }

    protected static void NoErrors() => Assert.True(Debug.errors.Count == 0, string.Join("\n", Debug.errors));

    protected static new void Press(KeyCode key)
    {
        World.Press(key);
        Engine.Step();
    }
}
