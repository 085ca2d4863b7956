/*
 * Runs a timed two-player match as a series of sets. StartGame resets both PlayerPanel scores and
 * starts the first set. Update drains the timer and shrinks the bar. When time runs out, EndSet
 * plays win/lose for the set, and RestartSet waits 3 seconds before starting another set or the
 * final result. Each set start raises GameEvents.OnSetStart, and the panels react by calling
 * GetNextQuestion through the static Instance that Awake assigns.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class GameController : MonoBehaviour {
    public const int inputNum = 3;

    public static GameController Instance;
    public float maxTime = 15;
    public float time = 0;
    public Image timeBar;
    public GameObject startButton;
    public GameObject title;
    public PlayerPanel bottomPlayer;
    public PlayerPanel topPlayer;
    public bool isGame;
    public int questionAmount = 2;
    public int maxWin = 50;
    private void Awake() {
        Instance = this;
    }
    private void Start() {
        AudioController.PlayMusic("mainMenu");
    }
    public void StartGame() {
        title.SetActive(false);
        // Each set's sequences contain questionAmount symbols, beginning at 2 here.
        questionAmount = 2;
        bottomPlayer.StartGame();
        topPlayer.StartGame();
        StartSet();
        AudioController.StopAll();
        AudioController.PlayMusic("Gameplay");
    }
    void StartSet() {
        isGame = true;
        time = maxTime;
        GameEvents.OnSetStart();
    }
    void Update() {
        if (isGame) {
            time -= Time.deltaTime;
            Vector2 bar = timeBar.GetComponent<RectTransform>().sizeDelta;
            // The bar width is the remaining fraction of 750; for example, 7.5 of 15 seconds left
            // gives 375.
            bar.x = (time / maxTime) * 750;
            timeBar.GetComponent<RectTransform>().sizeDelta = bar;
            if (time <= 0) {
                EndSet();
            }
        }
    }

    /// <summary>
    /// Scores are only reset in StartGame, so each set compares running totals, and a tie counts as
    /// a loss for both.
    /// </summary>
    void EndSet() {
        isGame = false;

        if (bottomPlayer.score > topPlayer.score) {
            bottomPlayer.SetWinLose(true);
            topPlayer.SetWinLose(false);
        }
        else if (bottomPlayer.score < topPlayer.score) {
            bottomPlayer.SetWinLose(false);
            topPlayer.SetWinLose(true);
        }
        else {
            bottomPlayer.SetWinLose(false);
            topPlayer.SetWinLose(false);
        }

        StartCoroutine(RestartSet());
    }

    IEnumerator RestartSet() {
        yield return new WaitForSeconds(3);
        // Starting from 2, the sets use 2, 3 and 4 symbols, and the increment to 5 ends the game
        // after the third set.
        questionAmount++;
        if (questionAmount < 5) {
            StartSet();
        }
        else {
            StartCoroutine(EndGame());
        }
    }

    /// <summary>
    /// After the result music, the title is shown again once 5 seconds have passed.
    /// </summary>
    IEnumerator EndGame() {
        if (bottomPlayer.score > topPlayer.score) {
            bottomPlayer.SetGameOver(true);
            topPlayer.SetGameOver(false);
        }
        else if (bottomPlayer.score < topPlayer.score) {
            bottomPlayer.SetGameOver(false);
            topPlayer.SetGameOver(true);
        }
        else {
            bottomPlayer.SetGameOver(false);
            topPlayer.SetGameOver(false);
        }

        AudioController.Stop("Gameplay");
        AudioController.PlayMusic("Result Score");

        yield return new WaitForSeconds(5);
        title.SetActive(true);

        AudioController.Stop("Result Score");
        AudioController.PlayMusic("mainMenu");
    }

    public List<int> GetNextQuestion() {
        List<int> list = new List<int>();
        for (int i = 0; i < questionAmount; i++) {
            // The integer Random.Range excludes its upper bound, so each value is 1 to inputNum (1
            // to 3).
            list.Add(1 + Random.Range(0, inputNum));
        }
        return list;
    }
}
