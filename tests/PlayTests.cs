/*
 * Drives whole runs through the scripted example. Each test builds the scene with Start, then
 * sends calls, key holds, touches and frame counts through Run, which fails on any reply
 * containing "error", and reads the results back from components found by path. Movement asserts
 * use a 0.02 s frame step, so each frame moves the player by speed times 0.02. A test that needs a
 * second scene calls Engine.Reset and then Start again.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

public class PlayTests : GameTest {
    [Fact]
    public void StartGameBeginsARunOnlyWhenItCanPlay() {
        Start();
        GameLogic logic = Find<GameLogic>("GameLogic");
        // With canPlay false, StartGame must leave the game stopped.
        logic.canPlay = false;
        Run("call GameLogic StartGame");
        Assert.False(logic.IsPlaying());
        logic.canPlay = true;
        // Hearts and score are changed first, so the later asserts prove that StartGame resets
        // them to 3 hearts and 0 points, sets level 1 and fades the main menu out; Score(5) is
        // enough meteor hits to show one point.
        Find<Text>("Heart/HeartsCount").text = "1";
        Score(5);
        Run("call GameLogic StartGame", "frames 30");
        Assert.True(logic.IsPlaying() && !logic.canPlay);
        Assert.Equal("3 0", Text("Heart/HeartsCount") + " " + Text("Hood/Score"));
        Assert.Equal(1, Find<Level>("Level").GetLevel());
        Assert.Equal(0f, Find<CanvasGroup>("MainMenu").alpha);
    }

    // Speeds of the first three frames held, then at full boost: 4.8, + 0.2, + 0.2 + 5.5 * 0.02, + 4.4.
    [Fact]
    public void KeysMoveThePlayerWhilePlayingWithAGrowingBoostWithinTheEdges() {
        Start();
        Rigidbody player = Find<Rigidbody>("Player");
        Animator animator = Find<Animator>("Player");
        // Before StartGame the key is ignored, so the player stays at its start x of -9.
        Run("hold LeftArrow 10");
        Assert.Equal(-9f, player.position.x);
        Run("call GameLogic StartGame");
        // For each pair, A is held for the given frames and then for one frame more; that last
        // frame must move the player left by speed times 0.02, for example 4.8 * 0.02 = 0.096.
        foreach ((int before, float speed) in new[] { (0, 4.8f), (0, 5f), (0, 5.11f), (60, 9.2f) }) {
            Run("hold A " + before);
            float x = player.position.x;
            Run("hold A 1");
            Assert.Equal(x - speed * 0.02f, player.position.x, 4);
        }
        Assert.Equal(1, animator.parameters["CharacterState"]);
        // 200 frames to the right stop at the right edge, x 1.62, and 400 frames to the left stop
        // at the left edge, x -20.25. CharacterState reads 1 while moving left, 2 while moving
        // right and 0 one frame after the key is released.
        Run("hold RightArrow 200");
        Assert.Equal(1.62f, player.position.x);
        Assert.Equal(2, animator.parameters["CharacterState"]);
        Run("hold LeftArrow 400", "frames 1");
        Assert.Equal(-20.25f, player.position.x);
        Assert.Equal(0, animator.parameters["CharacterState"]);
    }

    [Fact]
    public void APhoneMovesByTouchAndAnIPhoneMovesSlower() {
        Application.platform = RuntimePlatform.Android;
        Start();
        // On Android the held key does not move the player from -9. A one-frame touch at x 100
        // moves it left by 4.8 * 0.02 = 0.096, to -9.096, and a touch at x 1000 moves it right.
        Run("call GameLogic StartGame", "hold LeftArrow 5", "touch 100 1");
        Assert.Equal(-9.096f, GameObject.Find("Player").transform.position.x, 4);
        Run("touch 1000 2");
        Assert.True(GameObject.Find("Player").transform.position.x > -9f);
        Engine.Reset();
        Application.platform = RuntimePlatform.IPhonePlayer;
        Start();
        Transform player = GameObject.Find("Player").transform;
        // On iPhone, 50 frames of touch build up the boost. The next frame then moves by (4.8 *
        // 0.68 + 4.4 * 0.8) * 0.02 = 0.13568, so the base speed is scaled by 0.68 and the full
        // boost by 0.8.
        Run("call GameLogic StartGame", "touch 100 50");
        float x = player.position.x;
        Run("touch 100 1");
        Assert.Equal(x - (4.8f * 0.68f + 4.4f * 0.8f) * 0.02f, player.position.x, 4);
    }

    [Fact]
    public void HeartsGoUpAndDownWithSoundsAndTheLastEndsTheGame() {
        Start();
        // StartGame sets 3 hearts, so one IncreaseHealth shows 4 and spawns the health-up sound.
        // Three hits take the count to 1, and the fourth takes it to 0, stops the game and spawns
        // the game-over sound.
        Run("call Player Damage", "call GameLogic StartGame", "call Player IncreaseHealth");
        Assert.Equal("4", Text("Heart/HeartsCount"));
        Assert.NotNull(GameObject.Find("HealthUpSound(Clone)"));
        Run("call Player Damage", "call Player Damage", "call Player Damage");
        Assert.Equal("1", Text("Heart/HeartsCount"));
        Assert.NotNull(GameObject.Find("HealthDownSound(Clone)"));
        Run("call Player Damage");
        Assert.Equal("0", Text("Heart/HeartsCount"));
        Assert.False(Find<GameLogic>("GameLogic").IsPlaying());
        Assert.NotNull(GameObject.Find("GameOverSound(Clone)"));
    }

    [Fact]
    public void AShieldTakesAHitBreaksTheNearRocksAndExpires() {
        Start();
        Controller player = Find<Controller>("Player");
        // The shield takes the hit, so hearts stay at 3 and its broken effect appears under the
        // player. Two nearby rocks turn into debris, leaving only Rock3 and Rock4 tagged Rock.
        Run("call GameLogic StartGame", "call Player CreateShield", "call Player Damage");
        Assert.Equal("3", Text("Heart/HeartsCount"));
        Assert.NotNull(GameObject.Find("Player/FX_ShieldBroken"));
        Assert.Equal("Rock3 Rock4", string.Join(" ", GameObject.FindGameObjectsWithTag("Rock").Select(rock => rock.name)));
        Assert.Equal(2, Engine.Active().Count(go => go.name == "RockDebris(Clone)"));

        // Renewing the shield after 500 frames leaves a single Shield that is still there 990
        // frames later and gone within 20 more, so CreateShield restarts the lifetime rather than
        // adding a second shield.
        Run("call Player CreateShield", "frames 500", "call Player CreateShield", "frames 990");
        Assert.Single(Engine.Active(), go => go.name == "Shield");
        Run("frames 20");
        Assert.False(player.HasShield());
    }

    [Fact]
    public void DeathSavesTheScoreShowsItAndAnAdThenANewRunCanStart() {
        Start();
        Rigidbody player = Find<Rigidbody>("Player");
        GameLogic logic = Find<GameLogic>("GameLogic");
        Run("call GameLogic StartGame");
        Score(5);
        // From 3 hearts, three hits kill the player. The run's one point is saved under "score",
        // the body turns kinematic and CharacterState becomes 3.
        Run("call Player Damage", "call Player Damage", "call Player Damage");
        Assert.Equal(1, PlayerPrefs.GetInt("score"));
        Assert.True(player.isKinematic);
        Assert.Equal(3, Find<Animator>("Player").parameters["CharacterState"]);
        // The body is still at y 0 after 60 frames and is sinking by 120 frames, with no ad yet.
        // By 150 frames it is back at (-9, 0, 0), play is allowed again, one ad has been shown and
        // the score menu shows score and best.
        Run("frames 60");
        Assert.Equal(0f, player.position.y);
        Run("frames 60");
        Assert.True(player.position.y < 0f);
        Assert.False(logic.canPlay || Advertisement.shown > 0);
        Run("frames 30");
        Assert.Equal("(-9.00, 0.00, 0.00)", player.position.ToString());
        Assert.True(logic.canPlay && Advertisement.shown == 1);
        Assert.Equal("1 1", Text("ScoreValue") + " " + Text("BestValue"));
        Run("frames 20", "call GameLogic StartGame");
        Assert.Equal(1f, Find<CanvasGroup>("ScoreMenu").alpha);
        Assert.True(logic.IsPlaying());
    }
}
