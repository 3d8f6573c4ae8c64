/*
 * Drives the archery game end to end and checks what the player sees and what gets saved. Each
 * test may first seed PlayerPrefs or the settings link, then advances time with Engine.Run or with
 * single frames. It then inspects the singleton managers, scene objects, and the logged ad and URL
 * lines. Several tests share Lose, which sets a score and coins, kills the player and waits out
 * the lost screen.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void StartReadsTheSettingsAndShowsTheMainMenu()
    {
        Engine.Run(0.1f);

        // These values come from the loaded settings file; the next test shows the defaults used
        // when the file can't be read.
        Assert.Equal(3, Uimanager.instance.delay);
        Assert.Equal(5, Uimanager.instance.delayScore);
        Assert.Equal("settings-banner", AdmodADS.instance.Baner);
        Assert.Equal("settings-interstitial", AdmodADS.instance.fullBaner);
        Assert.Contains("ad: banner hidden", output.ToString());
        Assert.Equal("0 Best", Uimanager.instance.txtMaxScoreOnmain.text);
        Assert.True(Find("On").activeSelf);
        Assert.True(Camera.main.GetComponent<AudioListener>().enabled);
    }

    [Fact]
    public void AMissingSettingsFileKeepsTheIdsOnTheAds()
    {
        // An unreachable link makes the load fail, so delay stays at 2 and the banner id keeps its
        // default.
        LoadAPIID.instance.linkId = "file:///nowhere/settings.json";
        Engine.Run(0.1f);

        Assert.Equal(2, Uimanager.instance.delay);
        Assert.Equal("banner", AdmodADS.instance.Baner);
        Assert.Contains("ad: banner hidden", output.ToString());
    }

    [Fact]
    public void SavedSoundOffShowsTheOffIconAndMutes()
    {
        // The prefs are seeded before the first Run so that start-up reads them: sound off and a
        // best score of 12.
        PlayerPrefs.SetInt("Sound", 0);
        PlayerPrefs.SetInt("scoreMax", 12);
        Engine.Run(0.1f);

        Assert.True(Find("Off").activeSelf);
        Assert.False(Find("On").activeSelf);
        Assert.False(Camera.main.GetComponent<AudioListener>().enabled);
        Assert.Equal("12 Best", Uimanager.instance.txtMaxScoreOnmain.text);
    }

    [Fact]
    public void FirstPlayPausesOnTheHowToPlayHint()
    {
        Engine.Run(0.1f);
        Uimanager.instance.OnPlay();
        // After 0.2 s the round has not started. By 0.4 s it has, and because Howplay was unset,
        // time freezes and the hint shows.
        Engine.Run(0.2f);
        Assert.False(Uimanager.instance.isPlay);

        Engine.Run(0.2f);
        Assert.True(Uimanager.instance.isPlay);
        Assert.Equal(0, Time.timeScale);
        Assert.True(Uimanager.instance.GetComponent<Animator>().GetBool("hpl"));
        Assert.Equal(1, PlayerPrefs.GetInt("Howplay"));

        Uimanager.instance.OpPlayOnHowPlay();
        Assert.Equal(1, Time.timeScale);
        Assert.False(Uimanager.instance.GetComponent<Animator>().GetBool("hpl"));

        // Howplay is now 1, so a second play does not pause and timeScale stays 1.
        Uimanager.instance.OnPlay();
        Engine.Run(0.4f);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void ADragAimsAndShootsAndANewArrowIsNocked()
    {
        Play();
        Controil player = Controil.instance;
        GameObject arrow = player.arrchy;
        // The nocked arrow's forward axis points along the aim direction of parent.
        Assert.Equal(player.parent.right, arrow.transform.rotation * Vector3.forward);

        // The press is at (700, 300) and the drag ends at (500, 200), which is 200 left and 100
        // down. atan(100 / 200) is 26.57 degrees, so pulling back down and left aims up and right.
        Engine.Mouse(700, 300, true, false);
        Engine.Frame();
        Engine.Mouse(500, 200, false, false);
        Engine.Frame();
        Assert.Equal(26.57f, player.parent.localEulerAngles.z, 1);
        Assert.Equal(player.ob.position, player.cung.transform.Find("String").GetComponent<LineRenderer>().GetPosition(0));
        // The pull depth is minus the distance between the two points divided by 30: sqrt(2.777² +
        // 1.389²) ≈ 3.105, giving about -0.104.
        Assert.Equal(-Vector2.Distance(new Vector2(0.833f, -0.833f), new Vector2(-1.944f, -2.222f)) / 30, player.ob.localPosition.z, 2);

        // Releasing fires along the aim at speed 11, detaches the arrow from the bow and starts
        // the shot cooldown.
        Engine.Mouse(500, 200, false, true);
        Engine.Frame();
        Assert.Equal(11, player.speed);
        Assert.Null(arrow.transform.parent);
        Assert.False(player.delayShot);
        Vector2 velocity = arrow.GetComponent<Rigidbody2D>().velocity;
        Assert.Equal(26.57f, Mathf.Rad2Deg * (float)System.Math.Atan2(velocity.y, velocity.x), 0);
        Assert.True(arrow.transform.position.x > player.transform.position.x);

        // About 0.12 s later a fresh arrow is nocked on parenachy and Listarrchy has grown to 21.
        // Half a second more fills the cooldown.
        Engine.Run(0.12f);
        Assert.NotSame(arrow, player.arrchy);
        Assert.Same(player.parenachy, player.arrchy.transform.parent);
        Assert.Equal(new Vector3(0, 0.02f, 0.385f), player.arrchy.transform.localPosition);
        Assert.Equal(player.parent.right, player.arrchy.transform.rotation * Vector3.forward);
        Assert.Equal(21, player.Listarrchy.Count);

        Engine.Run(0.5f);
        Assert.True(player.delayShot);
        Assert.Equal(1, Uimanager.instance.imgDelay.fillAmount, 2);

        // Once it has landed, the arrow loses its Rigidbody2D and rests between y -3 and -2. Three
        // seconds later it is destroyed, which Unity's object bool reports as false.
        Engine.Run(2);
        Assert.Null(arrow.GetComponent<Rigidbody2D>());
        Assert.InRange(arrow.transform.position.y, -3, -2);
        Engine.Run(3);
        Assert.False(arrow);
    }

    [Fact]
    public void AShortDragShootsAtLeastAtSpeedOneAndDraggingRightKeepsTheAim()
    {
        Play();
        Engine.Mouse(700, 300, true, false);
        Engine.Frame();
        // Dragging to the right of the press point leaves the aim at 0 and the pull at 0. The
        // later one-pixel drag fires at speed 1, the lowest speed.
        Engine.Mouse(800, 200, false, false);
        Engine.Frame();
        Assert.Equal(0, Controil.instance.parent.localEulerAngles.z, 2);
        Assert.Equal(0, Controil.instance.ob.localPosition.z);

        Engine.Mouse(699, 299, false, false);
        Engine.Frame();
        Engine.Mouse(699, 299, false, true);
        Engine.Frame();
        Assert.Equal(1, Controil.instance.speed);
    }

    /// <summary>
    /// The player dies with score and coins in hand; returns once the lost screen has counted up.
    /// </summary>
    static void Lose(int score, int coins)
    {
        Uimanager.instance.score = score;
        Manageritem.instance.AddCoin(coins);
        Controil.instance.OnDie();
        // The wait covers a lead-in of about 2 s plus 0.1 s per counted point, so a score of 12
        // waits 2.1 + 1.2 = 3.3 s.
        Engine.Run(2.1f + score * 0.1f);
    }

    [Fact]
    public void DeathShowsTheLostScreenAndSavesCoinsAndBest()
    {
        Play();
        // The 10 saved coins plus the 7 picked up give 17. The picked-up count then drops to 0,
        // and 12 beats the empty best.
        PlayerPrefs.SetInt("COIN", 10);
        Lose(12, 7);

        Assert.True(Controil.instance.isdie);
        Assert.True(Uimanager.instance.PaneLost.activeSelf);
        Assert.Contains("ad: banner shown", output.ToString());
        Assert.Equal("12 kill", Uimanager.instance.txtDelayScore.text);
        Assert.Equal(17, PlayerPrefs.GetInt("COIN"));
        Assert.Equal("17", Uimanager.instance.txtTotalCoin.text);
        Assert.Equal("7", Uimanager.instance.txtCoin.text);
        Assert.Equal(0, Manageritem.instance.coin);
        Assert.Equal(12, PlayerPrefs.GetInt("scoreMax"));
        Assert.Equal("12 New Best", Uimanager.instance.txtMaxScore.text);
        Assert.True(Uimanager.instance.btnPlay.activeSelf);
    }

    [Fact]
    public void AScoreAbove15CountsUpInFifteenthsAndALowerOneIsNoBest()
    {
        Play();
        PlayerPrefs.SetInt("scoreMax", 50);
        Uimanager.instance.score = 40;
        Controil.instance.OnDie();
        // After the lead-in, 1.41 s holds fourteen 0.1 s ticks. 28 is fourteen steps of 2, and 2
        // is 40 / 15 in integer division. The next 0.2 s reaches the true 40, which is below the
        // saved 50 and so is no new best.
        Engine.Run(2.01f + 1.41f);
        Assert.Equal("28 kill", Uimanager.instance.txtDelayScore.text);

        Engine.Run(0.2f);
        Assert.Equal("40 kill", Uimanager.instance.txtDelayScore.text);
        Assert.Equal("50 Best", Uimanager.instance.txtMaxScore.text);
        Assert.Equal(50, PlayerPrefs.GetInt("scoreMax"));
    }

    [Fact]
    public void TheFullScreenAdShowsOnEveryDelayThLossFromDelayScore()
    {
        Play();
        // With delay 3 and delayScore 5 from the settings, loss 3 shows the interstitial. Loss 6
        // would be next, but it scores only 4, below delayScore, so it shows none.
        for (int loss = 1; loss <= 6; loss++)
        {
            Lose(loss < 6 ? 5 : 4, 0);
            Assert.Equal(loss == 3, output.ToString().Contains("ad: interstitial shown"));
            // Clearing the log keeps each loss's check limited to its own round.
            output.GetStringBuilder().Clear();
            Uimanager.instance.Replay();
            Engine.Run(1.1f);
        }
    }

    [Fact]
    public void ReplayClearsTheRoundAndPlaysOn()
    {
        Play();
        Controil old = Controil.instance;
        // An extra enemy, a removed spawn point, a visible Hp item and an empty health bar give
        // Replay state to reset.
        GameObject enemy = Object.Instantiate(ManagerEnamy.instance.enamy);
        ManagerEnamy.instance.tranformEnamy.RemoveAt(0);
        Manageritem.instance.Hp.SetActive(true);
        Uimanager.instance.sliderHp.value = 0;
        Lose(3, 0);

        Uimanager.instance.Replay();
        Engine.Frame();
        Assert.False(Uimanager.instance.PaneLost.activeSelf);
        Assert.False(Uimanager.instance.isPlay);
        Assert.False(Manageritem.instance.Hp.activeSelf);
        Assert.False(enemy);
        Assert.False(old);
        Assert.Equal(0, Uimanager.instance.score);
        Assert.Equal("0", Uimanager.instance.txtScore.text);
        Assert.Equal(5, ManagerEnamy.instance.tranformEnamy.Count);
        Assert.Contains("ad: banner hidden", output.ToString());

        // About 2 s later the round restarts with a new player at full health.
        Engine.Run(2.1f);
        Assert.True(Uimanager.instance.isPlay);
        Assert.True(Controil.instance);
        Assert.NotSame(old, Controil.instance);
        Assert.False(Controil.instance.isdie);
        Assert.Equal(100, Uimanager.instance.sliderHp.value);
    }

    [Fact]
    public void SoundPauseMenuAndLikeLink()
    {
        Engine.Run(0.1f);
        Uimanager.instance.SetSound();
        Assert.Equal(0, PlayerPrefs.GetInt("Sound"));
        Assert.True(Find("Off").activeSelf);
        Assert.False(Camera.main.GetComponent<AudioListener>().enabled);
        Uimanager.instance.SetSound();
        Assert.True(Find("On").activeSelf);

        Play();
        Uimanager.instance.Pause(true);
        // While the game is paused, a full second of Run leaves Time.time unchanged.
        float time = Time.time;
        Engine.Run(1);
        Assert.Equal(time, Time.time);
        Assert.True(Uimanager.instance.panelPause.activeSelf);
        Uimanager.instance.Pause(false);
        Assert.Equal(1, Time.timeScale);

        // Going to the main menu replaces the UI manager but keeps the same LoadAPIID instance,
        // and a later play still starts a round.
        Uimanager old = Uimanager.instance;
        LoadAPIID loader = LoadAPIID.instance;
        Uimanager.instance.GotoMainMenu();
        Engine.Run(0.1f);
        Assert.False(old);
        Assert.NotSame(old, Uimanager.instance);
        Assert.Same(loader, LoadAPIID.instance);
        Assert.False(Uimanager.instance.isPlay);
        Play();
        Assert.True(Uimanager.instance.isPlay);

        LoadAPIID.instance.OpenUrrLike();
        Assert.Contains("open url: https://example.com/archery", output.ToString());
    }
}
