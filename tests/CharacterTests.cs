/*
 * Tests for unlocking characters and browsing their info pages, driven through the Play base
 * class: each test starts the game in a fresh save folder, sends text commands through Do and
 * checks the screen text it returns. Some tests also check the saved game file and the console
 * output.
 */
using Xunit;

public class CharacterTests : Play {

	[Fact]
	public void RightAnswerUnlocksTappedCharacterForGood()
	{
		Begin();
		Do("play");
		Do("close");
		// Tapping character 2 while it is locked opens the question screen, which the screen text
		// heads as the game menu.
		Assert.Contains("== game menu ==", Do("tap 2"));
		Do("answer " + Right());
		string screen = Do("wait 3");
		// One right answer is not enough; the character's other question, drawn at random, unlocks it.
		Assert.Contains("Unlocked characters of 4: \n", screen);
		// This loop allows at most 20 more rounds, so the test ends even if the unlock never
		// comes.
		for (int tries = 0; tries < 20 && !screen.Contains("Unlocked characters of 4: 2"); tries++) {
			Do("answer " + Right());
			screen = Do("wait 3");
		}
		Assert.Contains("Unlocked characters of 4: 2", screen);
		Assert.True(Program.audio.characterSound.isPlaying);
		Assert.Equal(2, SaveState()["unlocked"][0].AsInt);

		// Starting again in the same folder shows the unlock as read back from the save file
		// rather than from memory.
		Program.Start();
		Assert.Contains("Unlocked characters of 4: 2", Do("play"));
	}

	[Fact]
	public void WrongAnswerLeavesCharacterLocked()
	{
		Begin();
		Do("play");
		Do("close");
		Do("tap 2");
		// This picks the button after the right one, wrapping at four, so right answer 3 gives 0.
		Do("answer " + (Right() + 1) % 4);
		string screen = Do("wait 5");
		Assert.Contains("== quick menu ==", screen);
		Assert.Contains("Unlocked characters of 4: \n", screen);
	}

	[Fact]
	public void InfoPageShowsUnlockedCharactersWithTheirLinks()
	{
		// Characters 0, 1 and 3 are unlocked, so paging with next is expected to skip the locked
		// character 2.
		Begin("MELDAVELGamestate", Saved("\"0\", \"1\", \"3\""));
		Do("play");
		Do("close");
		string screen = Do("tap 1");
		Assert.Contains("title: Der Ranger vom Baumwipfelpfad", screen);
		Assert.Contains("text: Der Baumwipfelpfad Saarschleife", screen);
		Assert.Contains("image ranger", screen);
		Assert.Contains("[homepage]", screen);
		Assert.Contains("[twitter]", screen);
		// The first page expects no scrollbar and the third page does, so both checks rest on how
		// tall each character's text makes its RectTransform.
		Assert.DoesNotContain("scrollbar", screen);

		screen = Do("next");
		Assert.Contains("title: Die Burgfrau von Montclair", screen);
		Assert.Contains("[facebook]", screen);
		Assert.DoesNotContain("[homepage]", screen);
		Assert.DoesNotContain("[twitter]", screen);
		screen = Do("next");
		Assert.Contains("title: Die Wanderin an der Cloef", screen);
		Assert.Contains("scrollbar", screen);
		Assert.Contains("title: Die Burgfrau von Montclair", Do("previous"));
		// The page shown here is the Montclair one, so the captured output is that character's
		// facebook address.
		Assert.Contains("Opens https://facebook.example/montclair", Printed("facebook"));
	}

	[Fact]
	public void DragEndingOnCharacterIsNoTap()
	{
		Begin("MELDAVELGamestate", Saved("\"1\""));
		Do("play");
		Do("close");
		// A drag whose end lies on the character must not count as a tap, while the plain tap
		// after it still opens the info menu.
		Assert.DoesNotContain("info menu", Do("drag 300 0 1"));
		Assert.Contains("== info menu ==", Do("tap 1"));
	}
}
