using System.Linq;
using UnityEngine;
using Xunit;

public class SetPieceTests : Arena
{
    /// <summary>An enemy carried by a ship, teleporting on its drop to the point in front of the hero.</summary>
    static Enemy Passenger(Transform ship, Transform landing)
    {
        Enemy enemy = Foe(Make("Passenger", ship.position.x, ship.position.y, ship), 1);
        enemy.gameObject.AddComponent<SpriteRenderer>();
        enemy.doLogic = false;
        enemy.teleport = new Teleport { teleportPoints = new[] { landing }, delayBeforeInit = 0.05f, delayBeforeHide = 0.05f, delayBeforeTeleport = 0.05f, delayBeforeTeleport2 = 0.05f };
        return enemy;
    }

    // ---- job 34: 4_3, the ships ----

    [Fact]
    public void ThreeShipsComeInTurnDropTheirCrewsInPairsFallWhenEmptyAndThenThePlayersShipSailsToTheEnd()
    {
        Level();
        Battle_4_3 battle = null;
        Engine.Build(() =>
        {
            battle = Make<Battle_4_3>("Battle_4_3", 0, 1);
            Box(battle, 4, 4, true);
            Transform landing = Make("Landing", 3, 1.5f).transform;
            battle.point = Make("ShipPoint", 8, 10).transform;
            battle.endPoint = Make("EndPoint", 40, 5).transform;
            battle.playerDrakkar = Make<B_Move>("PlayerDrakkar", -10, 5).transform;
            battle.drakkars = new Battle_4_3_EnemyDrakkar[3];
            for (int i = 0; i < 3; i++)
            {
                var ship = battle.drakkars[i] = Make<Battle_4_3_EnemyDrakkar>("Drakkar" + i, 30, 10);
                ship.col = Box(ship, 6, 2);
                ship.speed = 20;
                ship.fallSpeed = new Vector3(0, -20, 0);
                ship.fallRot = Vector3.zero;
                for (int k = 0; k < (i == 2 ? 6 : 4); k++) ship.enemies.Add(Passenger(ship.transform, landing));
            }
        });
        OnLegs();
        Battle_4_3_EnemyDrakkar[] ships = battle.drakkars;
        for (int i = 0; i < 3; i++)
        {
            int pairs = i == 2 ? 3 : 2;
            for (int k = 0; k < pairs; k++)
            {
                StepUntil(() => Object.FindObjectsOfType<Enemy>().Any(e => e.transform.parent == null && !e.died
                    && e.GetComponent<SpriteRenderer>().enabled && e.transform.position.x == 3), 400);
                Strike();
            }
            StepUntil(() => ships[i].col.isTrigger, 400);
            float y = ships[i].transform.position.y;
            Engine.Step(10);
            Assert.Equal(y - 4, ships[i].transform.position.y, 2);
            Assert.Equal(8f, ships[i].transform.position.x, 2);
        }
        StepUntil(() => battle.playerDrakkar.position == battle.endPoint.position, 600);
        Assert.False(battle.playerDrakkar.GetComponent<B_Move>().enabled);
        NoErrors();
    }

    // ---- job 34: 5_1, the islands, their engines and the ship's boarders ----

    [Fact]
    public void BoardersDroppedOnTheIslandBreakItsEnginesOneByOneAndTheIslandTiltsOnceForEach()
    {
        Level();
        Island_5_1 island = null;
        Drakkar_5_1 ship = null;
        Engine.Build(() =>
        {
            island = Make<Island_5_1>("Island", 0, -1);
            island.gameObject.AddComponent<Animator>();
            island.rotateAngle = 5;
            foreach (bool right in new[] { true, false })
            {
                var engine = Make<Engine_5_1>(right ? "RightEngine" : "LeftEngine", right ? 10 : -10, 0, island.transform);
                Foe(engine.gameObject, 1).enabled = false;
                engine.right = right; engine.health = 1;
                engine.point = Make("EnginePoint", right ? 8 : -8, 1.5f, engine.transform).transform;
                island.engines.Add(engine);
            }
            ship = Make<Drakkar_5_1>("Drakkar_5_1", 0, 12);
            ship.gameObject.AddComponent<Animator>();
            ship.countPerDrop = 2;
            ship.infoTo = island.gameObject;
            for (int i = 0; i < 2; i++)
            {
                Enemy boarder = Passenger(ship.transform, null);
                boarder.attackEnemy = true;
            }
        });
        Engine.Step();
        Assert.True(hero.rigidbody2D.isKinematic && hero.blockMovement);
        island.SendMessage("Hit2");
        Assert.False(hero.rigidbody2D.isKinematic || hero.blockMovement);

        Random.seed = 3;
        ship.SendMessage("Ready");
        Engine.Step();
        Assert.Equal(1, ship.GetComponent<Animator>().GetInteger("stage"));
        Assert.Empty(ship.enemies);
        StepUntil(() => ship.enemiesTeleported.All(e => e.transform.parent == island.transform), 100);
        foreach (Enemy boarder in ship.enemiesTeleported.OrderBy(e => e.enemyToAttack.name == "LeftEngine"))
        {
            Assert.True(boarder.enemyToAttack.GetComponent<Engine_5_1>().point.position == boarder.transform.position);
            boarder.SendMessage("Hit");
            Engine.Step(100);
        }
        Assert.Empty(island.engines);
        Assert.Equal(0f, Mathf.DeltaAngle(island.transform.eulerAngles.z, 0), 2);
        StepUntil(() => ship.GetComponent<Animator>().GetInteger("stage") == 2, 200);
        island.SendMessage("Finish");
        Assert.Equal(1, island.GetComponent<Animator>().GetInteger("state"));
        Assert.True(hero.rigidbody2D.isKinematic && hero.blockMovement);
        NoErrors();
    }
}
