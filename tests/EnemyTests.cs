/*
 * Tests of enemy spawning and of each enemy kind (archers, gun enemies and runners), driving the
 * game only from outside. Time passes through Engine.Run in seconds or Engine.Frame one frame at a
 * time. Hits come from GameTest.ShootAt, which sets an arrow flying at a transform, and Play or
 * FirstArcher bring the game to the state a test needs. Each test starts from the fresh scene
 * GameTest's constructor builds, with its random seed fixed at 7. MakeRunner places a runner by
 * hand rather than waiting for the manager to spawn one.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class EnemyTests : GameTest
{
    [Fact]
    public void EnemiesSpawnFromTenSecondsWhilePlayingAtFreePoints()
    {
        // Without Play, more than ten seconds pass and no enemy comes.
        Engine.Run(10.2f);
        Assert.False(ManagerEnamy.instance.HaveEnamy());

        Play();
        Engine.Run(2);
        Assert.True(ManagerEnamy.instance.HaveEnamy());
        EnamyShoot first = ManagerEnamy.instance.enamyOnSceen[0].GetComponent<EnamyShoot>();
        // Four points are left in tranformEnamy, and the archer's own point is not among them: a
        // spawn takes its point out of the free list until the enemy dies, as the loop below
        // checks.
        Assert.Equal(4, ManagerEnamy.instance.tranformEnamy.Count);
        Assert.False(ManagerEnamy.instance.tranformEnamy.Contains(first.instantiatePositon));
        Assert.Equal(first.instantiatePositon.position, first.transform.position);
        Assert.Same(first.transform, ManagerEnamy.instance.EnamyTaget());

        // Each spawn is killed at once, so its point comes back; the tenth brings a runner.
        for (int spawned = 1; spawned < 10; spawned++)
        {
            first.OnDie();
            Assert.True(ManagerEnamy.instance.tranformEnamy.Contains(first.instantiatePositon));
            Engine.Run(2);
            // The filter relies on a missing component turning false, so a runner in the list is
            // skipped and the newest archer is taken.
            first = ManagerEnamy.instance.enamyOnSceen.Last(e => e.GetComponent<EnamyShoot>()).GetComponent<EnamyShoot>();
        }
        // Single fails unless exactly one runner is on the scene by now; it stands at
        // enamyMovePosition, not at a spawn point.
        Enmayrun runner = ManagerEnamy.instance.enamyOnSceen.Select(e => e.GetComponent<Enmayrun>()).Single(r => r);
        Assert.Equal(ManagerEnamy.instance.enamyMovePosition.position, runner.transform.position);
        first.OnDie();
        // With the archer gone, EnamyTaget turns to the runner's tagetBody.
        Assert.Same(runner.tagetBody, ManagerEnamy.instance.EnamyTaget());
    }

    [Fact]
    public void FullDragsReachTheBodiesAtEverySpawnPointAndTheRunnerSpawn()
    {
        Play();
        // Each body is taken a little below its spawn point: 0.2 for archers and 0.3 for the
        // runner.
        List<Vector3> bodies = ManagerEnamy.instance.tranformEnamy.Select(t => t.position + new Vector3(0, -0.2f, 0)).ToList();
        bodies.Add(ManagerEnamy.instance.enamyMovePosition.position + new Vector3(0, -0.3f, 0));
        // Starting at float.MinValue, a body that no arrow passes fails the last assert.
        float[] highest = bodies.Select(b => float.MinValue).ToArray();
        List<GameObject> arrows = new List<GameObject>();
        // Runs frames, and for each tracked arrow that crosses a body's x between two frames keeps
        // the greatest y it has on the later frame.
        void Track(int frames)
        {
            for (int frame = 0; frame < frames; frame++)
            {
                List<Vector3> before = arrows.Select(a => a.transform.position).ToList();
                Engine.Frame();
                for (int i = 0; i < arrows.Count; i++)
                {
                    for (int b = 0; b < bodies.Count; b++)
                    {
                        // The x before the frame must be below the body's and the x after at or
                        // past it, so only left-to-right passes count, each on the frame it
                        // happens.
                        if (before[i].x < bodies[b].x && arrows[i].transform.position.x >= bodies[b].x)
                        {
                            highest[b] = System.Math.Max(highest[b], arrows[i].transform.position.y);
                        }
                    }
                }
            }
        }
        // A 200-pixel drag draws at full speed; the bow points opposite the drag.
        for (double angle = 10; angle <= 70; angle += 10)
        {
            // The arrow on the bow at the start of each drag is the one tracked for that shot.
            arrows.Add(Controil.instance.arrchy);
            // At 10°, x = 700 − 200·cos 10° ≈ 503.0 and y = 300 − 200·sin 10° ≈ 265.3, a drag down
            // and to the left, so the bow aims 10° up and to the right; the seven shots run from
            // 10° to 70°.
            float x = 700 - 200 * (float)System.Math.Cos(angle * System.Math.PI / 180);
            float y = 300 - 200 * (float)System.Math.Sin(angle * System.Math.PI / 180);
            // Press at the start point, move to the drag's end on the next frame, then release
            // there.
            Engine.Mouse(700, 300, true, false);
            Engine.Frame();
            Engine.Mouse(x, y, false, false);
            Engine.Frame();
            Engine.Mouse(x, y, false, true);
            // Thirty frames per shot let each arrow fly before the next drag; the final hundred
            // let the last ones land.
            Track(30);
        }
        Track(100);
        // No enemy is there yet, so the passes measure the reach of the arcs alone.
        Assert.False(ManagerEnamy.instance.HaveEnamy());
        for (int b = 0; b < bodies.Count; b++)
        {
            // A body counts as in reach when some arc crosses its x more than 0.5 above it.
            Assert.True(highest[b] > bodies[b].y + 0.5f, bodies[b] + " is out of reach: the highest arrow passes at " + highest[b]);
        }
    }

    [Fact]
    public void GunEnemiesComeOnlyPastScoreTwenty()
    {
        Play();
        Engine.Run(10);
        bool gunSeen = false;
        // At most 40 rounds: each kills the newest archer, sets the score and waits two seconds
        // for the next spawn.
        for (int i = 0; i < 40 && !gunSeen; i++)
        {
            ManagerEnamy.instance.enamyOnSceen.Last(e => e.GetComponent<EnamyShoot>()).GetComponent<EnamyShoot>().OnDie();
            // Rounds 0 to 14 hold the score at 20 and must bring no gun enemy; from round 15 it is
            // 21, so a gun enemy needs a score above 20, not 20 itself.
            Uimanager.instance.score = i < 15 ? 20 : 21;
            Engine.Run(2);
            gunSeen = ManagerEnamy.instance.enamyOnSceen.Any(e => e.GetComponent<EnamyGun>());
            Assert.True(i >= 15 || !gunSeen);
        }
        Assert.True(gunSeen);
    }

    [Fact]
    public void AnArcherShootsAnArcRenocksAndDiesOfTwoBodyHitsInStages()
    {
        EnamyShoot archer = FirstArcher();
        GameObject arrow = archer.archy;
        BallLauncher launcher = arrow.GetComponent<BallLauncher>();
        // With seed 7 the first archer comes without armour.
        Assert.False(archer.isArmor);

        // Shot, the arrow comes down through 0.5 below its target at the target's x.
        while (!launcher.inshow || arrow.transform.position.y > launcher.target.y - 0.5f || arrow.GetComponent<Rigidbody2D>().velocity.y > 0)
        {
            Engine.Frame();
        }
        // The loop waits for inshow, then for the arrow to be falling and below target.y − 0.5. At
        // that frame its x must be within 0.1 of target.x, since the third argument here is a
        // tolerance.
        Assert.Equal(launcher.target.x, arrow.transform.position.x, 0.1);
        // The shot arrow leaves the archer, which then holds a new arrow under archer.parent.
        Assert.Null(arrow.transform.parent);
        Assert.NotSame(arrow, archer.archy);
        Assert.Same(archer.parent.transform, archer.archy.transform.parent);

        Transform body = archer.transform.Find("Body");
        ShootAt(body, -0.2f);
        // The first body hit leaves checkdie at 1 and the archer alive; the second kills it.
        Assert.Equal(1, archer.checkdie);
        Assert.False(archer.isdie);
        ShootAt(body, -0.2f);
        Assert.True(archer.isdie);
        // One kill pays 1 score and 4 coins, frees the spawn point and takes the archer off
        // enamyOnSceen; its first body part turns dynamic so it falls.
        Assert.Equal(1, Uimanager.instance.score);
        Assert.Equal(4, Manageritem.instance.coin);
        Assert.True(ManagerEnamy.instance.tranformEnamy.Contains(archer.instantiatePositon));
        Assert.DoesNotContain(archer.gameObject, ManagerEnamy.instance.enamyOnSceen);
        Assert.False(archer.AllBody[0].GetComponent<Rigidbody2D>().isKinematic);

        // Death runs in stages: after 2 s the hinge is off, and 4 s later the archer is destroyed,
        // which Unity's bool conversion reports as false.
        Engine.Run(2);
        Assert.False(archer.AllBody[0].GetComponent<HingeJoint2D>().enabled);
        Engine.Run(4);
        Assert.False(archer);
    }

    [Fact]
    public void AHeadHitKillsAtOnce()
    {
        EnamyShoot archer = FirstArcher();
        // A hit on the child named H kills at once, with checkdie at 1, as after one body hit.
        ShootAt(archer.transform.Find("H"));
        Assert.Equal(1, archer.checkdie);
        Assert.True(archer.isdie);
        Assert.Equal(1, Uimanager.instance.score);

        // Killed before its first shot, the archer drops an arrow whose launcher is still off;
        // the last stage removes it with the rest.
        GameObject dropped = archer.archy;
        Assert.False(dropped.GetComponent<BallLauncher>().enabled);
        // 6.1 s covers both the 2 s and the 4 s stages of the archer's death.
        Engine.Run(6.1f);
        Assert.False(dropped);
    }

    [Fact]
    public void ArmourTakesTheFirstHitsAndIsKnockedOff()
    {
        EnamyShoot archer = FirstArcher();
        // As Start sets up an armoured roll.
        archer.isArmor = true;
        archer.checkdie = -4;
        archer.armorList.ForEach(a => a.SetActive(true));

        Transform body = archer.transform.Find("Body");
        // With checkdie at −4 it takes six body hits in all: four while armoured, the first of
        // which knocks the armour loose with its own Rigidbody2D, then the two an unarmoured
        // archer takes.
        ShootAt(body, -0.2f);
        Assert.NotNull(body.Find("armour").GetComponent<Rigidbody2D>());
        for (int i = 0; i < 3; i++)
        {
            ShootAt(body, -0.2f);
        }
        Assert.False(archer.isArmor);
        Assert.False(archer.isdie);

        ShootAt(body, -0.2f);
        ShootAt(body, -0.2f);
        Assert.True(archer.isdie);
    }

    [Fact]
    public void AGunEnemysRocketKillsThePlayerOnPassingHim()
    {
        Engine.Run(0.1f);
        EnamyGun gun = Object.Instantiate(ManagerEnamy.instance.enamyGun, new Vector3(6, 0, 0), Quaternion.identity).GetComponent<EnamyGun>();
        // 4.4 s after the gun enemy is made at x = 6, its rocket has left the gun and the player
        // still lives. 1.5 s later the player is dead and the rocket is back under the gun,
        // hidden.
        Engine.Run(4.4f);
        Assert.True(gun.bullet.GetComponent<B41Bullet>().shoot);
        Assert.Null(gun.bullet.transform.parent);
        Assert.False(Controil.instance.isdie);

        Engine.Run(1.5f);
        Assert.True(Controil.instance.isdie);
        Assert.False(gun.bullet.activeSelf);
        Assert.Same(gun.gun.transform, gun.bullet.transform.parent);
    }

    [Fact]
    public void AnArrowDestroysAFlyingRocket()
    {
        Engine.Run(0.1f);
        EnamyGun gun = Object.Instantiate(ManagerEnamy.instance.enamyGun, new Vector3(6, 0, 0), Quaternion.identity).GetComponent<EnamyGun>();
        Vector3 armed = gun.bullet.transform.localPosition;
        Engine.Run(4.4f);
        // A dy of 0 aims straight at the rocket; the hit stops it, hides it and holds the arrow as
        // its child.
        GameObject arrow = ShootAt(gun.bullet.transform, 0);

        Assert.False(gun.bullet.GetComponent<B41Bullet>().shoot);
        Assert.False(gun.bullet.activeSelf);
        Assert.Same(gun.bullet.transform, arrow.transform.parent);
        // Switched off mid-recoil, the rocket's coroutine ends there: the smoke it hides at the
        // end stays, and the rocket rests until it is re-armed at the gun.
        Engine.Run(2);
        Assert.True(gun.gun.transform.Find("Smoke").gameObject.activeSelf);
        Assert.False(Controil.instance.isdie);
        Engine.Run(1);
        Assert.True(gun.bullet.activeSelf);
        // Re-armed, the rocket is back at the local position it held under the gun before firing.
        Assert.Equal(armed, gun.bullet.transform.localPosition);
    }

    [Fact]
    public void TheThirdHitKillsAGunEnemy()
    {
        Engine.Run(0.1f);
        EnamyGun gun = Object.Instantiate(ManagerEnamy.instance.enamyGun, new Vector3(6, 0, 0), Quaternion.identity).GetComponent<EnamyGun>();
        Transform body = gun.bodyEnamy[0].transform;
        ShootAt(body);
        ShootAt(body);
        // Two hits bring hp to 0 without a kill, so death comes on a hit taken at hp 0.
        Assert.Equal(0, gun.hp);
        Assert.False(gun.isDie);

        ShootAt(body);
        Assert.True(gun.isDie);
        // A gun kill pays 6 coins, leaves the body dynamic and switches on the gun's own collider;
        // 3.1 s later the enemy is destroyed.
        Assert.Equal(6, Manageritem.instance.coin);
        Assert.Equal(RigidbodyType2D.Dynamic, body.GetComponent<Rigidbody2D>().bodyType);
        Assert.True(gun.gun.GetComponent<BoxCollider2D>().enabled);
        Engine.Run(3.1f);
        Assert.False(gun);
    }

    /// <summary>
    /// Makes a runner at x on y −1.3, turned −20° about y, and adds it to enamyOnSceen by hand,
    /// since the manager did not spawn it; the frame after it is made lets it start.
    /// </summary>
    static Enmayrun MakeRunner(float x)
    {
        Engine.Run(0.1f);
        GameObject runner = Object.Instantiate(ManagerEnamy.instance.enamyMove, new Vector3(x, -1.3f, 0), Quaternion.identity);
        runner.transform.eulerAngles = new Vector3(0, -20, 0);
        ManagerEnamy.instance.enamyOnSceen.Add(runner);
        Engine.Frame();
        return runner.GetComponent<Enmayrun>();
    }

    [Fact]
    public void ARunnerCountsHitsAgainstItsMaximumAndPaysLater()
    {
        Enmayrun runner = MakeRunner(5);
        ShootAt(runner.boxBody);
        // A body hit counts 1 and scores nothing yet.
        Assert.Equal(1, runner.checkdie);
        Assert.Equal(0, Uimanager.instance.score);

        ShootAt(runner.boxhead);
        // The head counts 2 more, and 1 + 2 = 3 ends the runner: the point and the freed axe come
        // at once, but the 6 coins come 2 s later, along with its removal from the list, and 2 s
        // after that it is destroyed.
        Assert.Equal(3, runner.checkdie);
        Assert.Equal(1, Uimanager.instance.score);
        Assert.True(runner.amin.GetBool("die"));
        Assert.Null(runner.ax.transform.parent);
        Assert.Equal(0, Manageritem.instance.coin);

        Engine.Run(2);
        Assert.Equal(6, Manageritem.instance.coin);
        Assert.DoesNotContain(runner.gameObject, ManagerEnamy.instance.enamyOnSceen);
        Engine.Run(2);
        Assert.False(runner);
    }

    [Fact]
    public void ARunnerNearThePlayerAttacksThenTurnsBackAndItsBoxesFollow()
    {
        // At x −4.5 the runner is near enough to the player to attack.
        Enmayrun runner = MakeRunner(-4.5f);
        runner.tagetLength.localEulerAngles = new Vector3(0, 0, 30);
        Engine.Frame();
        // boxlength takes tagetLength's 30° z turn within one frame; the last argument 1 is a
        // count of decimal places.
        Assert.Equal(30, runner.boxlength.eulerAngles.z, 1);
        // The −20° turn from MakeRunner reads back as 340, since eulerAngles gives angles from 0
        // to 360.
        Assert.Equal(340, runner.tagetLength.eulerAngles.y, 1);
        Assert.True(runner.amin.GetBool("acttack"));
        Assert.False(runner.amin.GetBool("back"));

        Engine.Run(4);
        Assert.True(runner.amin.GetBool("back"));
        // Four seconds on it turns back: 180° about y on the animator's transform.
        Assert.Equal(180, runner.amin.transform.localEulerAngles.y, 1);
    }

    [Fact]
    public void ARunnersAxeOnThePlayerKillsAtCheckDieZero()
    {
        // At x −5.6 the axe reaches the player within one frame: checkDie falls to 0, which kills,
        // and the first body part comes off its parent.
        Enmayrun runner = MakeRunner(-5.6f);
        Engine.Frame();
        Assert.True(Controil.instance.isdie);
        Assert.Equal(0, Controil.instance.checkDie);
        Assert.Null(Controil.instance.AllBody[0].transform.parent);
    }
}
