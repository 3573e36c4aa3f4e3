/*
 * Drives small visual, audio, particle and pooling components through the same World harness: each
 * test builds throwaway objects with Add, steps the engine and compares colours, transforms,
 * particle counts or lifetimes with values worked out from the clock. Add creates a fresh
 * GameObject, optionally parents it, places it and returns the component of the requested type,
 * reusing one the object already has. Expected times assume 0.02 s per step, as in t = 50 * 0.02
 * in the motion test, and every test ends by requiring no logged errors.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class EffectTests : World
{
    /// <summary>
    /// Whatever parent is given, the world position ends at (x, y, 0); trying GetComponent first
    /// lets Add&lt;Transform&gt; return the object's own transform instead of adding a second one.
    /// </summary>
    static T Add<T>(string name, float x = 0, float y = 0, Transform parent = null) where T : Component
    {
        var g = new GameObject(name);
        if (parent) g.transform.parent = parent;
        g.transform.position = new Vector3(x, y, 0);
        return g.GetComponent<T>() ?? g.AddComponent<T>();
    }

    /// <summary>
    /// Sprites here are told apart only by name, which the assertions read back.
    /// </summary>
    static Sprite Sprite(string name) => new Sprite { name = name };

    /// <summary>
    /// Reads only the first live particle; callers emit before stepping so there is one to read.
    /// </summary>
    static ParticleSystem.Particle First(ParticleSystem system)
    {
        var one = new ParticleSystem.Particle[1];
        system.GetParticles(one);
        return one[0];
    }

    /// <summary>
    /// Sums the absolute channel differences and requires the total to round to zero at three
    /// decimals, a loose equality for colours produced by lerps.
    /// </summary>
    static void Near(Color expected, Color actual) =>
        Assert.Equal(0, Mathf.Abs(expected.r - actual.r) + Mathf.Abs(expected.g - actual.g) + Mathf.Abs(expected.b - actual.b) + Mathf.Abs(expected.a - actual.a), 3);

    [Fact]
    public void LampFlashesOnPassedDamageAndLightsPulseBlinkAndCycle()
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
            // The hit box forwards damage to the lamp, so sending TakeDamageWorld to it turns the
            // lamp red at once.
            Add<DamageTransitor>("LampHitBox").go = lamp.gameObject;
            pulse = Add<Image>("Pulse");
            var p = pulse.gameObject.AddComponent<ColorPulseEffect>();
            p.targetColor = Color.black;
            p.speed = Mathf.PI;
            glow = Add<Image>("Glow");
            glow.gameObject.AddComponent<UI_PingPong_Animation>().speed = 2;
            var blink = Add<Blinking_Light>("Blink");
            // The null entry in objs must be tolerated; the test checks the bulb is lit after the
            // first step, dark six steps later and lit again fifteen steps after that.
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
        // Six steps after the hit, the connected shade is expected to be 20% of the way back from
        // red to the lamp's original green; both are fully green again by step 28.
        Near(Color.Lerp(Color.red, Color.green, 0.2f), shade.color);
        Assert.False(bulb.activeSelf);
        Assert.Null(circus.sprite);
        Engine.Step(6);
        // The sine of time at speed PI is mapped from [-1, 1] to [0, 1] to blend white toward
        // black: at Time.time 0.5 the sine is 1 and the colour is fully black.
        Near(Color.Lerp(Color.white, Color.black, (Mathf.Sin(Time.time * Mathf.PI) + 1) / 2), pulse.color);
        // The alpha ping-pongs between 0 and 1 once per second at speed 2: at Time.time 0.25 it is
        // PingPong(0.5, 1) = 0.5.
        Assert.Equal(Mathf.PingPong(Time.time * 2, 1), glow.color.a, 4);
        Assert.Equal("b", circus.sprite.name);
        Engine.Step(15);
        Assert.Equal(Color.green, lamp.color);
        Assert.Equal(Color.green, shade.color);
        Assert.True(bulb.activeSelf);
        Assert.Equal("a", circus.sprite.name);

        // With canBeDamaged off, further damage must leave the colour unchanged.
        flash.canBeDamaged = false;
        GameObject.Find("LampHitBox").SendMessage("TakeDamageWorld", 1);
        Assert.Equal(Color.green, lamp.color);
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void MotionEffects()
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
            // The parent tilted to 90 degrees lets the checks tell the world-space rotation of
            // SmoothRotating from that of SmoothRotating2.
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
        // The scale is expected to be 2 * (1 + PingPong(t, Power)): at t = 1.0, PingPong(1, 0.2) =
        // 0.2, giving 2.4.
        Assert.Equal(2 * (1 + Mathf.PingPong(t, 0.2f)), pulse.localScale.x, 3);
        // The parent is turned a further 90 degrees just before the final step.
        swing.parent.Rotate(0, 0, 90);
        Engine.Step();
        // The swing angle is PingPong(time * speed, 2 * power) - power, spanning -5 to 5: at t =
        // 1.02 it is PingPong(10.2, 10) - 5 = 9.8 - 5 = 4.8; Swing's z must equal it and
        // SwingLocal's z 90 more, both wrapped into [0, 360).
        float v = Mathf.PingPong((t + 0.02f) * 10, 10) - 5;
        Assert.Equal(Mathf.Repeat(v, 360), swing.eulerAngles.z, 2);
        Assert.Equal(Mathf.Repeat(90 + v, 360), swingLocal.eulerAngles.z, 2);
        // The shot moves 30 units per second from (0, 20): after 1.02 s it is 30.6 units away,
        // compared to whole units.
        Assert.Equal(30 * (t + 0.02f), Vector3.Distance(new Vector3(0, 20, 0), shot.position), 0);
        Assert.Equal(0, shot.position.z, 3);
        // The pushed drop is expected to have stopped by now, resting with y between 0.2 and 0.6.
        Assert.False(drop.GetComponent<DropAnim>().IsActive());
        Assert.InRange(drop.position.y, 0.2f, 0.6f);
        Vector3 hero = Hero.instance.transform.position;
        // The badge takes the hero's x, and y plus 3, but keeps its own z of 5.
        Assert.Equal(new Vector3(hero.x, hero.y + 3, 5), badge.position);
        // Deparent must detach Loose from its tilted parent.
        Assert.Null(loose.parent);
        // The waterfall texture scrolls vertically by 0.5 per second of Time.time.
        Assert.Equal(0.5f * Time.time, water.material.mainTextureOffset.y, 3);
        Assert.Equal(new[] { new Vector3(1, 1, 0), new Vector3(2, 0, 0), new Vector3(3, -1, 0) }, rope.positions);
        // Edge points are link positions relative to the chain at (60, 10): links at (60, 10),
        // (61, 9), (62, 8) give (0, 0), (1, -1), (2, -2); Decor has no hinge and adds no point.
        Assert.Equal(new[] { Vector2.zero, new Vector2(1, -1), new Vector2(2, -2) }, chainEdge.points);
        // After link 1 is destroyed its point reads as zero while the others keep theirs, so the
        // array keeps a length of three.
        Object.Destroy(links[1].gameObject);
        Engine.Step(2);
        Assert.Equal(new[] { Vector2.zero, Vector2.zero, new Vector2(2, -2) }, chainEdge.points);
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void ZonesSwapWhileTheHeroIsInsideAndSpritesCycleAndSort()
    {
        Load(Scenes.Level1Index);
        // The hero's own landing effect is kept so the test can check that leaving the zone
        // restores it.
        GameObject landing = Hero.instance.landingEffect = new GameObject("Dust");
        SpriteRenderer sign = null, frames = null, back = null, deep = null;
        GameObject part = null, zone = null;
        AudioSource ambient = null;
        Engine.Build(() =>
        {
            // One trigger at (0, 2), 4 by 6, carries all the zone components, so entering or
            // leaving it switches them together.
            var box = Add<BoxCollider2D>("Zone", 0, 2);
            box.size = new Vector2(4, 6);
            box.isTrigger = true;
            var change = (zone = box.gameObject).AddComponent<Trigger_SpriteChange>();
            change.obj = (sign = Add<SpriteRenderer>("Sign")).gameObject;
            change.In = Sprite("lit");
            change.Out = Sprite("dark");
            zone.AddComponent<DL_Zone>().part = part = new GameObject("Part");
            zone.AddComponent<EnviromentZone>().landingEffect = new GameObject("Splash");
            ambient = zone.AddComponent<AudioSource>();
            ambient.volume = 0.5f;
            zone.AddComponent<EnviromentZoneAmbient>().fadeSpeed = 1;
            var switcher = (frames = Add<SpriteRenderer>("Frames")).gameObject.AddComponent<SpriteSwitcher>();
            switcher.SpriteFrames = new[] { "a", "b", "c" }.Select(Sprite).ToList();
            switcher.Interval = 0.1f;
            var sorter = Add<SetSortingLayer>("Sorted");
            sorter.sortingLayerName = "Front";
            sorter.sortingOrder = 3;
            back = Add<SpriteRenderer>("Back", 0, 0, sorter.transform);
            deep = Add<SpriteRenderer>("Deep", 0, 0, back.transform);
        });
        // After 30 steps inside the zone the sign is lit, Part is active, the hero lands with
        // Splash and the ambient source plays at its set 0.5.
        Engine.Step(30);
        Assert.Equal("lit", sign.sprite.name);
        Assert.True(part.activeSelf);
        Assert.Equal("Splash", Hero.instance.landingEffect.name);
        Assert.Equal(0.5f, ambient.volume, 3);
        Assert.True(ambient.isPlaying);
        Assert.Equal("a", frames.sprite.name);
        // SetSortingLayer is expected to reach direct child renderers only; the grandchild Deep
        // keeps Default and 0.
        Assert.Equal(("Front", 3), (back.sortingLayerName, back.sortingOrder));
        Assert.Equal(("Default", 0), (deep.sortingLayerName, deep.sortingOrder));

        // The zone spans x from -2 to 2, so x = -20 puts the hero outside it.
        Hero.instance.transform.position = new Vector3(-20, 1, 0);
        Engine.Step(10);
        Assert.Equal("dark", sign.sprite.name);
        Assert.False(part.activeSelf);
        Assert.Same(landing, Hero.instance.landingEffect);
        // With fadeSpeed 1 a fall of about 1 per second fits the checks: 0.5 drops near 0.3 after
        // 10 steps (0.2 s), and by 30 steps the source is disabled.
        Assert.InRange(ambient.volume, 0.2f, 0.4f);
        Engine.Step(20);
        Assert.False(ambient.enabled);
        // With its frame list emptied, the switcher must clear the sprite without logging an
        // error.
        frames.GetComponent<SpriteSwitcher>().SpriteFrames.Clear();
        Engine.Step(6);
        Assert.Null(frames.sprite);
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void ParticleHelpersPullSwitchEmissionAndDrawLines()
    {
        Load(Scenes.Level1Index);
        ParticleSystem pulled = null, pulledTo = null, souls = null, many = null, marching = null, own = null, child = null, grandchild = null, auto = null;
        GameObject door = null, prefabs = null;
        Effect_Line line = null;
        Engine.Build(() =>
        {
            pulled = Add<ParticleSystem>("Pulled");
            var attract = pulled.gameObject.AddComponent<ParticleAttraction>();
            attract.point = Add<Transform>("Target", 10, 0);
            attract.attraction = 5;
            pulledTo = Add<ParticleSystem>("PulledTo");
            var toPoint = pulledTo.gameObject.AddComponent<ParticleAttractionVector>();
            toPoint.point = new Vector3(0, -10, 0);
            toPoint.attraction = 5;
            souls = Add<ParticleSystem>("Souls", -10, 1);
            souls.gameObject.AddComponent<SoulsEffect>().souls = souls;
            souls.GetComponent<SoulsEffect>().attraction = 50;
            many = Add<ParticleSystem>("ManySouls", -10, 1);
            many.gameObject.AddComponent<SoulsEffect>().Set(e => { e.souls = many; e.count = 60; });
            marching = Add<ParticleSystem>("MarchSouls", 50, 1);
            marching.gameObject.AddComponent<MarchCreature_Souls>().Set(m => { m.souls = marching; m.count = 60; });
            own = Add<ParticleSystem>("Sparks");
            child = Add<ParticleSystem>("Spark", 0, 0, own.transform);
            grandchild = Add<ParticleSystem>("Ember", 0, 0, child.transform);
            own.gameObject.AddComponent<ParticleSystemHelper>();
            auto = Add<ParticleSystem>("Steam");
            auto.gameObject.AddComponent<Effect_Auto_emmision>().obj = door = new GameObject("Door");
            prefabs = new GameObject("LinePrefabs");
            prefabs.SetActive(false);
            line = Add<LineRenderer>("Laser", 0, 0, prefabs.transform).gameObject.AddComponent<Effect_Line>();
            line.time = 0.5f;
            line.startEffect = Add<Transform>("Muzzle", 0, 0, prefabs.transform).gameObject;
            line.endEffect = Add<Transform>("Impact", 0, 0, prefabs.transform).gameObject;
            Add<Transform>("Glow", 0, 0, line.transform);
        });
        pulled.Emit(2); pulledTo.Emit(2); souls.Emit(3);
        Engine.Step();
        // After one step each velocity is expected to be lerped from zero toward direction times
        // attraction by 0.02: 0.02 of (5, 0, 0) is (0.1, 0, 0), and toward (0, -10, 0) it is (0,
        // -0.1, 0).
        Assert.Equal(Vector3.Lerp(Vector3.zero, Vector3.right * 5, 0.02f), First(pulled).velocity);
        Assert.Equal((2, 2), (pulled.particleCount, pulledTo.particleCount));
        Assert.Equal(Vector3.Lerp(Vector3.zero, Vector3.down * 5, 0.02f), First(pulledTo).velocity);
        Assert.True(First(souls).velocity.x > 0);
        // Souls holds 50 particles after one step although only three were emitted by hand; the
        // two effects given count 60 hold 60.
        Assert.Equal(50, souls.particleCount);
        Assert.Equal((60, 60), (many.particleCount, marching.particleCount));

        // StopEmmision is expected to switch off only the direct child's emission, leaving the
        // system itself and the grandchild emitting.
        own.GetComponent<ParticleSystemHelper>().StopEmmision();
        Assert.Equal((true, false, true), (own.enableEmission, child.enableEmission, grandchild.enableEmission));
        // Deactivating the watched door turns the steam's emission off on the next step.
        door.SetActive(false);
        Engine.Step();
        Assert.False(auto.enableEmission);

        // The clone of the inactive template gets both end points, an Impact clone placed at the
        // end point and no remaining children.
        var laser = (Effect_Line)Object.Instantiate(line);
        laser.SetPositions(new Vector3(1, 2, 0), new Vector3(8, 2, 0));
        Assert.Equal(new[] { new Vector3(1, 2, 0), new Vector3(8, 2, 0) }, laser.GetComponent<LineRenderer>().positions);
        Assert.Equal(new Vector3(8, 2, 0), GameObject.Find("Impact(Clone)").transform.position);
        Assert.Equal(0, laser.transform.childCount);
        // After 30 steps, 0.6 s and past its time of 0.5, the laser is expected to be destroyed
        // while an object named Glow still exists.
        Engine.Step(30);
        Assert.False(laser);
        Assert.NotNull(GameObject.Find("Glow"));
        Engine.Step(120);
        // By the end of the test the souls system itself is expected to be destroyed.
        Assert.False(souls);
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void SpawnersPoolsSoundsAndFarChildren()
    {
        Load(Scenes.Level1Index);
        GameObject prefabs = null, crate = null, shard = null, far = null, spring = null;
        AnimationEffects breaker = null;
        ComboObj combo = null;
        Engine.Build(() =>
        {
            // SoundArray is added as well because the test later plays through
            // SoundArray.instance.
            Add<AudioManager>("AudioManager").music = Add<AudioSource>("Music");
            prefabs = new GameObject("Prefabs2");
            prefabs.SetActive(false);
            shard = Add<Transform>("Shard", 0, 0, prefabs.transform).gameObject;
            crate = new GameObject("Crate");
            breaker = Add<AnimationEffects>("CrateBody", 3, 4, crate.transform);
            breaker.effect = shard;
            breaker.destroy = breaker.destroyParent = true;
            Add<Destroy>("Puff").lifetime = 0.5f;
            // The hero starts more than 30 units from Far at x 60, so its children are disabled
            // except the kinematic body, which ignoreKinematic leaves alone; at x 40 the hero is
            // 20 away and they wake.
            var sleeper = Add<DisableChilds_Dist>("Far", 60, 1);
            sleeper.dist = 30;
            sleeper.ignoreKinematic = true;
            far = Add<Transform>("FarThing", 60, 1, sleeper.transform).gameObject;
            spring = Add<Rigidbody2D>("Spring", 60, 1, sleeper.transform).gameObject;
            spring.GetComponent<Rigidbody2D>().isKinematic = true;
            Add<SoundArray>("Sounds");
            Add<ResetAnimationOnEnable>("Anim");
            combo = Add<ComboObj>("Combo");
        });
        Engine.Step();
        Assert.False(far.activeSelf);
        Assert.True(spring.activeSelf);
        Hero.instance.transform.position = new Vector3(40, 1, 0);
        Engine.Step();
        Assert.True(far.activeSelf);

        // With destroy and destroyParent set, SpawnEffect removes the whole Crate and leaves a
        // shard clone at the body's position (3, 4).
        breaker.SpawnEffect();
        Engine.Step();
        Assert.False(crate);
        Assert.Equal(new Vector3(3, 4, 0), GameObject.Find("Shard(Clone)").transform.position);
        // SetAnim runs as a coroutine: the state is unchanged right after starting it and reads 9
        // only after a step.
        combo.StartCoroutine(combo.SetAnim(9));
        Assert.NotEqual(9, Hero.instance.anim.GetInteger("state"));
        Engine.Step();
        Assert.Equal(9, Hero.instance.anim.GetInteger("state"));

        Transform bullets = new GameObject("Bullets").transform;
        // A pool sized 2 still hands out a third distinct object; a removed object comes back from
        // the next Create, and pooled objects are parented under the given transform.
        var pool = new PoolingSystem(shard, 2, "Bullet", bullets);
        GameObject a = pool.Create(), b = pool.Create(), c = pool.Create();
        Assert.Equal(3, new[] { a, b, c }.Distinct().Count());
        pool.Remove(b);
        Assert.Same(b, pool.Create());
        Assert.Same(bullets, c.transform.parent);

        var clip = new AudioClip { name = "bang", length = 0.3f };
        // Both helpers create an object named after the clip, at least one carrying a SoundMod;
        // with a 0.3 s clip both are gone 20 steps (0.4 s) later.
        SoundSystem.PlayOnce(clip, new Vector3(0, 2, -10), 50);
        SoundArray.instance.PlaySoundInstance(clip);
        Engine.Step();
        AudioSource[] bangs = Object.FindObjectsOfType<AudioSource>().Where(x => x.name == "bang").ToArray();
        Assert.Equal(2, bangs.Length);
        Assert.All(bangs, x => Assert.True(x.isPlaying));
        Assert.Contains(bangs, x => x.GetComponent<SoundMod>());
        Engine.Step(20);
        Assert.DoesNotContain(Object.FindObjectsOfType<AudioSource>(), x => x.name == "bang");
        // By now 25 steps, 0.5 s, have run, matching Puff's lifetime of 0.5.
        Assert.Null(GameObject.Find("Puff"));
        Assert.Empty(Debug.errors);
    }
}
