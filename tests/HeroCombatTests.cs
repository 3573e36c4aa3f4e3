/*
 * Drives the hero's combat in a built level, through HUD clicks and direct calls, and checks the
 * numbers that come out: melee hits and crits, the fourth-hit fire kick, a can machine that heals,
 * saw shooting with ammo, blocking and god mode. Each test starts with Level(), places enemies
 * with Foe and mostly calls Legs() before acting. It then advances frames with Engine.Step and
 * asserts on health, state and energy. Every test except the saw-path one ends by asserting that
 * Debug.errors is empty.
 */
using UnityEngine;
using Xunit;

public class HeroCombatTests : HeroWorld
{
    [Fact]
    public void HeroHitsAnEnemyFromTheHudTakesItsDamageAndDies()
    {
        Level();
        // A one-argument Foe starts at 10 health in these tests: one plain hit leaves 9, and the
        // untouched foe at the origin in the saw test stays at 10.
        Enemy foe = Foe(-27);
        // Zero crit chance keeps the hit at its plain damage of 1; with critChance 1, the same hit
        // takes 2.
        hero.critChance = 0;
        Legs();
        Click("Hit");
        Engine.Step(10);
        Assert.Equal(9, foe.health);

        // The hero starts at 10 here: 4 damage leaves 6, and 6 more reaches zero. After one step
        // that must set died, mark the game dead and show LoseScreen.
        hero.TakeDamage(4, foe);
        Assert.Equal(6, hero.health);
        hero.TakeDamage(6, foe);
        Engine.Step(1);
        Assert.True(hero.died);
        Assert.True(Game.instance.dead);
        Assert.True(GameObject.Find("LoseScreen").activeSelf);
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void TheFourthHitIsTheFireKickOnlyWithItsAbilityAndEnergy()
    {
        Level();
        Enemy foe = Foe(-27, 100);
        hero.critChance = 0;
        stats.energy = 10;
        Legs();
        // With the ability still locked, four hits 32 steps apart walk curHit from 1 to 4 and deal
        // 1 each, taking the foe from 100 to 96 with energy untouched.
        for (int i = 0; i < 4; i++)
        {
            Click("Hit");
            Assert.Equal(i + 1, hero.anim.GetInteger("curHit"));
            Engine.Step(32);
        }
        Assert.Equal(96, foe.health);
        Assert.Equal(10, stats.energy);

        // Unlocking ability 1 turns the fourth hit into the fire kick: three plain hits take 3,
        // the kick takes fireKickLevels[1].x, hitEnergy is spent and the foe is stunned.
        stats.abillities[1].level = 1;
        for (int i = 0; i < 4; i++)
        {
            Click("Hit");
            Engine.Step(32);
        }
        Assert.Equal(96 - 3 - (int)hero.fireKickLevels[1].x, foe.health);
        Assert.Equal(10 - hero.hitEnergy, stats.energy);
        Assert.Equal(Enemy.State.Stunned, foe.state);
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void CriticalHitsDoubleAndTheDoubleJumpHitShakesACanOutThatHealsByPercent()
    {
        Level();
        Enemy foe = Foe(-27.5f, 100);
        hero.critChance = 1;
        Legs();
        Click("Hit");
        Engine.Step(20);
        // Crit chance 1 doubles the plain hit, taking the foe from 100 to 98.
        Assert.Equal(98, foe.health);

        KoolCatMachine machine = Build(() =>
        {
            GameObject can = Prefab("Can");
            can.AddComponent<BoxCollider2D>();
            can.AddComponent<Rigidbody2D>();
            var cat = can.AddComponent<KoolCat>();
            cat.hpAdd = 20;
            cat.effect = new GameObject("Sparkle");
            var m = Box("Machine", -33, 1.5f, 2, 3).AddComponent<KoolCatMachine>();
            m.canPrefab = can;
            m.point = new GameObject("Spout").transform;
            m.point.position = new Vector3(-30, 7, 0);
            m.cansCount = 1;
            return m;
        });
        hero.critChance = 0;
        hero.strenght = new Vector2(10, 10);
        // Switching state, jumping and hitting in the air deals 5 and knocks the machine's single
        // can out, leaving cansCount at 0.
        Click("ChangeState");
        Engine.Step(25);
        Click("Jump");
        Engine.Step(5);
        Click("Hit");
        Assert.Equal(98 - 5, foe.health);
        Assert.Equal(0, machine.cansCount);

        // The dropped can heals by percent: hpAdd 20 gives +2 from health 5, and from health 9 the
        // result is capped at maxHealth instead of reaching 11.
        hero.health = 5;
        Engine.Step(100);
        Assert.Equal(5 + 2, hero.health);
        hero.health = 9;
        machine.cansCount = 1;
        // TakeDamageWorld with a refilled count also makes the machine release a can, without a
        // hero hit.
        machine.SendMessage("TakeDamageWorld", 1);
        Engine.Step(100);
        Assert.Equal(hero.maxHealth, hero.health);
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void HeroShootsSawsOnFootWhileAmmoLastsOneAtATime()
    {
        Level();
        Enemy foe = Foe(-24, 100);
        hero.shootParams.pilaPrefab = Saw(20, 5);
        // The ammo box at -30 is picked up within two steps: ammo becomes 2 and the box no longer
        // exists.
        Build(() => Box("SawBox", -30, 1, 1, 1, trigger: true).AddComponent<PilaAmmo>()).ammoCount = 2;
        Engine.Step(2);
        Assert.Equal(2, hero.shootParams.ammo);
        Assert.Null(GameObject.Find("SawBox"));

        // Shooting before Legs() uses no ammo.
        Shoot();
        Assert.Equal(2, hero.shootParams.ammo);
        Legs();
        // Only one saw is out at a time, so two shots in a row spend a single ammo.
        Shoot();
        Shoot();
        Assert.Equal(1, hero.shootParams.ammo);
        Engine.Step(20);
        Assert.True(foe.health < 100);
        Shoot();
        Shoot();
        Engine.Step(20);
        Assert.Equal(0, hero.shootParams.ammo);
        Assert.Equal(2, Object.FindObjectsOfType<PilaProjectile>().Length);
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void ASawHurtsWhatItCrossesInThatFrameAndNothingAtTheWorldOrigin()
    {
        Level();
        Enemy ahead = Foe(-25.5f), atOrigin = Foe(0);
        // Speed 150 carries the saw past the foe at -25.5 within one Step and still hurts it by 1,
        // while the foe at 0 keeps its 10.
        hero.shootParams.pilaPrefab = Saw(150, 1);
        hero.shootParams.ammo = 1;
        Legs();
        Shoot();
        Engine.Step();
        Assert.Equal(9, ahead.health);
        Assert.Equal(10, atOrigin.health);
    }

    static GameObject Saw(float speed, int damage) => Build(() =>
    {
        var saw = Prefab("Saw").AddComponent<PilaProjectile>();
        saw.speed = speed;
        saw.damage = damage;
        // Mask 1 selects only Unity's layer 0.
        saw.mask = 1;
        return saw.gameObject;
    });

    static void Shoot()
    {
        // Holds Mouse0 for one step and releases it for one step, so each call is a separate
        // press.
        Input.SetKey(KeyCode.Mouse0, true);
        Engine.Step();
        Input.SetKey(KeyCode.Mouse0, false);
        Engine.Step();
    }

    [Fact]
    public void BlockOnFootHalvesDamageFromTheFrontAndGodModeTakesNone()
    {
        Level();
        Enemy foe = Foe(-27);
        // Blocking before Legs() must not take effect, so State must not become 13.
        hero.StartBlock();
        Assert.NotEqual(13, State);
        Legs();
        hero.StartBlock();
        Engine.Step(15);
        Assert.True(hero.block);
        // A front block halves 4 to 2, taking health from 10 to 8; after Flip the hit lands from
        // behind at the full 4.
        hero.TakeDamage(4, foe);
        Assert.Equal(8, hero.health);
        hero.Flip();
        hero.TakeDamage(4, foe);
        Assert.Equal(4, hero.health);
        // Stopping through GUIManager clears block and returns State to 0.
        GUIManager.instance.StopBlock();
        Assert.False(hero.block);
        Assert.Equal(0, State);

        // God mode ignores TakeDamage, yet TakeDamageCustomSound for 4 still kills from 4 health
        // and counts one death in progressData.
        hero.god = true;
        hero.TakeDamage(4, foe);
        Assert.Equal(4, hero.health);
        hero.TakeDamageCustomSound(4, new AudioClip { name = "crush" });
        Assert.True(hero.died);
        Assert.Equal(1, Game.instance.progressData.stats.dies);
        Assert.Empty(Debug.errors);
    }
}
