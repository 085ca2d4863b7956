/*
 * Drives the scene that Example.Build makes through the stub player loop and checks the menu,
 * scoring, stuns, the end of a set and game over. Each test gets a fresh scene from the field
 * initializer. The constructor then sends console output into a buffer, so the audio stub's
 * "sound:" lines can be asserted, and plays one frame so that every behaviour has woken before a
 * test calls it. Dispose deactivates and unparents the root, so its behaviours get no frames in
 * later tests.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameTests : IDisposable {
	readonly GameController game = Example.Build();
	readonly StringWriter output = new();

	public GameTests() {
		Console.SetOut(output);
		Example.Play(Example.frame);
	}

	public void Dispose() => GameObject.Destroy(game.gameObject);

	/// <summary>
	/// Clicks each unanswered image's own number, starting after the correctCount images already
	/// answered. It iterates over a copy because the list may change while answers are given.
	/// </summary>
	static void AnswerRow(PlayerPanel panel) {
		foreach (Image image in panel.questionImages.Skip(panel.correctCount).ToList()) {
			panel.OnAnswerClicked(int.Parse(image.name));
		}
	}

	[Fact]
	public void TitleAndCharactersMoveToTheMenuMusic() {
		Transform[] moving = { game.title.transform, game.topPlayer.animator.transform, game.bottomPlayer.animator.transform };
		float[] heights = moving.Select(transform => transform.localPosition.y).ToArray();
		Assert.Equal("mainMenu", AudioController.music);
		// 0.3 s is six frames of Example.frame.
		Example.Play(0.3f);
		Assert.All(moving.Zip(heights), moved => Assert.NotEqual(moved.Second, moved.First.localPosition.y));
	}

	[Fact]
	public void StartDealsTwoScrollsEach() {
		game.StartGame();
		Assert.False(game.title.activeSelf);
		foreach (PlayerPanel panel in new[] { game.bottomPlayer, game.topPlayer }) {
			Assert.Equal("0", panel.scoreText.text);
			Assert.Equal(2, panel.questionImages.Count);
			Assert.All(panel.questionImages, image => Assert.Equal(image.name, image.sprite.name));
		}
		Assert.Equal("Gameplay", AudioController.music);
	}

	[Fact]
	public void RightAnswerScoresTheRowLength() {
		// reported starts as BOTTOM, so the final assertion passes only if the event reports TOP.
		PlayerSide reported = PlayerSide.BOTTOM;
		GameEvents.QuestionCorrectHandler report = side => reported = side;
		GameEvents.onQuestionCorrect += report;
		game.StartGame();
		PlayerPanel top = game.topPlayer;
		Image first = top.questionImages[0];
		top.OnAnswerClicked(int.Parse(first.name));
		Assert.Equal(Color.green, first.color);
		AnswerRow(top);
		GameEvents.onQuestionCorrect -= report;
		// The row held two images, and the test expects a score of "2" once both are answered.
		Assert.Equal("2", top.scoreText.text);
		Assert.DoesNotContain(first, top.questionImages);
		Assert.True(top.effectHeartPrefab.activeSelf);
		Assert.Contains("sound: correct", output.ToString());
		Assert.Equal(PlayerSide.TOP, reported);
	}

	[Fact]
	public void WrongAnswerStunsThePortrait() {
		game.StartGame();
		PlayerPanel bottom = game.bottomPlayer;
		Image first = bottom.questionImages[0];
		bottom.OnAnswerClicked(int.Parse(first.name));
		// (n % inputNum) + 1 always names another button; with three buttons, 3 becomes 1 and 1
		// becomes 2.
		bottom.OnAnswerClicked(int.Parse(bottom.questionImages[1].name) % GameController.inputNum + 1);
		Assert.Equal(Color.white, first.color);
		Assert.False(bottom.buttonsParent.gameObject.activeSelf);
		Assert.Equal(Color.red, bottom.Portrait.color);
		// 0.55 s is eleven frames, after which the test expects the stun to be over.
		Example.Play(0.55f);
		Assert.Equal(Color.white, bottom.Portrait.color);
		Assert.DoesNotContain(first, bottom.questionImages);
		Assert.True(bottom.buttonsParent.gameObject.activeSelf);
	}

	[Fact]
	public void SetEndsWithTheLeaderWinning() {
		game.StartGame();
		AnswerRow(game.bottomPlayer);
		Example.Play(7.5f);
		// The test expects the bar at about half of its width of 750 after 7.5 s of the set.
		Assert.InRange(game.timeBar.GetComponent<RectTransform>().sizeDelta.x, 370, 380);
		// 15.1 s have passed in all, and the test expects the set to have ended with the leader
		// winning and one effect on the loser.
		Example.Play(7.6f);
		Assert.Equal("win", game.bottomPlayer.animator.lastTrigger);
		Assert.Equal("lose", game.topPlayer.animator.lastTrigger);
		Assert.Single(Example.Effects(game.topPlayer), effect => effect.activeSelf);
		// The test expects the next set to deal the bottom player a row of three images.
		Example.Play(3);
		Assert.Equal(3, game.bottomPlayer.questionImages.Count);
	}

	[Fact]
	public void GameOverShowsTheScoresThenTheTitle() {
		game.StartGame();
		AnswerRow(game.topPlayer);
		// The test expects the game to be over after 54.5 s of play.
		Example.Play(54.5f);
		Assert.True(game.topPlayer.winImage.activeInHierarchy);
		Assert.True(game.bottomPlayer.loseImage.activeInHierarchy);
		Assert.Equal("Score: 2", game.topPlayer.finalScoreText.text);
		Assert.Equal("Result Score", AudioController.music);
		Example.Play(5);
		Assert.True(game.title.activeSelf);
		Assert.Equal("mainMenu", AudioController.music);
	}

	[Fact]
	public void TieLosesTheSetAndTheGameForBoth() {
		PlayerPanel[] panels = { game.bottomPlayer, game.topPlayer };
		game.StartGame();
		// Neither player answers; 15.1 s and then 39.4 s add up to the same 54.5 s as the
		// game-over test.
		Example.Play(15.1f);
		Assert.All(panels, panel => Assert.Equal("lose", panel.animator.lastTrigger));
		Example.Play(39.4f);
		Assert.All(panels, panel => Assert.True(panel.loseImage.activeInHierarchy));
	}
}
