// One test a job the game offers, played through host/'s scenes and taps, then the rules that the
// jobs rest on. Pairs are found by the icon each card's material holds.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine's state is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Drives the game through the host as a player would: each test gets a fresh menu scene with
/// English as the language, empty PlayerPrefs and every change line recorded in heard, since the
/// constructor resets all of these before starting the host. A test taps buttons by name or cards
/// by board position, and each tap also runs 1.5 s of game time so that animation events have
/// fired. It then checks texts, animator parameters, PlayerPrefs, the loaded level and the lines
/// heard. Pairs are found by grouping the cards by the icon their material holds.
/// </summary>
public class GameTests {
	/// <summary>
	/// Every change line told since the constructor, in order; tests clear it to check only what a
	/// later step causes.
	/// </summary>
	readonly List<string> heard = new List<string>();

	/// <summary>
	/// LANG is read each time the system language is asked for, so it is set before the scene
	/// wakes.
	/// </summary>
	public GameTests(){
		System.Environment.SetEnvironmentVariable("LANG", "en_US.UTF-8");
		PlayerPrefs.DeleteAll();
		// Set before Start so that even the first scene load is heard.
		SceneManager.changed = (g, what) => heard.Add(what);
		Host.Start();
	}

	static void Tap(string what){
		Assert.True(Host.Tap(what), what);
	}

	static void Tap(Card card){
		Tap(card.pos.ToString());
	}

	/// <summary>
	/// Inactive objects are skipped, so the card prefab under its hidden holder is left out;
	/// sorting by pos makes index k the card at position k.
	/// </summary>
	static Card[] Cards(){
		return Object.FindObjectsOfType<Card>().OrderBy(c => c.pos).ToArray();
	}

	static string Icon(Card card){
		return card.GetComponent<SpriteRenderer>().material.GetTexture("_Logo").name;
	}

	static Card[][] Pairs(){
		return Cards().GroupBy(Icon).Select(p => p.ToArray()).ToArray();
	}

	/// <summary>
	/// Each pair's two cards are tapped in turn, so an 8-card board is won in 4 moves.
	/// </summary>
	static void WinBoard(){
		foreach (Card[] pair in Pairs()){
			Tap(pair[0]);
			Tap(pair[1]);
		}
	}

	/// <summary>
	/// Find only sees active objects, so the named object must be shown.
	/// </summary>
	static string Text(string name){
		return GameObject.Find(name).GetComponent<TextMesh>().text;
	}

	static int State(string name, string parameter){
		return GameObject.Find(name).GetComponent<Animator>().GetInteger(parameter);
	}

	static string[] Sprites(){
		return Camera.main.GetComponent<Menu>().botones.Select(b => b.GetComponent<SpriteRenderer>().sprite.name).ToArray();
	}

	static float Scroll(){
		return GameObject.Find("back").GetComponent<MeshRenderer>().material.GetFloat("_mueve");
	}

	[Fact]
	public void MenuOpensWithSoundOnAndCarriesItsScrollIntoTheGame(){
		// The holder of the Spanish sprites is no longer found once the menu runs.
		Assert.Null(GameObject.Find("temporales"));
		Assert.True(AppServices.sonido);
		Assert.Equal(0, State("sound", "estado"));
		float menu = Scroll();
		Assert.True(menu > 0);
		Tap("play");
		Assert.True(Scroll() > menu);
	}

	[Fact]
	public void PlayStartsLevelModeThatKeepsItsBoardUntilWonThenRises(){
		Tap("play");
		Assert.Equal(1, Application.loadedLevel);
		Assert.Equal(-1, AppServices.typo);
		Assert.Equal("Level: 1", Text("level"));
		Assert.Null(GameObject.Find("reload"));
		int typo = PlayerPrefs.GetInt("typo");
		int count = Cards().Length;
		Tap("home");
		Assert.Equal(0, Application.loadedLevel);
		Tap("play");
		Assert.Equal(typo, PlayerPrefs.GetInt("typo"));
		Assert.Equal(count, Cards().Length);
		WinBoard();
		Assert.Equal(2, PlayerPrefs.GetInt("nivel"));
		Assert.Equal(-1, PlayerPrefs.GetInt("typo"));
		// Cleared so that the load check sees only the load caused by next.
		heard.Clear();
		Tap("next");
		Assert.Contains("scene 1 loaded", heard);
		Assert.Equal("Level: 2", Text("level"));
	}

	[Fact]
	public void BoardMenuOpensGoesBackAndStartsTheChosenBoard(){
		Tap("boards");
		Assert.Equal(1, State("Opciones", "stado"));
		Tap("return");
		Assert.Equal(0, State("Opciones", "stado"));
		Assert.Equal(0, Application.loadedLevel);
		Tap("cards54");
		Assert.Equal(1, Application.loadedLevel);
		Assert.Equal(54, Cards().Length);
	}

	[Fact]
	public void SoundOffIsStoredAndSilencesEverySound(){
		Tap("sound");
		Assert.False(AppServices.sonido);
		Assert.Equal(1, PlayerPrefs.GetInt("sonido"));
		// Restarting keeps PlayerPrefs in memory, so the stored sonido of 1 is read back.
		Host.Start();
		Assert.False(AppServices.sonido);
		Assert.Equal(1, State("sound", "estado"));
		heard.Clear();
		Tap("cards8");
		Card[][] pairs = Pairs();
		// Two cards of different pairs make a miss, which would sound fail with sound on.
		Tap(pairs[0][0]);
		Tap(pairs[1][0]);
		WinBoard();
		Assert.DoesNotContain(heard, l => l.StartsWith("sound: "));
		Tap("sound");
		Assert.True(AppServices.sonido);
		Tap("home");
		Assert.Contains("sound: click", heard);
	}

	[Fact]
	public void StoreButtonSwapsTheBarForTheStorePanelAndBack(){
		Tap("store");
		Assert.Null(GameObject.Find("barra1"));
		Assert.NotNull(GameObject.Find("bStore"));
		Tap("buy");
		Tap("restore");
		Tap("store");
		Assert.NotNull(GameObject.Find("barra1"));
		Assert.Null(GameObject.Find("bStore"));
	}

	[Fact]
	public void AboutAndRateCallTheActivity(){
		Tap("about");
		Tap("rate");
		Tap("leaderboard");
		Tap("share");
		// Only about and rate reach the activity, in that order; leaderboard and share add no
		// activity line.
		Assert.Equal(new[] { "activity interact(0)", "activity interact(1)" }, heard.Where(l => l.StartsWith("activity")));
	}

	[Fact]
	public void ChosenBoardLaysShuffledDistinctPairsFaceDown(){
		Tap("cards16");
		Card[] cards = Cards();
		Assert.Equal(16, cards.Length);
		Assert.Equal(8, Pairs().Count(p => p.Length == 2));
		// Icons load as "icon/N", and N must lie in 0 to 399.
		Assert.All(cards, c => Assert.InRange(int.Parse(Icon(c).Substring("icon/".Length)), 0, 399));
		Assert.All(cards, c => Assert.Equal("hidden", Host.Face(c)));
		// At least one neighbouring pair of positions holds different icons, so the board is not
		// laid out pair by pair.
		Assert.Contains(Enumerable.Range(0, 8), k => Icon(cards[2 * k]) != Icon(cards[2 * k + 1]));
		Assert.Equal(16, cards.Select(c => (c.transform.position.x, c.transform.position.y)).Distinct().Count());
		Assert.Null(GameObject.Find("level"));
		Assert.Null(GameObject.Find("next"));
		Assert.NotNull(GameObject.Find("reload"));
	}

	[Fact]
	public void APairStaysAMissTurnsBackAndPlayGoesOn(){
		Tap("cards8");
		Card[][] pairs = Pairs();
		Tap(pairs[0][0]);
		Assert.Equal(Icon(pairs[0][0]), Host.Face(pairs[0][0]));
		// Tapping the face-up card again counts no move.
		Tap(pairs[0][0]);
		Assert.Equal("Mov: 0", Text("score"));
		Tap(pairs[0][1]);
		Assert.Equal("Mov: 1", Text("score"));
		Assert.All(pairs[0], c => Assert.Equal("matched", Host.Face(c)));
		Assert.Contains("sound: match", heard);
		Tap(pairs[1][0]);
		Tap(pairs[2][0]);
		Assert.Equal("Mov: 2", Text("score"));
		Assert.Equal("hidden", Host.Face(pairs[1][0]));
		Assert.Equal("hidden", Host.Face(pairs[2][0]));
		Assert.Contains("sound: fail", heard);
		// A matched card takes no part in a turn, so only the pairs[2] match raises the count from
		// 2 to 3.
		Tap(pairs[0][0]);
		Tap(pairs[2][0]);
		Tap(pairs[2][1]);
		Assert.Equal("Mov: 3", Text("score"));
		Assert.All(pairs[2], c => Assert.Equal("matched", Host.Face(c)));
	}

	[Fact]
	public void WinShowsTheBestAndYourMovesAndKeepsOnlyALowerRecord(){
		Tap("cards8");
		WinBoard();
		Assert.Contains("sound: win", heard);
		Assert.Equal(1, State("win", "estado"));
		Assert.Equal("The Best: 9999", Text("alto"));
		Assert.Equal("You: 4", Text("movimientos"));
		Assert.Equal(4, PlayerPrefs.GetInt("M11"));
		Assert.NotNull(GameObject.Find("star"));
		// An equal score on the second win keeps the record of 4 and shows no star.
		Tap("reload");
		WinBoard();
		Assert.Equal("The Best: 4", Text("alto"));
		Assert.Null(GameObject.Find("star"));
		Assert.Equal(4, PlayerPrefs.GetInt("M11"));
	}

	[Fact]
	public void HomeAndTheWinPanelsMenuGoBackToTheMenu(){
		Tap("cards8");
		Tap("home");
		Assert.Equal(0, Application.loadedLevel);
		Tap("cards8");
		WinBoard();
		Tap("share");
		Tap("menu");
		Assert.Equal(0, Application.loadedLevel);
	}

	[Fact]
	public void SpanishSwapsTheMenuSpritesAndTheWinTexts(){
		string[] english = Sprites();
		System.Environment.SetEnvironmentVariable("LANG", "es_ES.UTF-8");
		Host.Start();
		// Spanish sprites carry a trailing 0, except share and sound at indexes 3 and 6, which
		// have no Spanish holder.
		Assert.Equal(english.Select((s, i) => i == 3 || i == 6 ? s : s + "0"), Sprites());
		Tap("cards8");
		WinBoard();
		Assert.Equal("El Record: 9999", Text("alto"));
		Assert.Equal("Tu: 4", Text("movimientos"));
	}
}
