/*
 * Loads the quiz questions and character records from JSON, answers lookups and random question
 * picks, and loads and saves the player's persistent state. Every JSON read goes through InitData,
 * which prefers a file in the persistent Data folder and falls back to a bundled resource of the
 * same name. Start must run before any lookup, because it fills the question array, the per-level
 * lists and the character dictionary. GameState pairs typed fields with the JSON node that is
 * actually written to disk.
 */
using UnityEngine;
using System.Collections;
using System;
using System.IO;

using SimpleJSON;
using System.Collections.Generic;

public class DataController : MonoBehaviour
{


	/// <summary>
	/// Filled in JSON order; GetQuestion indexes by position in this array, not by question id.
	/// </summary>
	private MELDAVELQuestion[] questions;
	private Dictionary<string, MELDAVELCharacterInfo> characters;
	private bool isDataFolderAvailable;

	/// <summary>
	/// Questions already used in the current cycle; GetNewQuestion skips these and clears the list
	/// once it holds every question.
	/// </summary>
	private List<MELDAVELQuestion> answeredQuestions = new List<MELDAVELQuestion>();

	public ArrayList[] leveledQuestions = new ArrayList[4];

	public int questionSize
	{
		get
		{
			return questions.Length;
		}
		set
		{
			
		}
	}

	// Use this for initialization
	void Start ()
	{

		string jsonString = InitData("MELDAVELSaarschleifenSpielFragen", false);

		int iter = 0;

		JSONNode N = JSON.Parse(jsonString);

		string version = N["version"].Value;
		int numOfQuestions = N["questions"].AsArray.Count;
		questions = new MELDAVELQuestion[numOfQuestions];
		for (int level = 0; level < 4; level++) {
			leveledQuestions[level] = new ArrayList();
		}
		for (int i = 0; i < numOfQuestions; i++) {
			questions[i] = new MELDAVELQuestion();
			questions[i].question = N["questions"][i]["question"].Value.Split(';');
			string optionText = N["questions"][i]["answer"].Value;
			string[] options = new string[4];
			// Exactly four options are read. answerIndex marks the option equal to the answer text
			// and stays 0 if none matches.
			for(int op = 0; op < 4; op++)
			{
				options[op] = N["questions"][i]["options"][op];
				if(options[op].Equals(optionText))
				{
					questions[i].answerIndex = op;
				}
				iter++;
			}
			questions[i].answers = options;
			questions[i].unlockIndex = N["questions"][i]["unlocks"].AsInt;
			questions[i].id = N["questions"][i]["id"].AsInt;
			// JSON levels start at 1. Subtracting one and flooring at 0 maps levels 1 to 4 onto
			// slots 0 to 3, and a missing level lands in slot 0.
			int level = Mathf.Max(0, N["questions"][i]["level"].AsInt - 1);
			questions[i].level = level;
			leveledQuestions[level].Add(questions[i]);
		}

		int numOfCharacter = N["character"].AsArray.Count;
		characters = new Dictionary<string, MELDAVELCharacterInfo>();
		for(int ic = 0; ic < numOfCharacter; ic++)
		{
			string id = N["character"][ic]["id"];
			string title = N["character"][ic]["name"];
			string infoText = N["character"][ic]["info"];
			string imgPath = N["character"][ic]["image"];
			string homepage = N["character"][ic]["homepage"];
			string twitter= N["character"][ic]["twitter"];
			string facebook= N["character"][ic]["facebook"];
			var character = new MELDAVELCharacterInfo(int.Parse(id), title, infoText, imgPath, homepage, twitter, facebook);
			// Characters are keyed by their id string, and a repeated id makes Dictionary.Add
			// throw.
			characters.Add(id, character);
		}
	}

	public string InitData(string fileName, bool creatFile)
	{
		string jsonString = string.Empty;

		bool hasDataError = false;

		try
		{

			string fileNameJSON = fileName + ".json";

			// Any read failure, such as a missing file, is caught and switches to the bundled
			// resource.
			StreamReader sr = new StreamReader(Application.persistentDataPath + "/Data/" + fileNameJSON);
			jsonString = sr.ReadToEnd();
			sr.Close();

		}catch(Exception e)
		{
			e.ToString();
			hasDataError = true;
		}


		if(hasDataError)
		{
			TextAsset textAsset = Resources.Load("Data/" + fileName) as TextAsset;
			jsonString = textAsset.text;
			// Creates an empty file at the persistent path so that later saves have a folder and a
			// file to write into.
			if(creatFile)
			{
				CreateData(fileName + ".json");
			}
		}

		return jsonString;
	}

	private void CreateData(string fileName)
	{
		if(!isDataFolderAvailable)
		{
			Directory.CreateDirectory(Application.persistentDataPath + "/Data");
			isDataFolderAvailable = true;
		}

		if(isDataFolderAvailable)
		{
			FileStream fs = File.Create(Application.persistentDataPath + "/Data/" + fileName);

			fs.Close();
		}
	}

	public MELDAVELCharacterInfo GetCharacterInfo(int characterId)
	{
		// The check is against the count, but the lookup is by id string, so ids are expected to
		// run from 0 to Count-1. Out-of-range ids throw MissingComponentException.
		if(characterId < 0 || characterId >= characters.Count)
		{
			throw new MissingComponentException();
		}

		return characters[characterId + ""];
	}

	public int GetNumCharacter()
	{
		return characters.Count;
	}

	public MELDAVELQuestion GetQuestion(int questionId)
	{
		if(questionId < 0 || questionId >= questions.Length)
		{
			throw new MissingComponentException();
		}

		return questions[questionId];
	}

	public MELDAVELQuestion GetCharacterQuestion(int characterId)
	{
		// Picks uniformly among the questions whose unlockIndex equals the character id; at least
		// one such question is expected.
		List<MELDAVELQuestion> questionsForChar = new List<MELDAVELQuestion>();
		for (int i = 0; i < questions.Length; i++) {
			MELDAVELQuestion question = questions[i];
			if(question.unlockIndex == characterId)
			{
				questionsForChar.Add(question);
			}
		}

		System.Random r = new System.Random();
		int randomIndex = r.Next(0, questionsForChar.Count);
		return questionsForChar[randomIndex];
	}

	public MELDAVELQuestion GetNewQuestion()
	{
		// Once every question has been answered, the history resets and a new cycle starts.
		if(answeredQuestions.Count == questions.Length)
		{
			answeredQuestions = new List<MELDAVELQuestion>();
		}

		System.Random r = new System.Random();
		// Draws again until an unanswered question comes up. E.g. with 28 questions and 27
		// answered, each draw has a 1 in 28 chance.
		int randomIndex = r.Next(0, questions.Length);

		MELDAVELQuestion result = questions[randomIndex];
		while(answeredQuestions.Contains(result))
		{
			randomIndex = r.Next(0, questions.Length);
			result = questions[randomIndex];
		}

		return result;
	}

	public void QuestionAnswered(MELDAVELQuestion question)
	{
		if(!answeredQuestions.Contains (question))
		{
			answeredQuestions.Add(question);
		}
	}

	public class MELDAVELQuestion
	{
		public int level;
		public int id;
		public string[] question;
		public string[] answers;
		public int answerIndex;
		public int unlockIndex;

		public MELDAVELQuestion(){


		}

		/// <summary>
		/// Draws the four answers without replacement from a copy and tracks where the correct text
		/// lands; if option texts repeat, the last match wins.
		/// </summary>
		public void Shuffle()
		{
			ArrayList list = new ArrayList(answers);
			string text = answers[answerIndex];
			for(int i = 0; i < 4; i++)
			{
				int random = UnityEngine.Random.Range(0,list.Count);
				Debug.Log("Random " + list[random]);
				answers[i] = list[random] as string;
				list.RemoveAt(random);
				if(answers[i].Equals(text))
				{
					answerIndex = i;
				}
			}
			
		}
	}



	public class MELDAVELCharacterInfo
	{
		public int id;
		public string infoTitle;
		public string infoText;
		public string textureLink;
		public string homepage;
		public string twitter;
		public string facebook;

		public MELDAVELCharacterInfo(int id, string title, string infoText, string imgPath, string homepage, string twitter, string facebook)
		{
			this.id = id;
			this.infoTitle = title;
			this.infoText = infoText;
			this.textureLink = imgPath;
			this.twitter = twitter;
			this.facebook = facebook;
			this.homepage = homepage;
		}
	}


	public class GameState
	{
		/// <summary>
		/// The question ids answered correctly for each character; these are kept in memory only
		/// and are not written into N.
		/// </summary>
		public Dictionary<int, List<int>> answeredQuestions = new Dictionary<int, List<int>>();
		public string version;
		public ArrayList unlockedCharacter;
		public Dictionary<DateTime, int> highscore = new Dictionary<DateTime, int>();
		public bool soundMuted;
		public bool startMenuShown;

		public JSONNode N;

		public void Reset()
		{
			// Replaces unlocks, scores and N with defaults; answeredQuestions is left as it is.
			unlockedCharacter = new ArrayList();
			highscore = new Dictionary<DateTime, int>();
			soundMuted = true;
			startMenuShown = true;
			N = JSON.Parse ("{version : 0.2, game: MELDAVELSaarschleifenSpiel, unlocked: [], highscore: [] , sound : true, startmenu : true}");
		}

		public void AddUnlockedCharacter(int id)
		{
			unlockedCharacter.Add(id);
			// In SimpleJSON, index -1 appends, which keeps N's unlocked array in step with the
			// list.
			N["unlocked"][-1] = id + string.Empty;
		}

		public void AddHighscore(DateTime time, int score)
		{
			highscore.Add(time, score);
			// Each score is stored as ticks and score joined by a semicolon, the format that
			// loadGameState splits.
			N["highscore"][-1] = time.Ticks + ";" + score;
		}

		public override string ToString ()
		{
			// Only N is serialized, so changes made to the typed fields alone are not saved.
			return N.ToString();
		}

	}

	public GameState loadGameState()
	{



		// If there is no saved file, the bundled default is used and an empty file is created,
		// which the save below then fills.
		string jsonString = InitData("MELDAVELGamestate", true);

		JSONNode N = JSON.Parse(jsonString);

		ArrayList unlockedCharacter = new ArrayList();
		string version = N["version"].Value;
		for(int iUnlocks = N["unlocked"].AsArray.Count, u = 0; u < iUnlocks; u++)
		{
			unlockedCharacter.Add(N["unlocked"][u].AsInt);
		}

		Dictionary<DateTime, int> highscore = new Dictionary<DateTime, int>();
		for(int iHighscore = N["highscore"].AsArray.Count, h = 0; h < iHighscore; h++)
		{
			string[] item = N ["highscore"] [h].Value.Split(';');
			DateTime time = new DateTime(long.Parse(item[0]));
			int points = int.Parse (item [1]);
			highscore.Add (time, points);
		}
			
		bool soundMuted = N["sound"].AsBool;

		bool startMenuShown = N["startmenu"].AsBool;

		var result = new GameState();
		result.version = version;
		result.soundMuted = soundMuted;
		result.unlockedCharacter = unlockedCharacter;
		result.N = N;
		result.startMenuShown = startMenuShown;
		result.highscore = highscore;

		// Writes the state straight back, so the persistent file exists and matches what was
		// loaded.
		saveGameState(result);

		return result;
	}

	public void saveGameState(GameState state)
	{
		File.WriteAllText (Application.persistentDataPath + "/Data/MELDAVELGamestate.json", state.ToString());
	}


}
