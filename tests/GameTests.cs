/*
 * Plays the game by feeding typed commands to Program.Run and checking the lines printed to the
 * console, which is redirected into a buffer. The move lists build on each other: menu reaches the
 * start screen, stage enters Stage1, quiz answers all three seasons, and choice opens the
 * character select. Each test replays the list it needs, then adds its own moves. Checks match
 * whole printed lines such as "show parent/name", "sound clip", "text name: value" or "scene
 * name", plus the "name at x y" lines from where.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Plays the game through the start, as a player types it, and reads what the stand-in prints.
/// The stand-in's world is shared, so all tests stand in this one class and run one after another.
/// </summary>
public class GameTests {

	/// <summary>
	/// Sixteen seconds is 960 frames; the splash test reaches "scene StartScreen" within 15.1
	/// seconds.
	/// </summary>
	static readonly string[] menu = { "wait 16" };
	static readonly string[] stage = menu.Concat(new[] { "click startButton", "wait 1" }).ToArray();
	/// <summary>
	/// One wrong answer, then three right ones. Each right one is followed by a 2.5 second wait,
	/// because a click made before the next season appears is not scored.
	/// </summary>
	static readonly string[] quiz = stage.Concat(new[] { "click error", "click correct", "wait 2.5", "click correct", "wait 2.5", "click correct", "wait 1.5" }).ToArray();
	static readonly string[] choice = quiz.Append("click continueButton").ToArray();

	readonly StringWriter output = new StringWriter();

	/// <summary>
	/// xUnit makes a new instance for each test, so every test redirects the console again.
	/// Program.Start then reloads SplashScreen, which replaces Engine's object list and clears its
	/// coroutines.
	/// </summary>
	public GameTests(){
		Console.SetOut(output);
		Program.Start();
	}

	/// <summary>
	/// The lines printed while these moves were played.
	/// </summary>
	string[] Play(params string[] moves){
		// Clearing first means the result holds only this call's lines; anything printed earlier
		// is dropped.
		output.GetStringBuilder().Clear();
		foreach (var move in moves) {
			Program.Run(move);
		}
		// The text ends with a newline, so the last element is an empty string; Contains checks
		// are unaffected.
		return output.ToString().Split(Environment.NewLine);
	}

	/// <summary>
	/// The order of lines is not checked; each expected line must equal some printed line exactly.
	/// </summary>
	static void Saw(string[] lines, params string[] expected){
		foreach (var line in expected) {
			Assert.Contains(line, lines);
		}
	}

	[Fact]
	public void SplashShowsTheLogosAndThenLoadsTheMenu(){
		// 4.9 seconds is 294 frames, just short of when the logos appear; the next 12 frames pass
		// it.
		Assert.DoesNotContain("show logos", Play("wait 4.9"));
		Saw(Play("wait 0.2"), "show logos");
		Saw(Play("wait 10"), "show loadScreen", "scene StartScreen");
	}

	[Fact]
	public void MenuOpensTheCreditsAndComesBackAndStartsTheStage(){
		Play(menu);
		Saw(Play("click creditsButton"), "hide startButton", "hide creditsButton", "show creditsScreen", "show backButton", "sound creditsMusic");
		Saw(Play("click backButton"), "show startButton", "show creditsButton", "hide creditsScreen", "hide backButton", "sound mainMusic");
		Saw(Play("click startButton"), "hide startButton", "show loadScreen", "scene Stage1");
	}

	[Fact]
	public void QuizShowsEachSeasonOnceWithItsSoundThenCongratulates(){
		var lines = Play(quiz);
		// Substring(11) removes "show game1/". Sorting lets the check pass whatever order the
		// seasons came in.
		Assert.Equal(new[] { "Calor", "Chuva", "Neve" }, lines.Where(l => l.StartsWith("show game1/")).Select(l => l.Substring(11)).OrderBy(s => s));
		Assert.Equal(3, lines.Count(l => l == "show correct/feedBack"));
		// Once as the stage starts, then behind each of the two season swaps.
		Assert.Equal(3, lines.SkipWhile(l => l != "scene Stage1").Count(l => l == "show loadScreen"));
		Saw(lines, "sound snowSound", "sound sunSound", "sound rainSound", "show congratsScreen");
		foreach (var wear in new[] { "Neve/snowWear", "Calor/sunWear", "Chuva/rainWear", "menino/boyWear", "menina/girlWear" }) {
			Assert.Single(lines, "show " + wear);
		}
	}

	[Fact]
	public void SecondCorrectClickBeforeTheNextSeasonDoesNotScore(){
		// The second click comes before the next season, so it must not score again.
		var lines = Play(stage.Concat(new[] { "click correct", "click correct" }).ToArray());
		Assert.Single(lines, "sound correctSound");
		Assert.DoesNotContain("show congratsScreen", Play("wait 2.5", "click correct", "wait 3"));
	}

	[Theory]
	[InlineData("boyButton", "menino", "boyEnd")]
	[InlineData("girlButton", "menina", "girlEnd")]
	public void ContinueShowsTheChoiceAndEachButtonItsCharacter(string button, string character, string end){
		Saw(Play(choice), "hide game1", "hide congratsScreen", "show game2", "show selectScreen");
		Saw(Play("click " + button), "show game2/" + character, "show endScreen/" + end, "hide selectScreen");
	}

	[Theory]
	[InlineData("boyButton", "menino/nico", "menina/girl")]
	[InlineData("girlButton", "menina/girl", "menino/nico")]
	public void GarmentsSnapOnlyInOrderAndTheUnderwearSwapsOnlyItsOwnPicture(string button, string picture, string otherPicture){
		Play(choice.Append("click " + button).ToArray());
		var lines = Play("drag Bermuda BermudaTarget", "where Bermuda");
		// The garment at index 1 of the column has its home at y = 3 - 1.5 * 1 = 1.5, so a refused
		// drop sends Bermuda back to -5.5 1.5.
		Saw(lines, "1", "Bermuda at -5.5 1.5");
		Assert.DoesNotContain("sound correctSound", lines);
		lines = Play("drag Cueca CuecaTarget", "where Cueca", "drag Bermuda BermudaTarget");
		Saw(lines, "hide " + picture + "1", "show " + picture + "2", "Cueca at 0 3", "5");
		Assert.Equal(2, lines.Count(l => l.StartsWith("show ") && l.EndsWith("/result")));
		Assert.DoesNotContain(lines, l => l.Contains(otherPicture));
	}

	[Fact]
	public void OutOfOrderDropCountsOneErrorAndLeavesTheScore(){
		Play(choice.Append("click boyButton").ToArray());
		var lines = Play("drag Camisa CamisaTarget");
		Assert.Single(lines, "1");
		Assert.DoesNotContain("2", lines);
		Saw(Play("drag Cueca CuecaTarget"), "4");
	}

	[Fact]
	public void WrongSpotShowsTheResetButtonAndASnappedGarmentStaysUntilReset(){
		Play(choice.Append("click boyButton").ToArray());
		var lines = Play("drag Cueca errorTarget");
		Saw(lines, "1");
		Assert.Contains(lines, l => l.StartsWith("show errorTarget") && l.EndsWith("/result"));
		Assert.Contains(lines, l => l.StartsWith("show menino/btReset"));
		// A garment that has snapped stays at its target, 0 3, even when it is dragged onto
		// errorTarget.
		Saw(Play("drag Cueca CuecaTarget", "drag Cueca errorTarget", "wait 1", "where Cueca"), "Cueca at 0 3");
		lines = Play("click btReset", "wait 1", "where Cueca");
		Saw(lines, "hide menino/drop", "Cueca at -5.5 3");
		Assert.Contains(lines, l => l.StartsWith("hide menino/btReset"));
		Assert.Contains(lines, l => l.StartsWith("hide CuecaTarget") && l.EndsWith("/result"));
		// The reset takes back the point Cueca scored, so it snaps again.
		Saw(Play("drag Cueca CuecaTarget", "where Cueca"), "4", "Cueca at 0 3");
	}

	[Fact]
	public void EightPointsShowTheScoresAndTheTrophy(){
		Play(choice.Append("click boyButton").ToArray());
		// Two early drops (Bermuda and Meias) and five drops in order. With the quiz's one error
		// and three right answers, this gives errorTxt 1, correctTxt 3, errorTxt2 2 and
		// correctTxt2 5.
		var lines = Play("drag Bermuda BermudaTarget", "drag Meias MeiasTarget", "drag Cueca CuecaTarget", "drag Bermuda BermudaTarget", "drag Camisa CamisaTarget", "drag Meias MeiasTarget", "drag Tenis TenisTarget", "wait 1");
		Saw(lines, "hide exitButton", "sound congratsSound", "show endScreen", "text correctTxt: 3", "text errorTxt: 1", "text correctTxt2: 5", "text errorTxt2: 2", "show trophyButton");
		Saw(Play("click trophyButton"), "show trophyScreen", "show backButton", "hide endScreen");
		Saw(Play("click backButton"), "hide trophyScreen", "show endScreen");
		Saw(Play("click playAgainButton"), "show loadScreen", "scene StartScreen");
	}

	[Fact]
	public void ExitAsksFirstAndCloseGoesBackToTheMenu(){
		Play(stage);
		Saw(Play("click exitButton"), "show exitScreen", "hide exitButton");
		Saw(Play("click resumeButton"), "hide exitScreen", "show exitButton");
		Saw(Play("click exitButton", "click closeButton"), "show loadScreen", "scene StartScreen");
	}

	[Fact]
	public void HudPinsTheExitButtonToTheTopRightCorner(){
		Play(stage);
		// At 1000 by 500 each pixel is 10 / 500 = 0.02 units, so the top-right corner is at 10 5.
		// The button sits 0.75 in from the right edge and 0.55 down from the top.
		Saw(Play("screen 1000 500", "where exitButton"), "exitButton at 9.25 4.45");
	}
}
