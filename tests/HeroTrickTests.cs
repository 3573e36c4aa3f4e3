/*
 * Tests the hero's tricks and special moves in level 1: interactive props, the special tricks
 * launched through GUIManager, the called demon, key combos and the burning aura. Props and
 * prefabs are assembled in code with HeroWorld's Build, Box, Prefab and Foe, then the hero is
 * placed near them and driven by HUD clicks, held keys and Engine.Step. Animation events the scene
 * would fire are sent by hand with SendMessage. Fields set inside a Build lambda are in place
 * before Awake; fields set on its result, including through Set outside the lambda, come after.
 */
using UnityEngine;
using Xunit;

public class HeroTrickTests : HeroWorld
{
    [Fact]
    public void HeroRidesALiftUpByATrickAndATrickOnAButtonMovesItsDoor()
    {
        Level();
        Lift lift = Build(() =>
        {
            var l = Box("Lift", -30, 0.5f, 4, 3, layer: Scenes.GroundLayer).AddComponent<Lift>();
            l.speed = 1;
            l.l = 5;
            l.useRadius = 3;
            return l;
        });
        // The hero is put on top of the lift, inside its useRadius of 3, so that Hit uses it.
        hero.transform.position = new Vector3(-30, 3, 0);
        Engine.Step(5);
        Click("Hit");
        Engine.Step(60);
        // After 60 steps the lift must stand at y 5.5 with the hero carried up to y 8 and still
        // grounded on it.
        Assert.Equal(5.5f, lift.transform.position.y, 1);
        Assert.Equal(8f, hero.transform.position.y, 0);
        Assert.True(hero.grounded);

        hero.transform.position = new Vector3(-10, 1, 0);
        // The door's speed is set after Build, and the button's fields through Set on Build's
        // result, so all of them are filled in after Awake.
        B_Move door = Build(() => Box("Door", -5, 2, 1, 4).AddComponent<B_Move>());
        door.speed = 1;
        Build(() => new GameObject("Button").AddComponent<Button_Move>()).Set(b =>
        {
            // The button sits where the hero stands, well inside useDist 2, so Hit presses it and
            // the door travels to pos, ending at y 6.
            b.transform.position = new Vector3(-10, 1, 0);
            b.useDist = 2;
            b.obj = door;
            b.pos = new Vector3(-5, 6, 0);
        });
        Engine.Step(5);
        Click("Hit");
        Engine.Step(30);
        Assert.Equal(6f, door.transform.position.y, 0);
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void RailsCatchTheHeroInATrickAndRampsOnlyFromAbove()
    {
        Level(-26);
        // The rail box spans x -23 to -13 with its top at y 3.2, to the right of where Level(-26)
        // put the hero.
        Rails rail = Build(() => Box("Rail", -18, 3, 10, 0.4f, layer: Scenes.GroundLayer).AddComponent<Rails>());
        rail.customSparks = Build(() => new GameObject("Sparks").Set(g => g.AddComponent<ParticleSystem>()));
        // Board jumps, does an air trick with Hit, then puts the hero just left of the rail's
        // start and above it, moving right at 8.
        void Board()
        {
            Click("Jump");
            Engine.Step(2);
            Click("Hit");
            Engine.Step(2);
            hero.transform.position = new Vector3(-24.2f, 4.1f, 0);
            hero.rigidbody2D.velocity = new Vector2(8, 0);
        }
        Board();
        Click("GoRight");
        Click("Hit");
        Engine.Step(20);
        Assert.Same(rail, hero.rail);
        // Caught on the rail, the hero must be in animator state 6, held at y 4.2 with the rail's
        // sparks emitting.
        Assert.Equal(6, State);
        Assert.Equal(4.2f, hero.transform.position.y, 1);
        Assert.True(rail.sparks.particleSystem.enableEmission);
        // Jumping off clears hero.rail and switches the rail's collider off; 25 steps later it is
        // back on as a trigger, ready to catch him again.
        Click("Jump");
        Engine.Step(5);
        Assert.Null(hero.rail);
        Assert.False(rail.collider2D.enabled);
        Engine.Step(25);
        Assert.True(rail.collider2D.isTrigger && rail.collider2D.enabled);
        // This time no extra Hit follows Board, and the rail still catches him.
        Board();
        Engine.Step(20);
        Assert.Same(rail, hero.rail);
        // He grinds off the end: the rail lets him down there, not when he lands beyond it.
        for (int i = 0; i < 200 && hero.rail; i++) Engine.Step();
        Assert.Equal(4.2f, hero.transform.position.y, 1);
        Assert.False(rail.collider2D.enabled);

        Ramp ramp = Build(() => Box("Ramp", -40, 3, 6, 0.5f, layer: Scenes.GroundLayer).AddComponent<Ramp>());
        Click("Stop");
        hero.rigidbody2D.velocity = Vector2.zero;
        hero.transform.position = new Vector3(-40, 1, 0);
        Engine.Step(5);
        Assert.False(ramp.collider2D.enabled);
        // From below, at y 1, the ramp's collider was off so the hero passes through; dropped from
        // y 6 he lands on it, which must make it both his ground and hero.ramp.
        hero.transform.position = new Vector3(-40, 6, 0);
        Engine.Step(30);
        Assert.Same(ramp.gameObject, hero.ground);
        Assert.Same(ramp, hero.ramp);
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void HeroTurnsAValveHeGripsAndJumpsOffIt()
    {
        Level();
        // The valve stands 0.4 above the hero's spot from Level, within its useRadius of 2, so one
        // settling step makes it his interaction object.
        Valve valve = Build(() => new GameObject("Valve").AddComponent<Valve>().Set(v =>
        {
            v.transform.position = new Vector3(-30, 1.4f, 0);
            v.useRadius = 2;
            v.returnTime = 1;
            v.rotationSpeed = 1;
        }));
        Engine.Step(2);
        Assert.Same(valve.gameObject, hero.interactionObject);
        Click("Hit");
        Click("GoRight");
        Engine.Step(25);
        // Holding right while using the valve turns it to position 0.5 and pins the hero to the
        // valve's position.
        Assert.True(valve.use);
        Assert.Equal(0.5f, valve.position, 1);
        Assert.Equal(valve.transform.position, hero.transform.position);
        // Jump lets go at once, before any step: use is cleared and the hero drops the valve as
        // his interaction object.
        Click("Jump");
        Assert.False(valve.use);
        Assert.Null(hero.interactionObject);
        Engine.Step(25);
        // With returnTime 1 the valve winds back to 0 within 25 steps while the hero is flung
        // above y 5.
        Assert.Equal(0f, valve.position);
        Assert.True(hero.transform.position.y > 5);
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void AGroundTrickOnABreakablePlateLeapsAndBreaksIt()
    {
        Level();
        Plate plate = Build(() =>
        {
            var p = Box("Plate", -30, 1, 4, 2, layer: Scenes.GroundLayer).AddComponent<Plate>();
            // The plate is parented under its own Plates object and carries one kinematic shard as
            // its parts.
            p.transform.parent = new GameObject("Plates").transform;
            p.breakTrick = true;
            var part = new GameObject("Shard").AddComponent<Rigidbody2D>();
            part.isKinematic = true;
            p.parts = new[] { part };
            return p;
        });
        hero.transform.position = new Vector3(-30, 3, 0);
        Engine.Step(10);
        Assert.Same(plate.gameObject, hero.interactionObject);
        Click("Hit");
        // Hit on the plate locks movement straight away for the trick.
        Assert.True(hero.blockMovement);
        Engine.Step(75);
        // BreakPlates and StopBreakPlatesTrick stand in for the animation's events; afterwards the
        // plate's collider is a trigger, the shard is no longer kinematic, movement is free and
        // the interaction is cleared.
        hero.SendMessage("BreakPlates");
        hero.SendMessage("StopBreakPlatesTrick");
        Assert.True(plate.collider2D.isTrigger);
        Assert.False(plate.parts[0].isKinematic);
        Assert.False(hero.blockMovement);
        Assert.Null(hero.interactionObject);
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void ATrickRampFlipsTheHeroOnlyAtSpeed()
    {
        Level(-36);
        Build(() => new GameObject("Ramp").AddComponent<Trick_Ramp_rotate>().Set(r =>
        {
            r.transform.position = new Vector3(-33, 1, 0);
            r.useRadius = 4;
            r.rotateSpeed = 1000;
            r.height = 15;
        }));
        // The hero starts three units left of the ramp, inside useRadius 4 but standing still, so
        // Hit must not start the flip.
        Engine.Step(2);
        Click("Hit");
        Engine.Step(10);
        Assert.False(hero.blockMovement);

        // Running right from x -45 for 60 steps gives him speed; now Hit locks movement, throws
        // him above y 2 and frees him within 30 steps.
        hero.transform.position = new Vector3(-45, 1, 0);
        Click("GoRight");
        Engine.Step(60);
        Click("Hit");
        Engine.Step(8);
        Assert.True(hero.blockMovement);
        Engine.Step(22);
        Assert.True(hero.transform.position.y > 2);
        Assert.False(hero.blockMovement);
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void TheFireDemonsBallsAndTheBeamHitEnemiesButNotTheHero()
    {
        Level();
        Enemy foe = Foe(-24);
        // The fire demon prefab lives under an inactive holder: a trigger fireball with
        // damageRadius 1, four balls per cast, and an inactive Demon child.
        hero.spTrickPrefab_df = Build(() =>
        {
            GameObject ball = Prefab("FireBall");
            ball.AddComponent<CircleCollider2D>().isTrigger = true;
            ball.AddComponent<FireBall>().damageRadius = 1;
            var st = Prefab("FireDemon").AddComponent<ST_Fire_Demon>();
            st.height = 1;
            st.fireBallPrefab = ball;
            st.fireBallCount = 4;
            st.demon = new GameObject("Demon");
            st.demon.transform.parent = st.transform;
            st.demon.SetActive(false);
            return st.gameObject;
        });
        GUIManager.instance.Demon();
        Engine.Step(10);
        // The trick locks the hero's movement while it runs; after 130 steps the foe at x -24 is
        // dead, the hero alive and free.
        Assert.True(hero.blockMovement);
        Engine.Step(120);
        Assert.True(foe.died);
        Assert.False(hero.died);
        Assert.False(hero.blockMovement);

        foe = Foe(-26);
        hero.spTrickPrefab_beam = Build(() =>
        {
            var beam = Prefab("Beam").AddComponent<ST_Beam>();
            beam.gameObject.AddComponent<LineRenderer>();
            beam.gameObject.AddComponent<BoxCollider2D>().isTrigger = true;
            beam.lenght = 8;
            beam.width = 1;
            beam.damage = 5;
            beam.height = 2;
            return beam.gameObject;
        });
        // The beam makes the hero kinematic and lifts him to y 3, his Level height of 1 plus the
        // beam's height of 2.
        GUIManager.instance.Beam();
        Engine.Step(30);
        Assert.True(hero.rigidbody2D.isKinematic);
        Assert.Equal(3f, hero.transform.position.y, 1);
        // Slowed time as the beam shows, then normal time: its next states come one at a time.
        var shown = Object.FindObjectOfType<ST_Beam>();
        for (int f = 0; f < 100 && shown.state == 0; f++) Engine.Step();
        Time.timeScale = 0.1f;
        Engine.Step(10);
        Time.timeScale = 1;
        Engine.Step(60);
        // Across the slowed and normal steps the foe's 10 health loses the beam's damage of 5
        // once, the hero is released and the beam's clone is gone.
        Assert.Equal(5, foe.health);
        Assert.False(hero.rigidbody2D.isKinematic);
        Assert.Null(GameObject.Find("Beam(Clone)"));
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void TheKnifeDemonSlowsTimeKillsTheEnemiesClickedAndTheEffectRestoresSounds()
    {
        Level();
        // The level's own enemy is removed so that only the two foes made here can be clicked.
        Object.Destroy(GameObject.Find("Enemy"));
        Enemy first = Foe(-26), second = Foe(-22);
        hero.spTrickPrefab_dk = Build(() =>
        {
            var st = Prefab("KnifeDemon").AddComponent<ST_Knifes_Demon>();
            st.gameObject.AddComponent<SpriteRenderer>();
            st.gameObject.AddComponent<Animator>();
            st.poof1 = st.poof2 = new GameObject("Poof");
            return st.gameObject;
        });
        AudioSource sound = Build(() =>
        {
            new GameObject("AudioManager").AddComponent<AudioManager>();
            var source = new GameObject("Waterfall").AddComponent<AudioSource>();
            source.pitch = 1.2f;
            source.gameObject.AddComponent<SoundMod>();
            var effect = new GameObject("TrickEffect").AddComponent<SpecialTrickEffect>();
            effect.transform.parent = hero.transform;
            effect.backCam = new GameObject("BackCamera").AddComponent<Camera>();
            return source;
        });
        Engine.Step(1);
        // While the SpecialTrickEffect exists, one step lowers the waterfall's pitch from 1.2 to
        // 0.7.
        Assert.Equal(0.7f, sound.pitch);
        GUIManager.instance.DemonK();
        Engine.Step(2);
        Assert.Equal(0.1f, Time.timeScale);
        var demon = Object.FindObjectOfType<ST_Knifes_Demon>();
        // Each foe is clicked with a one-step press and a one-step release at its screen point;
        // clicking first again adds no duplicate, so the list holds first, then second, in click
        // order.
        foreach (Enemy foe in new[] { first, second, first })
        {
            Input.mousePosition = Camera.main.WorldToScreenPoint(foe.transform.position);
            Input.SetKey(KeyCode.Mouse0, true);
            Engine.Step(1);
            Input.SetKey(KeyCode.Mouse0, false);
            Engine.Step(1);
        }
        Assert.Equal(new[] { first, second }, demon.selectedEnemies);
        // The demon sits on the first selected enemy; each Kill event moves it on, and the last
        // one kills both, restores time to 1 and destroys the demon.
        Assert.Same(first.transform, demon.transform.parent);
        demon.SendMessage("Kill");
        Engine.Step(1);
        Assert.Same(second.transform, demon.transform.parent);
        demon.SendMessage("Kill");
        Engine.Step(1);
        Assert.True(first.died && second.died);
        Assert.Equal(1f, Time.timeScale);
        Assert.False(demon);

        // Destroying the effect must bring the pitch back to 1.2 and re-enable the main camera's
        // CameraController.
        Object.Destroy(Object.FindObjectOfType<SpecialTrickEffect>().gameObject);
        Engine.Step(1);
        Assert.Equal(1.2f, sound.pitch);
        Assert.True(Camera.main.GetComponent<CameraController>().enabled);
        first.renderer.enabled = second.renderer.enabled = false;
        // With both foes' renderers off, DemonK does nothing: time stays at 1 and no demon is
        // made.
        GUIManager.instance.DemonK();
        Engine.Step(2);
        Assert.Equal(1f, Time.timeScale);
        Assert.False(Object.FindObjectOfType<ST_Knifes_Demon>());
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void HoldingHitAndStanceCallsTheDemonWhoTakesTheInputUntilHisTimeEnds()
    {
        Level();
        Enemy foe = Foe(-22);
        hero.demonTime = 3;
        hero.demon = Build(() =>
        {
            var demon = Prefab("Demon").AddComponent<Demon>();
            demon.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(1, 2);
            demon.gameObject.AddComponent<Rigidbody2D>().fixedAngle = true;
            demon.gameObject.AddComponent<Animator>();
            demon.speed = 8;
            demon.damageLevels = new[] { 0, 4 };
            demon.check.groundedMask = 1 << Scenes.GroundLayer;
            demon.check.dist = 1.5f;
            demon.attack.distance = 3;
            demon.hitEffect = new GameObject("Slash");
            return demon.gameObject;
        });
        stats.energy = 10;
        // Holding E and Q together for 60 steps calls nothing while ability 0 is at level 0.
        Input.SetKey(KeyCode.E, true);
        Input.SetKey(KeyCode.Q, true);
        Engine.Step(60);
        Assert.Null(hero.demonInst);
        Input.SetKey(KeyCode.E, false);
        Input.SetKey(KeyCode.Q, false);
        stats.abillities[0].level = 1;
        Input.SetKey(KeyCode.E, true);
        Input.SetKey(KeyCode.Q, true);
        // At level 1 the same hold for 55 steps calls the demon and takes demonCallCost out of the
        // 10 energy.
        Engine.Step(55);
        Input.SetKey(KeyCode.E, false);
        Input.SetKey(KeyCode.Q, false);
        Demon called = hero.demonInst.GetComponent<Demon>();
        Assert.Equal(10 - hero.demonCallCost, stats.energy);
        Engine.Step(30);
        // After 30 more steps input goes to the demon and the hero is made god.
        Assert.Same(called.gameObject, hero.transferInputTo);
        Assert.True(hero.god);

        Click("GoRight");
        Engine.Step(30);
        // HUD movement now carries the demon past x -27 while the hero stays at -30.
        Assert.True(called.transform.position.x > -27);
        Assert.Equal(-30f, hero.transform.position.x, 0);
        Click("Stop");
        Engine.Step(20);
        var crate = Build(() => Box("Crate", -22, 1.5f, 1, 1, true).AddComponent<Destructible>());
        crate.drops = new[] { new Destructible.Drop { Count = 1, obj = Prefab("Shard") } };
        Click("Hit");
        Assert.True(called.hitting);
        // Hit starts the swing; the Hit event then strikes the foe at x -22, taking 10 health to
        // 6, and breaks the trigger crate there into one Shard.
        called.SendMessage("Hit");
        Assert.Equal(6, foe.health);
        Assert.Equal(1, Count("Shard(Clone)"));
        Assert.True(called.grounded);
        // Reset and a teleport to the hero leave the demon off the ground after one step.
        called.Reset();
        called.TeleportToHero();
        Engine.Step();
        Assert.False(called.grounded);
        // The enemy logs damage from anyone but the hero as an error.
        Assert.Equal(new[] { "dmg from bot or env!" }, Debug.errors);
        Debug.errors.Clear();
        // After 100 more steps, past demonTime 3, the demon is gone, input is returned and god is
        // cleared.
        Engine.Step(100);
        Assert.False(called);
        Assert.Null(hero.transferInputTo);
        Assert.False(hero.god);

        // The demon skate is a trigger at the hero's x -30, taken as his interaction object once
        // he is on legs.
        var skate = Build(() => Box("DemonSkate", -30, 1, 2, 2, trigger: true).AddComponent<DemonSkate>());
        skate.demon = hero.demon;
        Click("ChangeState");
        Engine.Step(25);
        Assert.Same(skate.gameObject, hero.interactionObject);
        Click("Hit");
        // Hit then the BreakPlates event use up the skate, leaving a Demon in the scene.
        hero.SendMessage("BreakPlates");
        Engine.Step(1);
        Assert.False(skate);
        Assert.NotNull(Object.FindObjectOfType<Demon>());
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void KeyCombosStartTheirComboOnlyWithItsAbilityAndMatchEachComboAfresh()
    {
        Level();
        Enemy foe = Foe(-20, 100);
        Combo_SkateKick kick = Build(() =>
        {
            var k = Prefab("SkateKick").AddComponent<Combo_SkateKick>();
            k.skate = new GameObject("Skate");
            k.skate.AddComponent<SpriteRenderer>();
            k.skate.transform.parent = k.transform;
            k.skateSpeed = 10;
            k.skateTime = 1;
            k.damage = 7;
            k.mask = 1 << Scenes.GroundLayer;
            return k;
        });
        Combo_FireDrive drive = Build(() =>
        {
            var fire = Prefab("Fire").AddComponent<Combo_FireDrive_Fire>();
            fire.time = 1;
            fire.radius = 2;
            fire.mask = 1;
            var d = Prefab("FireDrive").AddComponent<Combo_FireDrive>();
            d.firePrefab = fire.gameObject;
            d.sparksEffect = new GameObject("Sparks");
            d.fireStep = 1;
            d.damageRate = 0.25f;
            var level = new Combo_FireDrive.level { firedamage = new Vector2(3, 3), time = 0.5f };
            d.levels = new[] { level, level };
            return d;
        });
        var combos = BattleSystem.instance.combos;
        // The kick needs Left, Down, Up and the drive only Down, Up, so the last two presses of
        // the kick's keys also form the drive's whole sequence.
        combos.Add(new BattleSystem.Combo { actions = { BattleSystem.Action.Left, BattleSystem.Action.Down, BattleSystem.Action.Up }, comboObj = kick, id = 1 });
        combos.Add(new BattleSystem.Combo { actions = { BattleSystem.Action.Down, BattleSystem.Action.Up }, comboObj = drive, id = 2 });
        Keys(KeyCode.A, KeyCode.S, KeyCode.W);
        // With ability 1 still at level 0, the kick's keys start no combo at all.
        Assert.Null(hero.comboInst);
        stats.abillities[1].level = 1;
        // A trigger kerb one unit ahead on the ground layer is in place when the kick starts; the
        // skate must then point upward.
        Build(() => Box("Kerb", hero.transform.position.x + 1, 0.2f, 1, 1, true, Scenes.GroundLayer));
        Keys(KeyCode.A, KeyCode.S, KeyCode.W);
        Assert.NotNull(hero.comboInst.GetComponent<Combo_SkateKick>());
        Assert.True(hero.comboInst.GetComponent<Combo_SkateKick>().skate.transform.up.y > 0);
        hero.SendMessage("DoComboAction");
        Engine.Step(60);
        // After the DoComboAction event and 60 steps the foe at x -20 has taken the kick's 7: 100
        // less 7 is 93.
        Assert.Equal(93, foe.health);

        stats.abillities[2].level = 1;
        stats.energy = 10;
        Click("GoRight");
        Engine.Step(30);
        Acrobats_Wheel wheel = Build(() =>
        {
            var ui = new GameObject("BossUI").AddComponent<BossUI>();
            ui.canvas = new GameObject("BossBar");
            ui.hpBar = new GameObject("BossHP").Set(g => g.AddComponent<RectTransform>()).AddComponent<UnityEngine.UI.Image>();
            var w = Box("Wheel", -24, 0, 1, 1, true).AddComponent<Acrobats_Wheel>();
            w.points = new[] { w.transform };
            w.height = 1;
            w.health = w.healthBarrier = 100;
            return w;
        });
        // Down and Up alone now match the drive: it costs 5 of the 10 energy and locks movement
        // until it ends within 40 steps, burning the foe and the wheel at x -24.
        Keys(KeyCode.S, KeyCode.W);
        Assert.True(hero.blockMovement);
        Assert.Equal(5, stats.energy);
        Engine.Step(40);
        Assert.False(hero.blockMovement);
        Assert.True(foe.health < 93);
        // Four ticks under overlapping flames, each one wheel hit and one general hit of 3.
        Assert.Equal(100 - 4 * 6, wheel.health);
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void TheBurningBuddhaBurnsEachEnemyInReachOnceWhileItLasts()
    {
        Level();
        Enemy near = Foe(-27, 100), far = Foe(-15, 100);
        near.speed = 4;
        BurningBuddha buddha = Build(() =>
        {
            // The burn ticks every 0.5 for 2 damage; the Buddha, placed at the hero's spot,
            // reaches 5 units.
            var burn = Prefab("Burning").AddComponent<Burning_Buddha_Debuff>();
            burn.tickRate = 0.5f;
            burn.damage = 2;
            burn.burningEffect = new GameObject("Flames").transform;
            var b = new GameObject("Buddha").AddComponent<BurningBuddha>();
            b.transform.position = hero.transform.position;
            b.radius = 5;
            b.debuff = burn;
            return b;
        });
        Engine.Step(40);
        // Only the foe 3 units away is burned, and only once, which halves its speed from 4 to 2
        // and by 40 steps has dealt one tick, leaving 98.
        Assert.Single(near.buffs);
        Assert.Empty(far.buffs);
        Assert.Equal(2f, near.speed);
        Assert.Equal(100 - 2, near.health);
        Object.Destroy(buddha.gameObject);
        Engine.Step(2);
        // Destroying the Buddha ends the burn and restores the speed of 4 within 2 steps.
        Assert.Equal(4f, near.speed);
        Assert.Empty(Debug.errors);
    }

    /// <summary>
    /// Each key is held for one step and released for one, so every press reaches the game as its
    /// own separate down and up.
    /// </summary>
    static void Keys(params KeyCode[] keys)
    {
        foreach (KeyCode key in keys)
        {
            Input.SetKey(key, true);
            Engine.Step();
            Input.SetKey(key, false);
            Engine.Step();
        }
    }
}
