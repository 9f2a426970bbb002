using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

// Starts and ends a run. It depends on objects named "Score" and "Heart/HeartsCount".
public class GameLogic : MonoBehaviour {
    public Menu[] menus;
    public Menu scoreMenu;
    public Text scoreMenuScore;
    public Text scoreMenuBest;
    public Controller player;
    public Level level;
    public int startHearts = 3;

    // Cleared when a run starts; the Controller sets it again once the player is back at the start.
    public bool canPlay = true;
    bool isPlaying;

    public bool IsPlaying() {
        return this.isPlaying;
    }

    // Called by the play button.
    public void StartGame() {
        if (!this.canPlay) {
            return;
        }
        this.canPlay = false;
        this.isPlaying = true;
        foreach (Menu menu in this.menus) {
            menu.HideMenu();
        }
        GameObject.Find("Score").GetComponent<Score>().ResetScore();
        GameObject.Find("Heart/HeartsCount").GetComponent<Text>().text = this.startHearts.ToString();
        this.level.Reset();
        this.level.StartLevelUp();
    }

    public void EndGame() {
        this.isPlaying = false;
        this.level.Pause();
        this.player.Die();
    }

    public void ShowScore() {
        Score score = GameObject.Find("Score").GetComponent<Score>();
        this.scoreMenuScore.text = score.GetScore().ToString();
        this.scoreMenuBest.text = score.GetHighestScore().ToString();
        this.scoreMenu.ShowMenu();
    }

    public void ShowAdOnDeath() {
        Advertisement.Show();
    }
}
