using System.Linq;
using UnityEngine;
using Xunit;

public class EnemyTests : LevelKit
{
    [Fact]
    public void AnEnemySpotsTheHeroWalksUpHitsHimAndDiesToHisHitsDroppingItsLoot()
    {
        Enemy enemy = null;
        Engine.Build(() =>
        {
            GameObject coin = Prefab("Loot", 1);
            enemy = Foe<Enemy>(12, e => { e.health = 2; e.drops.drops = new[] { new Enemy.Drops.Drop { obj = coin, count = 2 } }; });
        });
        Assert.True(StepUntil(() => enemy.animator.GetInteger("state") == 2));
        Assert.True(enemy.heroSpotted && enemy.transform.position.x < 4.5f);

        Event(enemy, "Hit");
        Assert.Equal(hero.maxHealth - enemy.damage, hero.health);

        hero.SendMessage("Hit1");
        if (!enemy.died) hero.SendMessage("Hit1");
        Assert.True(enemy.died);
        Assert.Equal(2, Count("Loot(Clone)"));
        Assert.DoesNotContain(enemy, Game.instance.enemies_list);
        Engine.Step(110);
        Assert.True(enemy == null);
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void RivalTeamsFightEachOtherAtHalfDamageAndTurnOnTheHeroOnceNoRivalIsLeft()
    {
        Enemy a = null, b = null;
        Engine.Build(() =>
        {
            a = Foe<Enemy>(7, e => { e.damage = 4; e.teamSettings.on = true; });
            b = Foe<Enemy>(10, e => { e.health = 2; e.teamSettings.on = true; e.teamSettings.team = Team.Team2; });
            a.gameObject.layer = b.gameObject.layer = 9;
        });
        Assert.True(StepUntil(() => a.animator.GetInteger("state") == 2));
        Assert.Same(b, a.enemyToAttack);
        Assert.Same(a, b.enemyToAttack);

        Event(a, "Hit");
        Assert.Equal(0, b.health);
        Assert.True(b.died);
        Assert.Null(a.enemyToAttack);
        Event(a, "SetIdle");
        Engine.Step();
        Assert.False(a.teamSettings.searchEnemyAnimal);
        Assert.True(StepUntil(() => a.transform.position.x < 4.5f));
        Assert.Empty(OtherErrors("dmg from bot or env!", "target cleared!"));
    }

    [Fact]
    public void ALionRunsForwardAttacksTheEnemyAheadOfItAndDiesAfterItsTime()
    {
        Enemy lion = null, prey = null;
        Engine.Build(() =>
        {
            lion = Foe<Enemy>(-6, e => { e.lionMode.on = true; e.lionMode.dieTime = 3; e.damage = 2; });
            prey = Foe<Enemy>(-3, e => e.facingRight = false);
            lion.gameObject.layer = prey.gameObject.layer = 9;
        });
        Assert.True(StepUntil(() => lion.animator.GetInteger("state") == 2));
        Assert.Same(prey, lion.enemyToAttack);
        Event(lion, "Hit");
        Assert.Equal(1, prey.health);
        Assert.True(StepUntil(() => lion.died, 200));
        Assert.Empty(OtherErrors("dmg from bot or env!"));
    }

    [Fact]
    public void AShooterWindsUpFiresABoltThatHurtsTheHeroThenSpraysAndFiresAllRoundOnDeath()
    {
        Enemy shooter = null;
        Engine.Build(() =>
        {
            GameObject bolt = Prefab("Bolt");
            var ball = bolt.AddComponent<Projectile_EnergyBall>();
            ball.speed = 30; ball.damage = 2; ball.mask = 1;
            GameObject glow = Prefab("Glow");
            shooter = Foe<Enemy>(10, e =>
            {
                e.shoot_attack.on = true; e.shoot_attack.projectile = bolt; e.shoot_attack.projSpawningEffect = glow;
                e.shoot_attack.sprayShot.directionCount = 3; e.shoot_attack.sprayShot.shotsPerDirection = 1;
                e.shoot_attack.multipleShot.directionCount = 4; e.shoot_attack.multipleShot.shotsPerDirection = 2;
                e.shoot_attack.multipleShot.delayBetweenShots = 0.1f;
            });
        });
        Assert.True(StepUntil(() => shooter.animator.GetInteger("state") == 12));
        Assert.Equal(1, Count("Glow(Clone)"));
        Event(shooter, "Hit");
        Engine.Step();
        Assert.Equal(0, Count("Glow(Clone)"));
        Assert.True(StepUntil(() => hero.health == hero.maxHealth - 2, 50));
        Assert.Equal(0, Count("Bolt(Clone)"));

        shooter.shoot_attack.sprayShot.on = true;
        shooter.Shoot();
        Assert.Equal(3, Count("Bolt(Clone)"));
        shooter.ShootOnDeath();
        Engine.Step(10);
        Assert.Equal(3 + 8, Count("Bolt(Clone)"));
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void AFlyerOnAWaypointRouteLandsOnItsLastPointWhileARandomFlyerKeepsGoingBetweenPoints()
    {
        Enemy route = null, wanderer = null;
        Transform[] points = null;
        Engine.Build(() =>
        {
            points = new[] { Obj("P0", 20, 8).transform, Obj("P1", 26, 10).transform, Obj("P2", 30, 6).transform };
            points[2].eulerAngles = new Vector3(0, 0, 30);
            route = Foe<Enemy>(16, e => { e.fly.on = true; e.fly.random = false; e.fly.waypoints = points; e.fly.fly_speed = 100; e.fly.delayBetweenFlights = 0.1f; }, 8);
            wanderer = Foe<Enemy>(-10, e => { e.fly.on = true; e.fly.waypoints = new[] { points[0], points[1] }; e.fly.fly_speed = 200; e.fly.delayBetweenFlights = 0.1f; }, 8);
        });
        Transform last = null;
        int changes = 0;
        for (int i = 0; i < 300; i++)
        {
            Engine.Step();
            if (wanderer.fly.next_waypoint != last) { last = wanderer.fly.next_waypoint; changes++; }
        }
        Assert.True(changes > 3);
        Assert.False(route.enabled);
        Assert.False(route.fly.on);
        Assert.Equal(points[2].position, route.transform.position);
        Assert.Equal(30, route.transform.eulerAngles.z, 3);
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void OnSpottingTheHeroATeleporterVanishesAndAppearsAtItsPointAndARiserComesUpFromUnderground()
    {
        Enemy blinker = null, riser = null;
        Transform point = null;
        Engine.Build(() =>
        {
            point = Obj("TeleportPoint", -8, 1.5f).transform;
            blinker = Foe<Enemy>(12, e =>
            {
                e.gameObject.AddComponent<SpriteRenderer>();
                e.teleport.on = e.teleport.onSpot = e.teleport.disable_move_after_teleport = true;
                e.teleport.teleportPoints = new[] { point };
                e.teleport.fxLand = Prefab("Landing");
            });
            riser = Foe<Enemy>(-12, e => { e.upFromUnder.on = e.upFromUnder.useUpAnimation = true; e.upFromUnder.up_speed = 10; e.upFromUnder.thinkAfterUpDelay = 0.5f; });
        });
        Engine.Step();
        Assert.Equal(-3.5f, riser.transform.position.y, 3);
        Assert.False(riser.doLogic);
        Assert.Equal(0f, riser.animator.speed);
        Assert.False(blinker.doLogic);

        Engine.Step(10);
        Assert.Equal(23, riser.animator.GetInteger("state"));
        Engine.Step(160);
        Assert.False(blinker.GetComponent<SpriteRenderer>().enabled);
        Assert.Equal(1, Count("Landing(Clone)"));
        Assert.True(StepUntil(() => blinker.doLogic && riser.doLogic, 200));
        Assert.True(blinker.GetComponent<SpriteRenderer>().enabled);
        Assert.Equal(point.position, blinker.transform.position);
        Assert.Equal(1.5f, riser.transform.position.y, 1);
        Assert.False(riser.rigidbody2D.isKinematic);
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void AChargerWalksBackAndRunsIntoTheHeroAWolfLeapsAtHimAndAMidgetDivesAndHopsAlong()
    {
        Enemy charger = null, wolf = null, midget = null;
        var arc = new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.5f, 1), new Keyframe(1, 0));
        Engine.Build(() =>
        {
            // direction -1 points the run's probe ahead of the body as it faces.
            charger = Foe<Enemy>(10, e => { e.charge_run.on = true; e.charge_run.walkbackDistance = 3; e.charge_run.powerupDelay = 0.2f; e.charge_run.damage = 3; e.direction = -1; });
            wolf = Foe<Enemy>(-8, e => { e.woolfAttack.on = true; e.woolfAttack.curve = arc; e.woolfAttack.landFX = Prefab("Dust"); e.woolfAttack.jumpDelay = 0.5f; });
            midget = Foe<Enemy>(3, e =>
            {
                e.midgetLogic.on = true; e.midgetLogic.currentDir = 1; e.midgetLogic.jumpDistance = 4; e.midgetLogic.jumpSpeed = 2;
                e.midgetLogic.curveDown = e.midgetLogic.curveUp = arc;
                e.upFromUnder.up_speed = 10; e.upFromUnder.thinkAfterUpDelay = 0.2f;
            });
            midget.gameObject.layer = 9;
        });
        Engine.Step(5);
        Assert.True(charger.charge_run.is_running);
        Assert.True(wolf.woolfAttack.isJumpInProgress);
        Assert.Equal(995, wolf.animator.GetInteger("state"));
        Assert.True(StepUntil(() => hero.health < hero.maxHealth, 200));
        Assert.Equal(hero.maxHealth - 3, hero.health);
        Assert.False(charger.charge_run.is_running);
        Assert.True(charger.transform.position.x < 3.5f);

        Assert.Equal(1, Count("Dust(Clone)"));
        Assert.Equal(0, wolf.transform.position.x, 1);
        wolf.SendMessage("FinishWoolfAttack");
        Assert.True(wolf.doLogic);
        Assert.True(StepUntil(() => !wolf.woolfAttack.isJumpInProgress, 50));

        Assert.True(StepUntil(() => midget.midgetLogic.currentDir < 0, 200));
        Assert.Equal(16, midget.transform.position.x, 0);
        Assert.Empty(Debug.errors);
    }
}
