/*
 * Checks how question and character data load and how the game state is saved, reading the files
 * that Play writes into a fresh save folder. The bundled resource is parsed separately here, so
 * that the loaded questions can be compared with the raw file.
 */
using System;
using System.Collections;
using SimpleJSON;
using UnityEngine;
using Xunit;

public class DataTests : Play {

	[Fact]
	public void BundledQuestionsAndCharactersLoad()
	{
		Begin();
		Do("play");
		DataController data = Program.game.dataController;
		JSONNode bundled = JSON.Parse(Resources.Load<TextAsset>("Data/MELDAVELSaarschleifenSpielFragen").text);
		Assert.Equal(8, data.questionSize);
		for (int i = 0; i < data.questionSize; i++)
		{
			DataController.MELDAVELQuestion question = data.GetQuestion(i);
			// The file gives the answer as text, and the loaded question must hold that text at
			// its answerIndex.
			Assert.Equal(bundled["questions"][i]["answer"].Value, question.answers[question.answerIndex]);
		}
		Assert.Equal(4, data.GetNumCharacter());
		Assert.Equal("Der Kapitän auf der Saar", data.GetCharacterInfo(2).infoTitle);
		Assert.Null(data.GetCharacterInfo(2).twitter);
	}

	[Fact]
	public void QuestionsFileInTheSaveFolderReplacesTheBundledOne()
	{
		// Begin writes this text as MELDAVELSaarschleifenSpielFragen.json into the save folder's
		// Data, where it takes the place of the bundled questions.
		Begin("MELDAVELSaarschleifenSpielFragen", "{\"version\": \"2\", \"questions\": [{\"id\": 0, \"question\": \"Eins?\", "
			+ "\"options\": [\"a\", \"b\", \"c\", \"d\"], \"answer\": \"c\", \"unlocks\": 0, \"level\": 1}], "
			+ "\"character\": [{\"id\": 0, \"name\": \"Testfigur\", \"info\": \"Text\", \"image\": \"Characters/ranger\"}]}");
		Do("play");
		DataController data = Program.game.dataController;
		Assert.Equal(1, data.questionSize);
		// The answer "c" is third among the options a, b, c, d, so its index is 2.
		Assert.Equal(2, data.GetQuestion(0).answerIndex);
		Assert.Equal("Testfigur", data.GetCharacterInfo(0).infoTitle);
	}

	[Fact]
	public void GameStateIsCreatedAndComesBackAsSaved()
	{
		Begin();
		Do("play");
		Assert.True(System.IO.File.Exists(SaveFile));
		DataController data = Program.game.dataController;
		DataController.GameState state = data.loadGameState();
		// A fixed time is used because the highscore dictionary is keyed by it, and the lookup
		// after loading needs the same key.
		var time = new DateTime(2026, 12, 1, 10, 0, 0);
		state.AddUnlockedCharacter(3);
		state.AddHighscore(time, 7);
		data.saveGameState(state);

		DataController.GameState loaded = data.loadGameState();
		Assert.Equal(new ArrayList { 3 }, loaded.unlockedCharacter);
		Assert.Equal(7, loaded.highscore[time]);
		// This flag also reads true after the round trip, although the test never sets it.
		Assert.True(loaded.startMenuShown);
	}
}
