/*
 * Plays the runner's level through the Play base class. Each test enters a difficulty with
 * ToGameplay and passes command strings to Do, such as "run", "tap", "touch", "swipe", "hold",
 * "press", "click" and "fps". It then asserts on the game manager, the runner, enemies, the bonus,
 * UI panels, the audio mixer and PlayerPrefs. Positions are compared through Vector3.ToString,
 * which rounds to two decimals, so tiny float differences still compare equal. Some tests go back
 * to the menu, or call Restart and ToMenu, to check what survives a scene change, such as the best
 * time.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using Xunit;

// The runner's level, played from the start.
public class GameplayTests : Play
{
    /// <summary>
    /// Each row gives the coins needed to win, the player's x and z after two idle seconds, its
    /// lane, and how many enemies are active. On Easy, for example, 400 coins are needed, the
    /// player waits at (19, 0, 10) in lane 0, and there is no enemy.
    /// </summary>
    [Theory]
    [InlineData("Easy", 400, 19f, 10f, 0, 0)]
    [InlineData("Normal", 204, 15f, 6f, 2, 1)]
    [InlineData("Hard", 240, 15f, 8f, 1, 2)]
    public void StartPlacesTheLevelByDifficultyAndWaitsForTheFirstTap(string level, int total, float x, float z, int lane, int enemies)
    {
        ToGameplay(level);
        Assert.Equal(total, Manager.totalScores);
        // Scores holds 420 coins on every difficulty while totalScores differs, so the coins
        // needed to win are not the number of coins placed.
        Assert.Equal(420, GameObject.Find("Scores").transform.childCount);
        Assert.Equal(3, GameObject.Find("Routes").transform.childCount);
        Assert.Equal(enemies, Engine.Objects.Count(o => o.activeInHierarchy && o.GetComponent<Enemy>() is not null));
        if (level == "Easy") Assert.Equal(new Vector3(19f, 8.85f, 2.5f).ToString(), At("Main Camera").ToString());
        // Two seconds pass without a tap, yet the player stays at the start and the state stays
        // START. This shows that play waits for the first tap.
        Do("run 2");
        Assert.Equal(new Vector3(x, 0, z).ToString(), At("Player").ToString());
        Assert.Equal(lane, Runner.currentRoute);
        Assert.Equal(GameplayState.START, Manager.gameplayState);
        Do("tap 500 500", "run 1");
        Assert.Equal(GameplayState.GAMEPLAY, Manager.gameplayState);
        // At about 3 units a second, one second of play carries the player more than 2.5 past the
        // start.
        Assert.True(At("Player").x > x + 2.5f);
    }

    [Fact]
    public void RunnerLapsItsLaneChangesLaneByArrowsWrapsRoundAndTheCameraFollows()
    {
        ToGameplay("Easy");
        // Three right arrows take the lane from 0 to 1 to 2 and back to 0, so the lane index wraps
        // over the three routes.
        Do("tap 500 500", "run 1", "hold RightArrow 0.2");
        Assert.Equal(1, Runner.currentRoute);
        Do("run 1", "hold RightArrow 0.2");
        Assert.Equal(2, Runner.currentRoute);
        Do("run 1", "hold RightArrow 0.2");
        Assert.Equal(0, Runner.currentRoute);
        // The loop records each new corner index during one-second touches on the left of the
        // screen. It runs up to 25 times and stops once five indices are seen.
        var corners = new List<int> { Runner.currentIndex };
        for (int i = 0; i < 25 && corners.Count < 5; i++)
        {
            Do("touch 200 500 1");
            if (corners[^1] != Runner.currentIndex) corners.Add(Runner.currentIndex);
        }
        // The indices run 1, 2, 3, 0, 1, so the lane is a closed loop of four corners. The player
        // ends back on the side at z = 10.
        Assert.Equal(new[] { 1, 2, 3, 0, 1 }, corners);
        Assert.InRange(At("Player").z, 9.9f, 10.1f);
        Assert.InRange(At("Main Camera").x - At("Player").x, -2f, 2f);
    }

    [Theory]
    [InlineData("Right", 1500f, 1.5f)]
    [InlineData("Left", 400f, -1.5f)]
    public void SwipesOnTheMoveHalfChangeLanePerSideAndHoldingTheRunHalfDoublesSpeed(string hand, float move, float helper)
    {
        ToGameplay("Easy", hand);
        // The hand mirrors the helpers. Right puts MoveHelper at +1.5 and RunHelper at -1.5.
        Assert.Equal(helper, GameObject.Find("MoveHelper").transform.localPosition.x);
        Assert.Equal(-helper, GameObject.Find("RunHelper").transform.localPosition.x);
        // The run half is the mirror of the move half across a 1920-wide screen. For Right, move
        // is 1500 and run is 420; for Left, move is 400 and run is 1520.
        float run = 1920 - move;
        // A swipe on the run half leaves the lane at 0. The same swipe on the move half changes it
        // to 1.
        Do("tap 500 500", "run 1", $"swipe {run} 500 0 -20 10");
        Assert.Equal(0, Runner.currentRoute);
        Do($"swipe {move} 500 0 -20 10");
        Assert.Equal(1, Runner.currentRoute);
        float x = At("Player").x;
        // One second held on the run half covers about 6 units against about 3 at normal speed, so
        // holding doubles the speed.
        Do($"touch {run} 500 1");
        Assert.InRange(At("Player").x - x, 5.5f, 6.5f);
        x = At("Player").x;
        Do("run 1");
        Assert.InRange(At("Player").x - x, 2.7f, 3.3f);
        // A run touch that slides onto the move half and lifts there stops the run.
        Do($"swipe {run} 500 {(move - run) / 10} 0 10");
        x = At("Player").x;
        Do("run 1");
        Assert.InRange(At("Player").x - x, 2.7f, 3.3f);
        while (Runner.currentIndex == 1) Do("run 0.5");
        Do("run 1", $"swipe {move} 500 0 -20 10");
        Assert.Equal(1, Runner.currentRoute);
        Do($"swipe {move} 500 20 0 10");
        Assert.Equal(2, Runner.currentRoute);
    }

    [Fact]
    public void RunningThroughCoinsScoresThemTheLabelCountsUpAndCoinsBob()
    {
        ToGameplay("Easy");
        Score[] coins = Coins;
        Do("tap 500 500", "run 2");
        // A taken coin has its detection object inactive. Two seconds at about 3 units a second
        // from x = 19 collect the seven coins at x = 19 to 25, one per unit, all on z = 10.
        Score[] taken = coins.Where(c => !c.detectionObject.activeSelf).ToArray();
        Assert.Equal(new[] { 19f, 20f, 21f, 22f, 23f, 24f, 25f }, taken.Select(c => c.transform.position.x).OrderBy(x => x));
        Assert.All(taken, c => Assert.Equal(10f, c.transform.position.z));
        Assert.Equal("7 / 400", Find<Text>("ScoreLabel").text);
        // The bob changes after half a second and returns to the same height after one second, to
        // three decimals.
        float y = coins[0].visualTransform.localPosition.y;
        Do("run 0.5");
        Assert.NotEqual(y, coins[0].visualTransform.localPosition.y);
        Do("run 0.5");
        Assert.Equal(y, coins[0].visualTransform.localPosition.y, 3);
    }

    [Fact]
    public void ACoinCountsOnceUntilItIsBroughtBack()
    {
        ToGameplay("Easy");
        Score coin = Coins[0];
        // Each call returns whether it changed the coin. Enabling an active coin gives false, and
        // a second DisableCoin gives false, so a coin is counted once.
        Assert.False(coin.EnableCoin());
        Assert.True(coin.DisableCoin());
        Assert.False(coin.DisableCoin());
        Assert.False(coin.detectionObject.activeSelf);
        Assert.True(coin.EnableCoin());
        Assert.True(coin.detectionObject.activeSelf);
    }

    [Fact]
    public void EnemyRunsTheOtherWayStepsTowardThePlayerSpeedsUpAndEndsTheGameOnTouch()
    {
        ToGameplay("Normal");
        EnemyMovement enemy = Find<EnemyMovement>("Enemy");
        Do("tap 500 500", "run 0.1");
        // The first vertex of the enemy's line moves by (-2, 0, -2) when the enemy moves to lane
        // 2.
        Assert.Equal(new Vector3(3.5f, 0, 7.5f).ToString(), enemy.enemyLine.meshFilter.mesh.vertices[0].ToString());
        Do("run 2.5");
        Assert.Equal(2, enemy.currentRoute);
        Assert.Equal(new Vector3(1.5f, 0, 5.5f).ToString(), enemy.enemyLine.meshFilter.mesh.vertices[0].ToString());
        // The enemy's z falls below 27 and its speed rises above 2.1.
        Assert.True(At("Enemy").z < 27f);
        Assert.True(enemy.moveSpeed > 2.1f);
        // Eight more seconds let the enemy reach the player. This ends the game and disables the
        // runner and the camera follow.
        Do("run 8");
        Assert.Equal(GameplayState.END, Manager.gameplayState);
        Assert.False(Runner.enabled);
        Assert.False(Find<CameraMovement>("Main Camera").enabled);
        Vector3 at = At("Player");
        // After the end the player no longer moves. Within 1.1 seconds the fade is opaque and the
        // end panel has slid to x = 0 while the gameplay panel moves to x = 5.
        Do("run 1.1");
        Assert.Equal(at.ToString(), At("Player").ToString());
        Assert.Equal(1f, Alpha("DieFade"));
        Assert.Equal(0f, At("EndPanel").x, 2);
        Assert.Equal(5f, At("GameplayPanel").x, 2);
        // Escape at the end loads the menu within 0.6 seconds.
        Do("press Escape", "run 0.6");
        Assert.Equal("menu", Engine.scene);
    }

    [Fact]
    public void BonusBringsBackACoinItPassesAndWhenCaughtStopsTheKillSpeedsUpAndSwitchesMusicForItsTime()
    {
        ToGameplay("Normal");
        // The bonus is absent 4.9 seconds after the tap and present at 5.1.
        Do("tap 500 500", "run 4.9");
        Assert.False(GameObject.Find("Bonus"));
        Do("run 0.2");
        BonusMovement bonus = Find<BonusMovement>("Bonus");
        Vector3 at = At("Bonus");
        Route route = Manager.routesManager.GetRoute(bonus.currentRoute);
        // The previous corner is (currentIndex + 3) % 4, so index 0 goes back to corner 3. The
        // bonus lies on the side between that corner and the current one: on a side with a fixed x
        // it shares x, otherwise it shares z.
        Vector3 from = route.GetPosition((bonus.currentIndex + 3) % 4), to = route.GetPosition(bonus.currentIndex);
        Assert.True(from.x == to.x ? at.x == to.x : at.z == to.z);
        Do("run 0.1");
        Assert.NotEqual(at.ToString(), At("Bonus").ToString());
        // Behind the runner on its lane it passes taken coins and brings one back, for a point
        Score[] coins = Coins;
        // The bonus is set on the runner's lane, three units behind it, so it runs over coins the
        // runner has already taken.
        bonus.currentRoute = Runner.currentRoute;
        bonus.currentIndex = Runner.currentIndex;
        bonus.transform.position = At("Player") - new Vector3(3, 0, 0);
        Score[] taken = coins.Where(c => !c.detectionObject.activeSelf).ToArray();
        Do("run 1");
        Assert.Contains(taken, c => c.detectionObject.activeSelf);
        // The label then shows the number of coins still taken, so a coin brought back takes its
        // point off the score.
        Assert.Equal($"{coins.Count(c => !c.detectionObject.activeSelf)} / 204", Find<Text>("ScoreLabel").text);
        // Placing the bonus on the player catches it. The bonus goes away, every enemy stops, the
        // speed becomes 5, the bonus music plays and the main music is muted.
        bonus.transform.position = At("Player");
        Do("run 0.1");
        Assert.False(GameObject.Find("Bonus"));
        Assert.All(Manager.enemy, e => Assert.False(e.canWork));
        Assert.Equal(5f, Runner.moveSpeed);
        Assert.True(Manager.bonusSource.isPlaying);
        Assert.Equal(0f, Manager.mainSource.volume);
        Do("run 1.1");
        Assert.Equal(0f, At("BonusPanel").x, 2);
        Assert.Equal(1f, Alpha("BonusFade"));
        // About eight seconds after the catch every effect is undone and the bonus returns. One
        // second later its panel is back at x = -5 and the fade is inactive.
        Do("run 6.9");
        Assert.All(Manager.enemy, e => Assert.True(e.canWork));
        Assert.Equal(3f, Runner.moveSpeed);
        Assert.False(Manager.bonusSource.isPlaying);
        Assert.Equal(1f, Manager.mainSource.volume);
        Assert.True(GameObject.Find("Bonus"));
        Do("run 1");
        Assert.Equal(-5f, At("BonusPanel").x, 2);
        Assert.False(GameObject.Find("BonusFade"));
    }

    [Fact]
    public void ReachingTheTotalWinsShowsTheTimeAndOnlyABetterTimeIsARecordKeptForTheMenu()
    {
        ToGameplay("Easy");
        Do("tap 500 500", "run 0.1");
        // Two coins short of the total, the next half second of running collects enough to win.
        // The best time therefore falls between 0.1 and 0.5 seconds.
        Manager.AddScore(Manager.totalScores - 2);
        Do("run 0.5");
        Assert.Equal(GameplayState.WIN, Manager.gameplayState);
        Do("run 1.1");
        Assert.Equal(0f, At("WinPanel").x, 2);
        float best = PlayerPrefs.GetFloat("bestTimes_EASY");
        Assert.InRange(best, 0.1f, 0.5f);
        string time = GameManager.Instance.FormatTime(best, true, 2f);
        Assert.Equal("Your time: " + time, Find<Text>("TimeLabel").text);
        Assert.True(GameObject.Find("RecordLabel"));
        Assert.Equal(1f, Alpha("WinFade"));
        Do("press Escape", "run 0.6");
        Assert.Equal("menu", Engine.scene);
        // The second win comes more than two seconds in, so it is slower. No record label appears
        // and the stored best time stays the same.
        Do("click PlayButton", "run 2", "click EasyButton", "run 0.6", "tap 500 500", "run 2");
        Manager.AddScore(Manager.totalScores);
        Do("run 0.1");
        Assert.Equal(GameplayState.WIN, Manager.gameplayState);
        Assert.False(GameObject.Find("RecordLabel"));
        Assert.Equal(best, PlayerPrefs.GetFloat("bestTimes_EASY"));
        // After a restart, the menu still shows the time stored under bestTimes_EASY.
        Restart();
        ToMenu();
        Assert.Equal("Best: " + time, Find<Text>("BestEasy").text);
    }

    [Fact]
    public void PauseStopsEverythingUntilResumedAndEscapeOrQuitGoesToTheMenu()
    {
        ToGameplay("Easy");
        Score coin = Coins[0];
        Do("tap 500 500", "run 1", "press Escape");
        Assert.Equal(GameplayState.PAUSE, Manager.gameplayState);
        Vector3 at = At("Player");
        Color light = Find<MeshRenderer>("Level").sharedMaterial.GetColor("_LightColor");
        float bob = coin.visualTransform.localPosition.y;
        // While paused, 1.1 seconds change nothing: not the position, the light colour or the coin
        // bob. The particles pause, the pause button is disabled and the pause panel sits at x =
        // 0.
        Do("run 1.1");
        Assert.Equal(at.ToString(), At("Player").ToString());
        Assert.Equal(light, Find<MeshRenderer>("Level").sharedMaterial.GetColor("_LightColor"));
        Assert.Equal(bob, coin.visualTransform.localPosition.y);
        Assert.True(Manager.particles[0].isPaused);
        Assert.False(Find<Button>("PauseButton").interactable);
        Assert.Equal(0f, At("PausePanel").x, 2);
        Do("click ResumeButton", "run 1.1");
        Assert.Equal(GameplayState.GAMEPLAY, Manager.gameplayState);
        // After resuming, 1.1 seconds at about 3 units a second give more than 3 units of
        // movement.
        Assert.True(At("Player").x > at.x + 3);
        Assert.Equal(-5f, At("PausePanel").x, 2);
        // Quit loads the menu after more than 0.4 and at most 0.6 seconds.
        Do("click PauseButton", "click QuitButton", "run 0.4");
        Assert.Equal("gameplay", Engine.scene);
        Do("run 0.2");
        Assert.Equal("menu", Engine.scene);
        // With no resume in between, the first Escape pauses and the second one quits to the menu.
        Do("click PlayButton", "run 2", "click EasyButton", "run 0.6", "tap 500 500", "press Escape", "press Escape", "run 0.6");
        Assert.Equal("menu", Engine.scene);
    }

    [Fact]
    public void LightCyclesOnlyDuringPlayAndTheMixerTakesEachStatesWeights()
    {
        ToGameplay("Easy");
        Material level = Find<MeshRenderer>("Level").sharedMaterial;
        // The mixer holds one weight per snapshot: waiting for the tap and pausing give 0, 1, 0,
        // play gives 1, 0, 0, and quitting from pause gives 0, 0, 1.
        Assert.Equal(new[] { 0f, 1f, 0f }, Scenes.mixer.weights);
        Color light = level.GetColor("_LightColor");
        Do("run 1");
        Assert.Equal(light, level.GetColor("_LightColor"));
        Do("tap 500 500");
        Assert.Equal(new[] { 1f, 0f, 0f }, Scenes.mixer.weights);
        Do("run 1");
        Assert.NotEqual(light, level.GetColor("_LightColor"));
        Do("press Escape");
        Assert.Equal(new[] { 0f, 1f, 0f }, Scenes.mixer.weights);
        Do("press Escape");
        Assert.Equal(new[] { 0f, 0f, 1f }, Scenes.mixer.weights);
    }

    [Fact]
    public void AntiAliasingTurnsOffUnderTheMinimumFrameRateAfterTheFirstSecond()
    {
        ToGameplay("Easy");
        Do("run 2");
        Assert.True(Find<Antialiasing>("Main Camera").enabled);
        Restart();
        ToMenu();
        // At 20 frames a second, anti-aliasing is still on 0.6 seconds into the level and off 1.6
        // seconds later.
        Do("click PlayButton", "run 2", "fps 20", "click EasyButton", "run 0.6");
        Assert.True(Find<Antialiasing>("Main Camera").enabled);
        Do("run 1.6");
        Assert.False(Find<Antialiasing>("Main Camera").enabled);
    }

    [Fact]
    public void DeleteLevelRemovesTheCoinsAndTheRoutes()
    {
        ToGameplay("Easy");
        // No time passes before the counts are read, so DeleteLevel must take the children out of
        // the hierarchy during the call itself.
        Find<LevelGenerator>("Scores").DeleteLevel();
        Assert.Equal(0, GameObject.Find("Scores").transform.childCount);
        Assert.Equal(0, GameObject.Find("Routes").transform.childCount);
    }
}
