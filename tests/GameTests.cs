/*
 * Plays through quiz rounds, the help buttons, the menus, sound, camera dragging and the saved
 * game, one command at a time through Do. Several checks read the game's objects directly through
 * Program, such as the question text, the answer buttons and the camera, besides the screen text.
 * Answers that are drawn at random are handled by asking Right for the button that holds the right
 * one.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameTests : Play {

	[Fact]
	public void PlayLoadsMainSceneAndOpensMainMenu()
	{
		Begin();
		Assert.Contains("[play]", Program.Screen());
		Assert.Contains("== main menu ==", Do("play"));
	}

	[Fact]
	public void RightAnswerScoresAndGoesOnWrongAnswerEndsRoundWithHighscore()
	{
		Begin();
		Do("play");
		Do("quiz");
		// The question is kept so that the test can see a new one after the wait.
		string first = Program.questions.QuestionText.text;
		Assert.Contains("score: Punkte : 1", Do("answer " + Right()));
		// After a right answer the next question only shows once this wait is over.
		Do("wait 6");
		Assert.NotEqual(first, Program.questions.QuestionText.text);

		Do("answer " + (Right() + 1) % 4);
		string screen = Do("wait 3");
		Assert.Contains("== highscore menu ==", screen);
		Assert.Contains("Erreichte Punktzahl : 1", screen);
		// A saved highscore entry ends in ";" and the score, in the same form as
		// "638000000000000000;5" in ResetEmptiesTheSavedGame.
		Assert.EndsWith(";1", SaveState()["highscore"][0].Value);
	}

	[Fact]
	public void CountdownShowsSecondsAndRunningOutEndsRound()
	{
		Begin();
		Do("play");
		Do("quiz");
		Assert.Contains("seconds: 9", Do("wait 4"));
		// After 4 seconds the counter reads 9, and 11 more seconds run the time out, which ends
		// the round with score 0 and the fail sound.
		Assert.Contains("== highscore menu ==", Do("wait 11"));
		Assert.True(Program.audio.failSound.isPlaying);
		Assert.EndsWith(";0", SaveState()["highscore"][0].Value);
	}

	[Fact]
	public void HelpsWorkOnceARound()
	{
		Begin();
		Do("play");
		Do("quiz");
		int right = Right();
		Do("fifty");
		// After the fifty help only two buttons still take input, and one of them must hold the
		// right answer.
		int[] enabled = Enumerable.Range(0, 4).Where(i => Program.questions.buttons[i].interactable).ToArray();
		Assert.Equal(2, enabled.Length);
		Assert.Contains(right, enabled);

		Do("poll");
		Do("wait 3");
		// Each poll bar shows a share such as "40%" in its progress text, and the four shares must
		// add up to 100.
		int[] shares = Enumerable.Range(0, 4).Select(i => int.Parse(Program.questions.buttons[i].GetComponentInChildren<PubJoker>().progressText.text.TrimEnd('%'))).ToArray();
		Assert.Equal(100, shares.Sum());

		Do("switch");
		Assert.All(Enumerable.Range(0, 4), i => Assert.True(Program.questions.buttons[i].interactable));
		// Each help works once per round, so a second fifty prints a message instead of acting,
		// and the used poll and switch are shown as off.
		Assert.Contains("(no fifty button", Printed("fifty"));
		Assert.Contains("[poll] (off)", Program.Screen());
		Assert.Contains("[switch] (off)", Program.Screen());
	}

	[Fact]
	public void SwitchShowsAnotherQuestion()
	{
		Begin();
		Do("play");
		string before;
		int tries = 0;
		// The new question is drawn at random and may be the same one.
		do {
			// The round starts again on each try, so the switch help, which works once per round,
			// is available again.
			Program.game.StartGame();
			before = Program.questions.QuestionText.text;
			// The poll is started before the switch so that the check below can see its bars
			// cleared.
			Program.questions.JokerPublic();
			Do("switch");
		} while (before == Program.questions.QuestionText.text && ++tries < 20);
		Assert.NotEqual(before, Program.questions.QuestionText.text);
		// The poll's bars stop with the switch and leave the new question's answers blank.
		Assert.All(Program.questions.buttons.Take(4), b => Assert.Equal(string.Empty, b.GetComponentInChildren<PubJoker>().progressText.text));
	}

	[Fact]
	public void SoundGoesOffAndOn()
	{
		Begin();
		Do("play");
		// The sound button sets AudioListener.volume to 0 or 1 and changes its icon to match.
		Assert.Contains("sound off [sound] cyravia-sound-off-520x520", Do("sound"));
		Assert.Equal(0, AudioListener.volume);
		Assert.Contains("sound on [sound] cyravia-sound-on-520x520", Do("sound"));
		Assert.Equal(1, AudioListener.volume);
	}

	[Fact]
	public void MenusOpenAndToastHides()
	{
		Begin();
		Do("play");
		Assert.Contains("== highscore menu ==", Do("highscore"));
		Assert.Contains("Erreichte Punktzahl : 10", Do("testhighscore"));
		Do("close");
		Do("menu");
		Assert.Contains("== impressum menu ==", Do("impressum"));
		Do("close");
		Do("menu");
		Assert.Contains("== help menu ==", Do("help"));
		Program.menus.ShowToast("Gespeichert");
		// The toast is still shown after 2 seconds and has gone after 1 more.
		Assert.Contains("Toast: Gespeichert", Do("wait 2"));
		Assert.DoesNotContain("Toast", Do("wait 1"));
	}

	[Fact]
	public void ShopOpensItsAddress()
	{
		Begin();
		Do("play");
		// Printed captures the console, where opening an address is written.
		Assert.Contains("Opens http://www.shop.example/Wimmelbild.html", Printed("shop"));
	}

	[Fact]
	public void DragMovesCameraGlidesOnAndStopsAtTheEdge()
	{
		Begin();
		Do("play");
		Do("drag 300 0");
		// While the main menu is open a drag does not move the camera.
		Assert.Equal(0, Program.cam.transform.position.x);
		Do("close");
		Do("drag 300 0");
		// The finger's 300 pixels alone move the camera by 300 * 2 * 5 / 768 units; the glide adds to it.
		Assert.True(Program.cam.transform.position.x < -300 * 10 / 768f - 1);
		Do("drag -5000 -5000");
		Do("wait 2");
		// A drag far past the edge is held there: x stops at 20 - 5 * 1024 / 768, about 13.33, and
		// y stops at 5.
		Assert.Equal(20 - 5 * 1024 / 768f, Program.cam.transform.position.x, 3);
		Assert.Equal(5, Program.cam.transform.position.y, 3);
	}

	[Fact]
	public void FinishedParticleEffectRemovesItself()
	{
		Begin();
		Do("play");
		GameObject effect = Object.Instantiate(Program.game.unlockParticleSystem, new Vector3(), new Quaternion());
		Do("wait 1");
		// After 1 second the effect still exists and is drawn on the Foreground sorting layer; 2
		// seconds later it has removed itself.
		Assert.Contains(effect, Engine.objects);
		Assert.Equal("Foreground", effect.GetComponent<Renderer>().sortingLayerName);
		Do("wait 2");
		Assert.DoesNotContain(effect, Engine.objects);
	}

	[Fact]
	public void ResetEmptiesTheSavedGame()
	{
		// The save holds character 2 and one highscore entry, and reset must empty both arrays in
		// the file.
		Begin("MELDAVELGamestate", Saved("\"2\"", "\"638000000000000000;5\""));
		Assert.Contains("Unlocked characters of 4: 2", Do("play"));
		Do("reset");
		Assert.Equal(0, SaveState()["unlocked"].AsArray.Count);
		Assert.Equal(0, SaveState()["highscore"].AsArray.Count);
	}
}
