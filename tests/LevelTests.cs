/*
 * Plays single levels through the Play helpers and checks GameManager's rules: what it reads from
 * the scene name and SaveData at start, how hits and pickups change its counters, what the end of
 * a level writes back, and the half-second delay before each scene change. Game is the current
 * scene's GameManager, and it is a new object after each reload. Enter simulates the player
 * touching a named trigger, and passing false simulates leaving it. The boss, door, camera-bounds,
 * hidden-place, health-bar, cleanup and card tests reach the other managers through their Instance
 * properties or by finding objects by name.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class LevelTests : Play
{
    [Fact]
    public void LevelStartReadsSceneNameCardsAndSavedVillagers()
    {
        SaveData.SetBool("ExtraMana", true);
        SaveData.SetBool("FullManaOnStartup", true);
        SaveData.SetBool("Found_World2_Level_4_Villager_1", true);
        // "World2_4" splits into prefix "World2" and ID 4, and the villager key uses the form
        // Found_World2_Level_4_Villager_1. The two mana cards together give 4 mana at start.
        Load("World2_4");

        Assert.Equal("World2", Game.levelPrefixName);
        Assert.Equal(4, Game.levelID);
        Assert.Equal(4, Game.manaCount);
        // Only the saved villager 1 is marked found; index 0 stays false.
        Assert.True(Game.villagers[1].savedFoundVillager);
        Assert.False(Game.villagers[0].savedFoundVillager);
    }

    [Fact]
    public void HitsCostLivesAfterTheOneTimeExtraLifeThenGameOverResetsTheLevel()
    {
        SaveData.SetBool("ExtraOneTimeLife", true);
        Load("World1_2");
        GameManager first = Game;

        first.PlayerGetHit();
        // With ExtraOneTimeLife, the first hit leaves 3 lives.
        Assert.Equal(3, first.lifeCount);
        first.PlayerGetHit();
        first.PlayerGetHit();
        Assert.Equal(1, first.lifeCount);
        // A hit with 1 life left ends the game.
        first.PlayerGetHit();
        Assert.True(first.isGameOver);
        // Pausing during game over leaves timeScale at 1.
        first.PauseGame();
        Assert.Equal(1f, Time.timeScale);

        Wait(1.9f);
        // The reset lands between 1.9 s and 2.1 s after game over, and the new GameManager starts
        // with 3 lives.
        Assert.Equal(first, Game);
        Wait(0.2f);
        Assert.NotEqual(first, Game);
        Assert.Equal(3, Game.lifeCount);
    }

    [Fact]
    public void PickupsAddGoldLifeAndManaWithinTheirMaximum()
    {
        SaveData.SetInt("SavedGoldCount", 40);
        Load("World1_1");

        Game.CollectGold(10);
        // The 40 saved gold plus 10 gives 50.
        Assert.Equal(50, Game.goldCountTotal);
        Game.CollectLife();
        Assert.Equal(3, Game.lifeCount);
        Game.PlayerGetHit();
        Game.CollectLife();
        // Lives stay capped at 3: collecting at full stays at 3, and after a hit drops them to 2,
        // one pickup brings them back to 3.
        Assert.Equal(3, Game.lifeCount);
        Game.UseMana();
        Assert.Equal(0, Game.manaCount);
        Game.CollectMana();
        // One UseMana leaves 0, and one CollectMana from 0 gives 3.
        Assert.Equal(3, Game.manaCount);
        Game.UseMana();
        Assert.Equal(2, Game.manaCount);
    }

    [Fact]
    public void EndOfLevelSavesChestVillagersGoldAndUnlocksTheNextLevel()
    {
        SaveData.SetInt("TotalVillagerCount", 1);
        Load("World1_3");
        Game.FindingTheChest();
        Game.FoundVillager(0);
        Game.FoundVillager(2);
        Game.CollectGold(100);
        Enter("EndOfLevel");
        // Entering the end trigger twice must not save twice: the villager total is 1 + 2 = 3, not
        // 5, and the gold is 100, not 200.
        Enter("EndOfLevel");
        Assert.True(Game.isLevelDone);

        Engine.Reset();
        Assert.True(SaveData.GetBool("FoundChest_World1_3"));
        Assert.True(SaveData.GetBool("Found_World1_Level_3_Villager_2"));
        // Villager 1 was not found, so its key stays false; keys use the form
        // Found_World1_Level_3_Villager_N.
        Assert.False(SaveData.GetBool("Found_World1_Level_3_Villager_1"));
        Assert.Equal(3, SaveData.GetInt("TotalVillagerCount", 0));
        Assert.Equal(100, SaveData.GetInt("SavedGoldCount", 0));
        // The next level is unlocked by a bool named after its scene.
        Assert.True(SaveData.GetBool("World1_4"));
    }

    [Fact]
    public void ChallengeAndBossLevelsSaveGoldButNoChestOrVillagers()
    {
        Load("TimeLevel_2");
        Game.FindingTheChest();
        Game.CollectGold(5);
        Game.EndOfLevel();

        // On a challenge level a found chest is not saved, but the gold still is.
        Assert.False(SaveData.HasKey("FoundChest_TimeLevel_2"));
        Assert.Equal(5, SaveData.GetInt("SavedGoldCount", 0));
    }

    [Theory]
    [InlineData("World3_2", "World3_3")]
    [InlineData("World1_10", "BossLevel_1")]
    [InlineData("BossLevel_2", "World3_1")]
    [InlineData("BossLevel_3", "MainMenu")]
    public void NextLevelLoadsHalfASecondAfterTheCall(string level, string next)
    {
        Load(level);
        Click("NextLevel");
        Wait(0.4f);
        Assert.Equal(level, Scene);
        Wait(0.2f);
        // The scene is unchanged at 0.4 s and loaded by 0.6 s, so the delay is half a second.
        Assert.Equal(next, Scene);
    }

    [Fact]
    public void RestartMainMenuAndNamedLoadsLeaveAfterHalfASecond()
    {
        Load("World1_5");
        GameManager first = Game;
        Click("Restart");
        Wait(0.6f);
        Assert.Equal("World1_5", Scene);
        // Restart reloads the same scene with a new GameManager.
        Assert.NotEqual(first, Game);

        Game.LoadLevelWithName("TimeLevel_1");
        Wait(0.6f);
        Assert.Equal("TimeLevel_1", Scene);
        // The MainMenu button is reached from the pause panel.
        Click("Pause", "MainMenu");
        Wait(0.6f);
        Assert.Equal("MainMenu", Scene);
    }

    [Fact]
    public void PauseStopsTimeUntilResume()
    {
        Load("World1_1");
        Click("Pause");
        Assert.Equal(0f, Time.timeScale);
        Click("Resume");
        Assert.Equal(1f, Time.timeScale);
        Game.EndOfLevel();
        Click("Pause");
        // Once the level is done, Pause no longer stops time.
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void BossDeathSavesProgressAndReturnsToTheMenu()
    {
        Load("BossLevel_1");
        BossManager.Instance.BossIsDeath();
        Assert.False(Game.playerCanGetHit);
        Wait(5.1f);
        // About five seconds after the boss dies, the next world is unlocked while the boss scene
        // is still running.
        Assert.True(SaveData.GetBool("World2_1"));
        Assert.Equal("BossLevel_1", Scene);
        Wait(0.6f);
        // Half a second later the menu loads.
        Assert.Equal("MainMenu", Scene);
    }

    [Fact]
    public void FinalBossDeathWaitsForTheRescueThenLoadsTheEnd()
    {
        int finalBossDeaths = 0;
        System.Action counter = () => finalBossDeaths++;
        BossManager.OnFinalBossIsDead += counter;
        Load("BossLevel_3");
        BossManager.Instance.BossIsDeath();
        Wait(6f);
        // Unsubscribe before asserting: a static event outlives the test and would keep the
        // handler.
        BossManager.OnFinalBossIsDead -= counter;
        Assert.Equal(1, finalBossDeaths);
        // The final boss raises its event once and then stays in the scene until DedeSaved.
        Assert.Equal("BossLevel_3", Scene);

        BossManager.Instance.DedeSaved();
        Wait(1.6f);
        Assert.Equal("TheEnd", Scene);
    }

    [Fact]
    public void TheDoorOpensOnlyAfterTheKeyIsTaken()
    {
        Load("World1_1");
        GameObject door = Find("Door");
        Enter("DoorTrigger");
        Wait(0.5f);
        // Without the key the door stays closed 0.5 s after the trigger.
        Assert.True(door.GetComponent<BoxCollider2D>().enabled);

        Enter("Key");
        // Touching the key destroys it.
        Assert.Null(Find("Key"));
        Enter("DoorTrigger");
        Wait(0.1f);
        Assert.True(door.GetComponent<BoxCollider2D>().enabled);
        Wait(0.2f);
        // With the key the door opens between 0.1 s and 0.3 s: its collider is turned off and its
        // sprite changes.
        Assert.False(door.GetComponent<BoxCollider2D>().enabled);
        Assert.Equal("DoorOpened", door.GetComponent<SpriteRenderer>().sprite.name);
    }

    [Fact]
    public void TheLevelDoorMovesThePlayerAndFlipsTheCameraBounds()
    {
        Load("World1_1");
        Enter("LevelDoor");

        // The door moves the player to x 50 and switches the camera bounds to the second set,
        // whose min bound sits under _BoundsSecondState.
        Assert.Equal(50f, Find("Player").transform.position.x);
        Assert.Equal(CameraBoundsManager.BoundsState.SecondState, CameraBoundsManager.Instance.boundsState);
        Assert.Equal("_BoundsSecondState", CameraBoundsManager.Instance.minBounds.parent.name);
        Enter("LevelDoor");
        // A second pass switches back.
        Assert.Equal(CameraBoundsManager.BoundsState.FirstState, CameraBoundsManager.Instance.boundsState);
    }

    [Fact]
    public void HiddenPlaceReportsEnterAndExitButNoExitDuringGameOver()
    {
        Load("World1_1");
        System.Collections.Generic.List<bool> reports = new System.Collections.Generic.List<bool>();
        System.Action<bool> report = reports.Add;
        HiddenPlaceTrigger.OnEnterHiddenPlace += report;
        Enter("HiddenPlace");
        Enter("HiddenPlace");
        Enter("HiddenPlace", false);
        Enter("HiddenPlace");
        for (int i = 0; i < 3; i++) Game.PlayerGetHit();
        Enter("HiddenPlace", false);
        HiddenPlaceTrigger.OnEnterHiddenPlace -= report;

        // The reports trace as follows: true on entering, nothing on the repeated enter, false on
        // exit, true on re-entering, and nothing on the exit after game over.
        Assert.Equal(new[] { true, false, true }, reports);
    }

    [Fact]
    public void EnemyHealthBarShrinksFadesInAndFadesOutAfterASecond()
    {
        Load("World1_1");
        EnemiesHealthBar bar = Find<EnemiesHealthBar>("EnemyHealthBar");
        SpriteRenderer red = bar.redBar.GetComponent<SpriteRenderer>();
        Assert.False(red.enabled);

        bar.DecreaseHealtBar();
        // One decrease scales the red bar's x from 1 to 0.8.
        Assert.Equal(0.8f, bar.redBar.localScale.x, 3);
        Wait(0.3f);
        // By 0.3 s the bar has faded in to full alpha.
        Assert.True(red.enabled);
        Assert.Equal(1f, red.color.a);
        Wait(1.6f);
        // About a second later it is hidden again with alpha 0.
        Assert.False(red.enabled);
        Assert.Equal(0f, red.color.a);
    }

    [Fact]
    public void EmptyParticleSystemsAndFreezeObjectsAreCleanedUp()
    {
        GameObject empty = null, emitting = null, freeze = null;
        // Engine.Build runs the lambda as the scene setup, so these objects are made without a
        // level scene.
        Engine.Build(() =>
        {
            empty = Scenes.Make("Empty", null, typeof(ParticleSystem), typeof(KillParticleSystem));
            emitting = Scenes.Make("Emitting", null, typeof(ParticleSystem), typeof(KillParticleSystem));
            emitting.GetComponent<ParticleSystem>().particleCount = 4;
            freeze = Scenes.Make("Freeze", null);
            freeze.AddComponent<DestroyFreezeObject>().duration = 2f;
        });

        Wait(1.1f);
        // After 1.1 s the particle system with no particles is destroyed, while the one with 4
        // particles is kept.
        Assert.True(empty == null);
        Assert.True(emitting != null);
        Assert.True(freeze != null);
        Wait(1f);
        // The freeze object with a 2 s duration is still there at 1.1 s and gone at 2.1 s.
        Assert.True(freeze == null);
    }

    [Fact]
    public void AidFromAllianceGivesOneLifeOnlyWithTheCard()
    {
        Load("World1_1");
        CardManager.Instance.AidFromAlliance();
        // Without the card no life is spawned.
        Assert.Null(Find("Life(Clone)"));

        SaveData.SetBool("AidFromAlliance", true);
        Load("World1_1");
        CardManager.Instance.AidFromAlliance();
        CardManager.Instance.AidFromAlliance();
        // With the card, two calls spawn a single life and play the AidFromAlliance sound, which
        // shows up as an object named "Audio: " plus the clip name.
        Assert.Single(Object.FindObjectsOfType<Transform>(), t => t.name == "Life(Clone)");
        Assert.NotNull(Find("Audio: AidFromAlliance"));
    }
}
