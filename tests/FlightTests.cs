/*
 * Drives the shooter sections, where hero.transferInputTo hands the hero's controls to a mount
 * that the test steers with UI clicks such as GoRight, Stop and Hit. Each test calls Level, builds
 * the HUD zone helper, the mount and its enemies in Engine.Build, and then fires in a loop until a
 * battle or target is gone. Every loop has an upper bound on passes, so a run that misses ends
 * instead of hanging. Shot configures the projectile prefabs for both sides, and Fire pairs the
 * Hit click with a direct Shoot message to the mount's event receiver.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The shooter sections, where the hero's input is handed to a mount: the dragon of 4_2 and
/// the platform of 5_1.</summary>
public class FlightTests : Arena
{
    /// <summary>
    /// Looks up HUD by name, so it needs Level to have built the HUD first; the three control icons
    /// start on, and the dragon test expects the special attack icon to be shown and later hidden.
    /// </summary>
    static GUI_Zone_Helper ZoneHelper()
    {
        var helper = Make<GUI_Zone_Helper>("GUI_Zone_Helper", 0, 0, GameObject.Find("HUD").transform);
        helper.icons = new GUI_Zone_Helper.Icon[3];
        for (int i = 0; i < 3; i++)
            helper.icons[i] = new GUI_Zone_Helper.Icon { image = Ui<Image>("ControlIcon" + i, helper.transform), on = true };
        helper.specialAttackIcon = Make("SpecialAttackIcon", 0, 0, helper.transform);
        return helper;
    }

    /// <summary>
    /// The mask is passed straight through: the mounts pass ~0, with every layer bit set, and enemy
    /// shots pass 0, with none.
    /// </summary>
    static Projectile_EnergyBall Shot(string name, int mask)
    {
        var shot = Prefab<Projectile_EnergyBall>(name);
        shot.speed = 40; shot.damage = 1; shot.mask = mask;
        return shot;
    }

    /// <summary>The fire button: the mount starts its attack, then its animation event fires.</summary>
    static void Fire(Component eventReceiver)
    {
        Click("Hit");
        eventReceiver.SendMessage("Shoot");
        // Every firing loop below advances five steps per pass through this call.
        Engine.Step(5);
    }

    // ---- job 18: 4_2, saucer waves, the saucer boss and the dragon flight ----

    /// <summary>The dragon the hero's input is handed to; its animation events come to a child.</summary>
    static Dragon_4_2_Helper Dragon(GameObject effect)
    {
        var dragon = Make<Dragon_4_2>("Dragon", 0, 20);
        dragon.anim = dragon.gameObject.AddComponent<Animator>();
        dragon.speed = 5; dragon.range = 5;
        dragon.fireOffset = new Vector3(2, 0, 0);
        dragon.head = Make("Head", 1, 20, dragon.transform).transform;
        dragon.projectile = Shot("DragonShot", ~0).gameObject;
        dragon.shootEffect = effect;
        // Setting transferInputTo routes the hero's input to the dragon; the test checks that the
        // vertical joysticks are on after the first step.
        hero.transferInputTo = dragon.gameObject;
        // Fire sends Shoot to this child, so the child is returned rather than the dragon; callers
        // reach the dragon through its dragon field.
        var events = Make<Dragon_4_2_Helper>("DragonGraphics", 0, 20, dragon.transform);
        events.dragon = dragon;
        return events;
    }

    [Fact]
    public void TheDragonShootsDownTheSaucerWavesThenTheBossGunsAndFliesIntoTheTransitionToTheWinningCutScene()
    {
        Level();
        Dragon_4_2 dragon = null;
        Boss_4_2_NLO boss = null;
        Battle_4_2 battle = null;
        Dragon_4_2_Helper events = null;
        GameObject cutScene = null;
        Engine.Build(() =>
        {
            ZoneHelper();
            GameObject effect = Prefab("Explosion");
            events = Dragon(effect);
            dragon = events.dragon;

            battle = Make<Battle_4_2>("Battle_4_2", 40, 20);
            battle.ufoPrefab = Prefab<NLO_4_2>("NLO");
            // Box gives the saucer prefab a 2 by 2 collider for the dragon's shots to hit.
            Box(battle.ufoPrefab, 2, 2);
            battle.ufoPrefab.speed = 5; battle.ufoPrefab.rate = 1; battle.ufoPrefab.health = 1;
            battle.ufoPrefab.projectile = Shot("NLOShot", 0).gameObject;
            battle.rate = 1; battle.rowRate = 0.5f; battle.nloCount = 2; battle.row = new Vector2(1, 2);

            battle.boss = boss = Make<Boss_4_2_NLO>("Boss_4_2_NLO", 60, 20);
            boss.battleOffset = new Vector3(-20, 0, 0);
            boss.phase1Time = 1;
            boss.oldMusic = Make("OldMusic");
            boss.newMusic = Make("NewMusic");
            boss.newMusic.SetActive(false);
            boss.guns = new GameObject[2];
            for (int i = 0; i < 2; i++)
            {
                var gun = Make<Boss_4_2_NLO_Gun>("Gun" + i, 58 + 4 * i, 20, boss.transform);
                Box(gun, 1, 2);
                Make("Barrel", 58 + 4 * i, 20, gun.transform);
                gun.health = 2; gun.rate = 1; gun.explosionEffect = effect;
                gun.projectile = Shot("GunShot", 0).gameObject;
                boss.guns[i] = gun.gameObject;
            }
            boss.spherePoint = Make("SpherePoint", 80, 25).transform;
            var sphere = Prefab<Boss_4_2_NLO_Sphere>("Sphere");
            sphere.speed = 20; sphere.offset = new Vector3(-10, 0, 0); sphere.chargeTime = 0.2f;
            sphere.chargeEffect = effect; sphere.damagePrefab = effect; sphere.angle = 30; sphere.damage = 1;
            boss.spherePrefab = sphere.gameObject;

            var transition = boss.transition = Make<Transition>("Transition");
            transition.blackScreenTime = 0.5f;
            transition.heroNewPoint = Make("HeroNewPoint", 30, 2).transform;
            // The transition disables the dragon and enables the cut scene; the cut scene is built
            // inactive, and its AutoActivate starts it once it is switched on.
            transition.toDisable = new[] { dragon.gameObject };
            cutScene = Make("CutScene_4_2");
            var scene = cutScene.AddComponent<CutScene_4_2>();
            cutScene.AddComponent<AutoActivate>();
            scene.enemy1 = Foe(Make("CutSceneEnemy1", 60, 1.5f), 3);
            scene.enemy2 = Foe(Make("CutSceneEnemy2", 64, 1.5f), 3);
            scene.showBlackScreenTime = 1;
            transition.toEnable = new[] { cutScene };
            cutScene.SetActive(false);
        });
        Engine.Step();
        NoErrors();
        // The boss stays inactive until the saucer battle is over.
        Assert.False(boss.gameObject.activeSelf);
        Assert.True(GUIManager.instance.verticalJoySticks.activeSelf);
        Assert.True(GUI_Zone_Helper.instance.specialAttackIcon.activeSelf);

        // A destroyed battle converts to false, so the loop ends once the waves are cleared or
        // after 200 shots.
        for (int i = 0; i < 200 && battle; i++) Fire(events);
        Assert.True(boss.gameObject.activeSelf);
        Assert.True(boss.newMusic.activeSelf);
        Assert.True(bossUI.canvas.activeSelf);
        // Phase 2 brings the sphere attack and disables the guns; the phase then cycles back to 1
        // and again to 2, after which only one Sphere clone exists.
        StepUntil(() => boss.phase == 2 && GameObject.Find("Sphere(Clone)"), 300);
        Assert.False(boss.guns[0].GetComponent<Boss_4_2_NLO_Gun>().enabled);
        StepUntil(() => boss.phase == 1, 100);
        StepUntil(() => boss.phase == 2, 100);
        Engine.Step();
        Assert.Equal(1, Count("Sphere(Clone)"));

        // Both guns, with health 2 each, must fall within 200 shots; once they are down, the boss
        // bar's x scale is 0.
        for (int i = 0; i < 200 && (boss.guns[0] || boss.guns[1]); i++) Fire(events);
        Assert.Equal(0f, bossUI.hpBar.rectTransform.localScale.x);
        // The transition then disables the dragon, puts the hero at HeroNewPoint x 30 and hides
        // the flight UI before the cut scene runs to the win.
        StepUntil(() => !dragon.gameObject.activeSelf, 600);
        Assert.Equal(30f, hero.transform.position.x);
        Assert.False(GUIManager.instance.verticalJoySticks.activeSelf);
        Assert.False(GUI_Zone_Helper.instance.specialAttackIcon.activeSelf);
        StepUntil(() => Won, 600);
        Assert.True(GameObject.Find("CutSceneEnemy1"));
        Assert.Equal(14, hero.anim.GetInteger("state"));
        NoErrors();
    }


    [Fact]
    public void ASphereBlastHurtsTheHeroThroughTheDragonOnlyWithinItsAngleAndALaserSphereFiresUntilShotDown()
    {
        Level();
        Dragon_4_2_Helper events = null;
        Boss_4_2_NLO_LaserSphere laserSphere = null;
        Engine.Build(() =>
        {
            ZoneHelper();
            GameObject effect = Prefab("Effect");
            events = Dragon(effect);
            // Two identical spheres, one level with the dragon at y 20 and one 20 units higher;
            // the hero must lose exactly 1 health, from the sphere within the 30 degree angle.
            foreach (float y in new[] { 20f, 40f })
            {
                var sphere = Make<Boss_4_2_NLO_Sphere>("Sphere", 15, y);
                sphere.speed = 20; sphere.offset = new Vector3(-5, 0, 0); sphere.chargeTime = 0.2f;
                sphere.chargeEffect = effect; sphere.damagePrefab = effect; sphere.angle = 30; sphere.damage = 1;
            }
            laserSphere = Make<Boss_4_2_NLO_LaserSphere>("LaserSphere", 30, 20);
            Box(laserSphere, 2, 2);
            laserSphere.health = 2; laserSphere.rate = 0.5f; laserSphere.laser = Prefab("SphereLaser");
        });
        int health = hero.health;
        // Find returns only active objects, so this waits until neither sphere is left.
        StepUntil(() => !GameObject.Find("Sphere"), 300);
        Assert.Equal(health - 1, hero.health);
        // While the spheres play out, the laser sphere, at rate 0.5, must have fired more than two
        // lasers.
        Assert.True(Object.FindObjectsOfType<Transform>().Count(t => t.name == "SphereLaser(Clone)") > 2);
        // Its health of 2 must be shot off within 20 fires.
        for (int i = 0; i < 20 && laserSphere; i++) Fire(events);
        Assert.False(laserSphere);
        NoErrors();
    }

    // ---- job 34: 5_1, the platform and the birds ----

    [Fact]
    public void ThePlatformMovesOnTheHerosInputShootsDownTheBirdRowsAndFliesBackWhenTheLastIsDown()
    {
        Level();
        Hero_Platform_5_1 platform = null;
        Battle_5_1 battle = null;
        Engine.Build(() =>
        {
            ZoneHelper();
            platform = Make<Hero_Platform_5_1>("Platform", 0, 20);
            platform.gameObject.AddComponent<Animator>();
            platform.speed = 5; platform.range = 3; platform.drag = 1;
            platform.fireOffset = new Vector3(2, 0, 0);
            platform.projectile = Shot("PlatformShot", ~0).gameObject;
            hero.transferInputTo = platform.gameObject;
            battle = Make<Battle_5_1>("Battle_5_1", 40, 20);
            battle.birdPrefab = Prefab<Bird_5_1>("Bird");
            Box(battle.birdPrefab, 2, 2);
            battle.birdPrefab.speed = 5; battle.birdPrefab.rate = 1; battle.birdPrefab.health = 1;
            battle.birdPrefab.projectile = Shot("BirdShot", 0).gameObject;
            battle.rate = 1; battle.rowRate = 0.5f; battle.nloCount = 2; battle.row = new Vector2(1, 2);
        });
        Engine.Step();
        Assert.True(GUIManager.instance.verticalJoySticks.activeSelf);
        // The platform's animator is off while the hero controls it and back on once it has flown
        // home.
        Assert.False(platform.anim.enabled);
        // GoRight held for 20 steps, then Stop, must move the platform past x 1.
        Click("GoRight");
        Engine.Step(20);
        Click("Stop");
        Assert.True(platform.transform.position.x > 1);

        // The loop ends when the battle disables itself after its last bird row, or after 300
        // shots.
        for (int i = 0; i < 300 && battle.enabled; i++)
        {
            Click("Hit");
            Engine.Step(5);
        }
        Assert.True(platform.end);
        // The main camera's CameraController follows the platform's transform during the flight.
        Assert.Same(platform.transform, Camera.main.GetComponent<CameraController>().hero);
        StepUntil(() => platform.anim.enabled, 200);
        // The platform must fly back to exactly its starting point of (0, 20).
        Assert.Equal(new Vector3(0, 20, 0), platform.transform.position);
        NoErrors();
    }
}
