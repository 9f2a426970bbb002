/*
 * Checks the scene's self-running parts frame by frame: the level timer, menu fades, a breathing
 * title, quality switching and its saved choice, ambient sounds, rock debris, the jumping fish and
 * the random idle behaviour. Frame counts assume the 0.02 s step, so 50 frames are one second and
 * 3000 frames are one minute.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.PostProcessing;
using Xunit;

public class SceneTests : GameTest {
    [Fact]
    public void LevelsGoUpEveryDelayAndPauseResumeAndReset() {
        Start();
        Level level = Find<Level>("Level");
        // The level is 1 after StartLevelUp and rises once per 3000 unpaused frames, so the 3000
        // paused frames do not count. It reaches 3 only on the 6000th unpaused frame, and after
        // Reset it stays at 0.
        level.StartLevelUp();
        Assert.Equal(1, level.GetLevel());
        Run("frames 3000", "call Level Pause", "frames 3000", "call Level Resume", "frames 2999");
        Assert.Equal(2, level.GetLevel());
        Run("frames 1");
        Assert.Equal(3, level.GetLevel());
        Run("call Level Reset", "frames 3000");
        Assert.Equal(0, level.GetLevel());
    }

    [Fact]
    public void MenusFadeFromWhereTheyAreWithInputSwitchedAtOnce() {
        Start();
        CanvasGroup menu = Find<CanvasGroup>("MainMenu");
        // The score menu starts fully transparent and does not block raycasts.
        Assert.False(Find<CanvasGroup>("ScoreMenu").alpha > 0 || Find<CanvasGroup>("ScoreMenu").blocksRaycasts);
        // Hiding turns interaction and raycast blocking off at once while the alpha fades, so
        // after 11 frames the alpha is between 0.1 and 0.9.
        Run("call MainMenu HideMenu");
        Assert.False(menu.interactable || menu.blocksRaycasts);
        Run("frames 11");
        float alpha = menu.alpha;
        Assert.InRange(alpha, 0.1f, 0.9f);
        // Showing mid-fade continues from the current alpha instead of restarting at 0 and reaches
        // 1 within 17 frames. HideMenu with false skips the fade and sets the alpha to 0 at once.
        Run("call MainMenu ShowMenu");
        Assert.True(menu.interactable);
        Run("frames 1");
        Assert.InRange(menu.alpha, alpha, 0.99f);
        Run("frames 16");
        Assert.Equal(1f, menu.alpha);
        Run("call MainMenu HideMenu false");
        Assert.Equal(0f, menu.alpha);
    }

    // Each leg waits stepDelay (1 s), then moves for speed (1 s).
    [Fact]
    public void ABreathingItemMovesBetweenItsStartLessAndPlusTheDistance() {
        Start();
        Transform item = GameObject.Find("Title").transform;
        // At 49 frames the title is still in its first 1 s wait at y 100. By frame 105 it has
        // moved down 2, to 98, and by frame 205 it is up to 102, so it swings 2 either side of its
        // start.
        Run("frames 49");
        Assert.Equal(100f, item.position.y);
        Run("frames 56");
        Assert.Equal(98f, item.position.y, 3);
        Run("frames 100");
        Assert.Equal(102f, item.position.y, 3);
    }

    [Fact]
    public void QualitySwitchesTheHiddenObjectsLayoutsButtonsAndProfileAndIsSaved() {
        Start();
        Quality quality = Find<Quality>("Quality");
        PostProcessingBehaviour camera = Find<PostProcessingBehaviour>("MainCamera");
        // Joins the active flags of the two objects to hide, the low-quality layouts, the HQ
        // button and the LQ button, then adds the camera profile name and the saved quality value.
        string State() {
            return string.Join(" ", quality.objectsToHide.Append(quality.lowQualityLayouts).Append(quality.hqButton).Append(quality.lqButton)
                .Select(go => go.activeSelf)) + " " + (camera.profile ? camera.profile.name : "none") + " " + PlayerPrefs.GetInt("quality");
        }
        // High quality is the default: the hidden objects and the HQ button are on, the low
        // layouts and the LQ button are off, a profile is set and 1 is saved. Each toggle flips
        // every flag, drops or restores the profile and saves 0 or 1.
        Assert.Equal("True True False True False Profile 1", State());
        Run("call Quality ToggleQuality");
        Assert.Equal("False False True False True none 0", State());
        Run("call Quality ToggleQuality");
        Assert.Equal("True True False True False Profile 1", State());
    }

    [Fact]
    public void QualityStartsFromTheSavedChoiceOrTheDeviceAndBannedDevicesSwitchAntiAliasing() {
        // A saved 0 starts in low quality. An iPhone10,3 gets the iOS profile. An iPhone6,1 starts
        // with anti-aliasing off, and switching it to high sets 4x anti-aliasing but no profile.
        PlayerPrefs.SetInt("quality", 0);
        Start();
        Assert.True(Find<Quality>("Quality").isLow);
        Engine.Reset();
        Application.platform = RuntimePlatform.IPhonePlayer;
        SystemInfo.deviceModel = "iPhone10,3";
        Start();
        Assert.Equal("iOSProfile", Find<PostProcessingBehaviour>("MainCamera").profile.name);
        Engine.Reset();
        SystemInfo.deviceModel = "iPhone6,1";
        Start();
        Assert.Equal(0, QualitySettings.antiAliasing);
        Run("call Quality SwitchToHigh");
        Assert.Equal(4, QualitySettings.antiAliasing);
        Assert.Null(Find<PostProcessingBehaviour>("MainCamera").profile);
    }

    [Fact]
    public void AmbientSoundsPlayEachIntervalByChance() {
        Start();
        // At full chance nothing plays before frame 500, and two bird or wind sound clones exist
        // by frame 1000. At chance 0, another 1000 frames add none.
        Find<Sound>("AmbientSound").chance = 100;
        Run("frames 499");
        Assert.Null(GameObject.Find("BirdSound(Clone)") ?? GameObject.Find("WindSound(Clone)"));
        Run("frames 501");
        Assert.Equal(2, Engine.Active().Count(go => go.name.EndsWith("dSound(Clone)")));
        Find<Sound>("AmbientSound").chance = 0;
        Run("frames 1000");
        Assert.Equal(2, Engine.Active().Count(go => go.name.EndsWith("dSound(Clone)")));
    }

    [Fact]
    public void DebrisScattersFadesAndRemovesItself() {
        Start();
        // Breaking Rock3 with true leaves debris at the rock's position (-2, 5, 0). Each piece
        // moves with an upward speed between 0 and 2, and at least one piece is moving.
        Run("call Rock3 DestroyObject true", "frames 1");
        GameObject debris = GameObject.Find("RockDebris(Clone)");
        Assert.Equal("(-2.00, 5.00, 0.00)", debris.transform.position.ToString());
        Transform[] pieces = debris.transform.Cast<Transform>().ToArray();
        Assert.All(pieces, piece => Assert.InRange(piece.GetComponent<Rigidbody>().velocity.y, 0f, 2f));
        Assert.Contains(pieces, piece => piece.GetComponent<Rigidbody>().velocity.sqrMagnitude > 0f);
        Renderer renderer = pieces[0].GetComponent<Renderer>();
        // The pieces stay opaque through frame 6, are partly faded by frame 16, and the whole
        // debris object is gone by frame 36.
        Run("frames 5");
        Assert.Equal(1f, renderer.material.color.a);
        Run("frames 10");
        Assert.InRange(renderer.material.color.a, 0.5f, 0.9f);
        Run("frames 20");
        Assert.Null(GameObject.Find("RockDebris(Clone)"));
    }

    [Fact]
    public void TheFishJumpsEveryFourToTenSeconds() {
        Start();
        Rigidbody fish = Find<Rigidbody>("Fish");
        // There is no jump in the first 199 frames, just under 4 s. By frame 500, 10 s in, the
        // fish has an upward speed of 2 to 4. Zeroing the speed and waiting 510 more frames checks
        // that the next jump also falls within the interval.
        Run("frames 199");
        Assert.Equal(0f, fish.velocity.y);
        Run("frames 301");
        Assert.InRange(fish.velocity.y, 2f, 4f);
        fish.velocity = Vector3.zero;
        Run("frames 510");
        Assert.InRange(fish.velocity.y, 2f, 4f);
    }

    [Fact]
    public void EnteringIdleSetsOneOfTheStateIDs() {
        Start();
        Animator animator = Find<Animator>("Player");
        ((RandomIdleStateMachine)animator.stateMachines.Single().behaviour).stateIDs = new[] { 7 };
        Run("call GameLogic StartGame", "hold LeftArrow 2");
        Assert.False(animator.parameters.ContainsKey("IdleAnimationID"));
        Run("frames 1");
        Assert.Equal(7, animator.parameters["IdleAnimationID"]);
    }
}
