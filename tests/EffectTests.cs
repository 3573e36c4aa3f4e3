using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class EffectTests : World
{
    static T Add<T>(string name, float x = 0, float y = 0, Transform parent = null) where T : Component
    {
        var g = new GameObject(name);
        if (parent) g.transform.parent = parent;
        g.transform.position = new Vector3(x, y, 0);
        return g.GetComponent<T>() ?? g.AddComponent<T>();
    }

    static T Zone<T>(string name, float x) where T : Component
    {
        var box = Add<BoxCollider2D>(name, x, 2);
        box.size = new Vector2(4, 6);
        box.isTrigger = true;
        return box.gameObject.AddComponent<T>();
    }

    static Sprite Sprite(string name) => new Sprite { name = name };

    static void Near(Color expected, Color actual) =>
        Assert.Equal(0, Mathf.Abs(expected.r - actual.r) + Mathf.Abs(expected.g - actual.g) + Mathf.Abs(expected.b - actual.b) + Mathf.Abs(expected.a - actual.a), 3);

    [Fact]
    public void LampFlashesOnPassedDamageAndFadesBackWhileLightsPulseBlinkAndCycle()
    {
        Load(Scenes.Level1Index);
        SpriteRenderer lamp = null, shade = null, circus = null;
        ColorChanger flash = null;
        Image pulse = null, glow = null;
        GameObject bulb = null;
        Engine.Build(() =>
        {
            lamp = Add<SpriteRenderer>("Lamp");
            lamp.color = Color.green;
            flash = lamp.gameObject.AddComponent<ColorChanger>();
            flash.hitColor = Color.red;
            shade = Add<SpriteRenderer>("Shade");
            flash.connectedObjects = new[] { shade.gameObject };
            Add<DamageTransitor>("LampHitBox").go = lamp.gameObject;
            pulse = Add<Image>("Pulse");
            var p = pulse.gameObject.AddComponent<ColorPulseEffect>();
            p.targetColor = Color.black;
            p.speed = Mathf.PI;
            glow = Add<Image>("Glow");
            glow.gameObject.AddComponent<UI_PingPong_Animation>().speed = 2;
            var blink = Add<Blinking_Light>("Blink");
            blink.objs = new[] { bulb = new GameObject("Bulb"), null };
            blink.intervalOn = new Vector2(0.1f, 0.1f);
            blink.intervalOff = new Vector2(0.4f, 0.4f);
            circus = Add<SpriteRenderer>("Circus");
            var chain = circus.gameObject.AddComponent<CircusLight>();
            chain.spriteChain = new[] { Sprite("a"), Sprite("b") };
            chain.rate = 0.2f;
            chain.offset = 0.05f;
        });
        Engine.Step();
        Assert.Equal(Color.green, lamp.color);
        Assert.True(bulb.activeSelf);
        GameObject.Find("LampHitBox").SendMessage("TakeDamageWorld", 1);
        Assert.Equal(Color.red, lamp.color);
        Engine.Step(6);
        Near(Color.Lerp(Color.red, Color.green, 0.2f), shade.color);
        Assert.False(bulb.activeSelf);
        Assert.Null(circus.sprite);
        Engine.Step(6);
        Near(Color.Lerp(Color.white, Color.black, (Mathf.Sin(Time.time * Mathf.PI) + 1) / 2), pulse.color);
        Assert.Equal(Mathf.PingPong(Time.time * 2, 1), glow.color.a, 4);
        Assert.Equal("b", circus.sprite.name);
        Engine.Step(15);
        Assert.Equal(Color.green, lamp.color);
        Assert.Equal(Color.green, shade.color);
        Assert.True(bulb.activeSelf);
        Assert.Equal("a", circus.sprite.name);

        flash.canBeDamaged = false;
        GameObject.Find("LampHitBox").SendMessage("TakeDamageWorld", 1);
        Assert.Equal(Color.green, lamp.color);
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void MotionEffectsScaleSwingDriftFallFollowAndTrackTheirNodes()
    {
        Load(Scenes.Level1Index);
        Transform pulse = null, swing = null, swingLocal = null, shot = null, drop = null, badge = null, loose = null;
        MeshRenderer water = null;
        LineRenderer rope = null;
        EdgeCollider2D chainEdge = null;
        Transform[] links = new Transform[3];
        Engine.Build(() =>
        {
            pulse = Add<Pulse_scaling>("Pulse").transform;
            pulse.localScale = new Vector3(2, 2, 2);
            pulse.GetComponent<Pulse_scaling>().speed = 1;
            pulse.GetComponent<Pulse_scaling>().Power = 0.2f;
            Transform tilted = Add<Transform>("Tilted");
            tilted.eulerAngles = new Vector3(0, 0, 90);
            var s1 = Add<SmoothRotating>("Swing", 0, 0, tilted);
            var s2 = Add<SmoothRotating2>("SwingLocal", 0, 0, tilted);
            s1.speed = s2.speed = 10;
            s1.power = s2.power = 5;
            swing = s1.transform; swingLocal = s2.transform;
            var fx = Add<CFX3_Demo_Translate>("Shot", 0, 20);
            fx.axis = Vector3.right;
            shot = fx.transform;
            var fall = Add<DropAnim>("Drop", -10, 2);
            fall.pushOnStart = true;
            fall.initForce = new Vector3(2, 2, 0);
            fall.distFromGround = 0.5f;
            fall.mask = 1 << Scenes.GroundLayer;
            drop = fall.transform;
            badge = Add<AttachToPlayer>("Badge", 0, 0).transform;
            badge.position = new Vector3(50, 50, 5);
            badge.GetComponent<AttachToPlayer>().offset = new Vector3(0, 3, 0);
            loose = Add<Deparent>("Loose", 0, 0, tilted).transform;
            water = Add<MeshRenderer>("WaterFall");
            water.gameObject.AddComponent<Env_WaterFall>().speed = 0.5f;
            rope = Add<LineRenderer>("Rope");
            rope.SetVertexCount(3);
            var spider = rope.gameObject.AddComponent<SpiderRope>();
            spider.line_rend = rope;
            spider.nodes = new[] { Add<Transform>("N0", 1, 1), Add<Transform>("N1", 2, 0), Add<Transform>("N2", 3, -1) };
            var chain = Add<Chain>("Chain", 60, 10);
            chainEdge = chain.gameObject.AddComponent<EdgeCollider2D>();
            for (int i = 0; i < 3; i++)
            {
                links[i] = Add<HingeJoint2D>("Link" + i, 60 + i, 10 - i, chain.transform).transform;
            }
            Add<Transform>("Decor", 60, 10, chain.transform);
        });
        Engine.Step(50);
        float t = 50 * 0.02f;
        Assert.Equal(2 * (1 + Mathf.PingPong(t, 0.2f)), pulse.localScale.x, 3);
        swing.parent.Rotate(0, 0, 90);
        Engine.Step();
        float v = Mathf.PingPong((t + 0.02f) * 10, 10) - 5;
        Assert.Equal(Mathf.Repeat(v, 360), swing.eulerAngles.z, 2);
        Assert.Equal(Mathf.Repeat(90 + v, 360), swingLocal.eulerAngles.z, 2);
        Assert.Equal(30 * (t + 0.02f), Vector3.Distance(new Vector3(0, 20, 0), shot.position), 0);
        Assert.Equal(0, shot.position.z, 3);
        Assert.False(drop.GetComponent<DropAnim>().IsActive());
        Assert.InRange(drop.position.y, 0.2f, 0.6f);
        Vector3 hero = Hero.instance.transform.position;
        Assert.Equal(new Vector3(hero.x, hero.y + 3, 5), badge.position);
        Assert.Null(loose.parent);
        Assert.Equal(0.5f * Time.time, water.material.mainTextureOffset.y, 3);
        Assert.Equal(new[] { new Vector3(1, 1, 0), new Vector3(2, 0, 0), new Vector3(3, -1, 0) }, rope.positions);
        Assert.Equal(new[] { Vector2.zero, new Vector2(1, -1), new Vector2(2, -2) }, chainEdge.points);
        Object.Destroy(links[1].gameObject);
        Engine.Step(2);
        Assert.Equal(new[] { Vector2.zero, Vector2.zero, new Vector2(2, -2) }, chainEdge.points);
        Assert.Empty(Debug.errors);
    }
}
