/*
 * Exercises the hero's movement in level 1: each test calls Level to load the level, cache hero
 * and stats and settle him, then drives him with HUD button clicks and fixed runs of Engine.Step,
 * reading back his rigidbody, flags and animator state. Objects added mid-test go through Build so
 * their Awake runs once all are made. Every test ends by requiring that Debug.errors stayed empty.
 */
using UnityEngine;
using Xunit;

public class HeroMovementTests : HeroWorld
{
    [Fact]
    public void HeroRunsBrakesJumpsDoubleJumpsAndGoesOnLegsFromTheHud()
    {
        Level();
        Click("GoLeft");
        Engine.Step(40);
        // After 40 steps of holding left the speed must sit within 0.5 of -maxSpeed, so the run
        // has reached its cap without overshooting it.
        Assert.InRange(hero.rigidbody2D.velocity.x, -hero.maxSpeed, -hero.maxSpeed + 0.5f);
        Assert.False(hero.facingRight);
        Click("Stop");
        Engine.Step(25);
        // Braking works through the rigidbody's drag, which Stop must raise to 10; the speed then
        // decays to within half a unit of zero without reversing.
        Assert.Equal(10f, hero.rigidbody2D.drag);
        Assert.InRange(hero.rigidbody2D.velocity.x, -0.5f, 0f);

        Click("Jump");
        Engine.Step(10);
        float rising = hero.rigidbody2D.velocity.y;
        Assert.False(hero.grounded);
        Click("Hit");
        // The second jump is checked before any step: the velocity read in the air plus jump2force
        // must appear at once, to one decimal place.
        Assert.Equal(rising + hero.jump2force, hero.rigidbody2D.velocity.y, 1);
        Engine.Step(150);
        Assert.True(hero.grounded);
        Assert.False(hero.animBehaviour);

        Legs();
        Assert.False(hero.onSkate);
        Click("GoLeft");
        Engine.Step(20);
        Assert.Equal(-hero.legsSpeed, hero.rigidbody2D.velocity.x, 1);
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void WallJumpHoldsTheHeroUntilItsEventThenThrowsHimOffOnceAWall()
    {
        // Level(-42) and a wall box spanning x -47 to -45 put the hero, moved to x -44 and flipped
        // to face left, against the wall in the air.
        Level(-42);
        Box("Wall", -46, 10, 2, 20, layer: Scenes.GroundLayer);
        hero.Flip();
        hero.transform.position = new Vector3(-44, 5, 0);
        Engine.Step(2);
        Click("Jump");
        // Pressing Jump against the wall must set the animator's state integer to 4 within the
        // same call.
        Assert.Equal(4, State);
        Engine.Step(4);
        // The hero is held still for the first steps, then thrown right faster than 5 and turned
        // to face right.
        Assert.Equal(Vector2.zero, hero.rigidbody2D.velocity);
        Engine.Step(4);
        Assert.True(hero.rigidbody2D.velocity.x > 5);
        Engine.Step(12);
        Assert.True(hero.facingRight);
        hero.Flip();
        hero.transform.position = new Vector3(-44, 5, 0);
        Click("Jump");
        // Back against the same wall, a second press no longer enters state 4.
        Assert.NotEqual(4, State);
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void HeroRidesMovingGroundAndIsMovedByZonesAndPushes()
    {
        Level(-40);
        B_Move platform = Build(() =>
        {
            var b = Box("Platform", -40, 3, 6, 1, layer: Scenes.GroundLayer).AddComponent<B_Move>();
            b.targetPos = new Vector3(-30, 3, 0);
            b.speed = 1;
            return b;
        });
        hero.transform.position = new Vector3(-40, 4.6f, 0);
        Engine.Step(20);
        // The platform is started towards x -30 only after the hero has settled on it; both must
        // end at -30 after 60 steps, with the platform as his ground.
        platform.DoBehaviour();
        Engine.Step(60);
        Assert.Equal(-30f, platform.transform.position.x, 0);
        Assert.Equal(-30f, hero.transform.position.x, 0);
        Assert.Same(platform.gameObject, hero.ground);

        // The zone's dir is set on the component Build returns, after its Awake; a push of -50
        // along x must carry the hero from -18 past -19 in 10 steps.
        Build(() => Box("Wind", -20, 2, 6, 4, trigger: true).AddComponent<MovePlayerZone>()).dir = new Vector3(-50, 0, 0);
        hero.transform.position = new Vector3(-18, 1, 0);
        Engine.Step(10);
        Assert.True(hero.transform.position.x < -19);

        hero.transform.position = new Vector3(-10, 1, 0);
        Engine.Step(5);
        hero.Push(new Vector3(0, 10, 0));
        Engine.Step(1);
        Assert.True(hero.rigidbody2D.velocity.y > 5);
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void FreezingSlowsTheHeroUntilItEndsAndTheAnimHelperForwardsEvents()
    {
        Level();
        var helper = Build(() => new GameObject("HeroSprite").AddComponent<HeroAnimHelper>());
        helper.transform.parent = hero.transform;
        helper.hero = hero;
        // The stance change is begun, then OnLegs is sent through the sprite helper in place of
        // the animation event; the hero must end off the skate with the change finished.
        hero.ChangeState();
        helper.SendMessage("OnLegs");
        Assert.False(hero.onSkate);
        Assert.False(hero.changingState);

        var freeze = Build(() => new GameObject("Freezing").AddComponent<DeBuff_Freezing>());
        freeze.time = 1;
        freeze.strength = 0.5f;
        freeze.transform.parent = hero.transform;
        Engine.Step(2);
        Click("GoLeft");
        Engine.Step(20);
        Assert.Contains(freeze, hero.buffs);
        // A strength of 0.5 halves the legs speed while the debuff sits in hero.buffs; once its
        // time of 1 runs out the list empties and full speed returns.
        Assert.Equal(-hero.legsSpeed / 2, hero.rigidbody2D.velocity.x, 1);
        Engine.Step(50);
        Assert.Empty(hero.buffs);
        Assert.Equal(-hero.legsSpeed, hero.rigidbody2D.velocity.x, 1);
        Assert.Empty(Debug.errors);
    }
}
