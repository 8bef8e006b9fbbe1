using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine is one static world, as in Unity, so the runs take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test plays the player's own scenes with timed input and reads what it prints.</summary>
public class GameTests
{
    // On the selection screen (1920x1080, y up): the arrows and the easy and hard buttons.
    const string RightArrow = "click 1800 540", LeftArrow = "click 100 540", Easy = "click 672 216", Hard = "click 1248 216";
    // The retry button of the results panel.
    const string Retry = "click 860 490";

    static List<string> Play(int level, params string[] input)
    {
        List<string> lines = new List<string>();
        Player.Play(level, string.Join("\n", input), lines.Add);
        return lines;
    }

    static double Time(string line) => double.Parse(line.Split(' ')[0], CultureInfo.InvariantCulture);

    /// <summary>The time of the first line that shows exactly this.</summary>
    static double When(List<string> lines, string shown) => Time(lines.First(line => line.EndsWith(" " + shown)));

    /// <summary>The (time, value) of every line about what, optionally within [from, to).</summary>
    static List<(double time, string value)> Shown(List<string> lines, string what, double from = 0, double to = 1e9) =>
        lines.Where(line => line.Contains(" " + what + ": ")).Select(line => (Time(line), line.Substring(line.IndexOf(": ") + 2)))
            .Where(s => s.Item1 >= from && s.Item1 < to).ToList();

    static string[] Values(List<string> lines, string what) => Shown(lines, what).Select(s => s.value).ToArray();

    static string At(double seconds, string input) => seconds.ToString("0.###", CultureInfo.InvariantCulture) + " " + input;

    static bool ShownAt(List<string> lines, double time, string shown) => lines.Contains(time.ToString("0.00", CultureInfo.InvariantCulture) + " " + shown);

    [Fact]
    public void ArrowsMoveTheCarouselToTheNextAndPreviousSongWrappingAtBothEndsAndStopAtTheCentre()
    {
        List<string> lines = Play(0, "0.5 " + RightArrow, "1.5 " + LeftArrow, "2.5 " + LeftArrow, "3.5 " + RightArrow, "5 quit");

        Assert.Equal(new[] { "AttackTitan", "CrossingField", "AttackTitan", "RhythmGame", "AttackTitan" }, Values(lines, "songtext"));
        Assert.Equal(new[] { "AttackTitan cover", "CrossingField cover", "AttackTitan cover", "RhythmGame cover", "AttackTitan cover" }, Values(lines, "quad"));
        Assert.Equal(new[] { "playing CrossingField", "playing AttackTitan", "playing RhythmGame", "playing AttackTitan" }, Values(lines, "main audio"));
        Assert.Equal(new[] { "3", "4", "3", "5", "3" }, Values(lines, "easytext"));
        Assert.Equal(new[] { "7", "8", "7", "9", "7" }, Values(lines, "hardtext"));
        GameObject quad = Engine.Objects.Single(o => o.name == "quad");
        Assert.Equal(0, quad.transform.position.x);
        Assert.Equal(0, quad.rigidbody2D.velocity.x);
    }

    [Fact]
    public void HoverGrowsADifficultyButtonAndAClickSetsSpeedAndLoadsThatChartThreeSecondsLater()
    {
        List<string> lines = Play(0, "0.5 move 672 216", "1 move 0 0", "1.5 " + Hard, "5 quit");

        Assert.Equal(new[] { "0.15 0.1", "0.165 0.11", "0.15 0.1" }, Values(lines, "easy scale"));
        Assert.Equal(new[] { "0.15 0.1", "0.165 0.11" }, Values(lines, "hard scale"));
        Assert.Equal(10, PlayerPrefs.GetInt("speed"));
        Assert.InRange(When(lines, "level: 3"), 4.5, 4.52);

        lines = Play(0, "0.5 " + RightArrow, "1.5 " + Easy, "5 quit");
        Assert.InRange(When(lines, "level: 4"), 4.5, 4.52);
    }

    [Fact]
    public void TheSelectionFadesInAfterItLoadsAndOutBeforeTheChartLoadsWhichFadesIn()
    {
        List<string> lines = Play(0, "2.5 " + Easy, "8 quit");
        double load = When(lines, "level: 2");

        string[] fadeIn = Shown(lines, "overlay", 0, 2.5).Select(s => s.value).ToArray();
        string[] fadeOut = Shown(lines, "overlay", 2.5, load).Select(s => s.value).ToArray();
        string[] chart = Shown(lines, "overlay", load).Select(s => s.value).ToArray();
        Assert.Equal(new[] { "1.0", "0.9", "0.8", "0.7", "0.6", "0.5", "0.4", "0.3", "0.2", "0.1", "0.0" }, fadeIn);
        Assert.Equal(new[] { "0.1", "0.2", "0.3", "0.4", "0.5", "0.6", "0.7", "0.8", "0.9", "1.0" }, fadeOut);
        Assert.Equal(fadeIn, chart);
    }

    // Each chart's build index and its first blue note's chart time.
    public static TheoryData<int, double> Charts => new TheoryData<int, double>
    {
        { 2, 6.003383 }, { 3, 6.069637 }, { 4, 5.892424 }, { 5, 5.837939 }, { 6, 6.236144 }, { 7, 6.2327647 },
        { 8, 6.857008 }, { 9, 5.854544 }, { 11, 5.854544 }, { 12, 5.724341 }, { 13, 5.710279 }, { 14, 6.4011 },
        { 15, 6.37171 }, { 16, 6.857008 },
    };

    [Theory]
    [MemberData(nameof(Charts))]
    public void AChartGradesAPressAtThePerfectPointMissesANoteLeftAloneAndEndsOnTheResultsPanel(int level, double firstBlue)
    {
        List<string> lines = Play(level, At(firstBlue + 0.02, "left"), "156 " + Retry, "156.1 quit");

        double perfect = When(lines, "hittext: Perfect");
        Assert.True(ShownAt(lines, perfect, "sound: hit"));
        Assert.Equal(new[] { "0", "100" }, Values(lines, "ScoreTxt"));
        Assert.Equal("1COMBO", Values(lines, "combotxt")[1]);
        double miss = When(lines, "hittext: Miss");
        Assert.True(miss > perfect);
        Assert.Equal("0COMBO", Values(lines, "combotxt")[2]);
        Assert.True(ShownAt(lines, miss, "backquad: back3"));
        double end = When(lines, "gui: box 810,465 300x150 CLEAR! \\n Score: \\n 100; button 810,565 100x50 重新挑战");
        Assert.Equal("back2", Shown(lines, "backquad", end).Last().value);
        Assert.Equal(end, When(lines, "main audio: stopped"));
        Assert.Equal(156, When(lines, "level: 1"));
    }

    [Theory]
    [MemberData(nameof(Charts))]
    public void AChartGradesEarlyAndLatePressesAsGoodMuchEarlierAsBadAndAPressInTheOtherLaneAsMiss(int level, double firstBlue)
    {
        foreach ((double offset, string key, string grade, string score) in new[]
            { (-0.05, "left", "Good", "50"), (0.09, "left", "Good", "50"), (-0.3, "left", "Bad", "0"), (0.02, "right", "Miss", "0") })
        {
            List<string> lines = Play(level, At(firstBlue + offset, key), At(firstBlue + 0.5, "quit"));
            double graded = When(lines, "hittext: " + grade);
            Assert.InRange(graded, firstBlue + offset - 0.01, firstBlue + offset + 0.03);
            Assert.Equal(new[] { "0", score }.Distinct(), Values(lines, "ScoreTxt"));
            Assert.Equal(new[] { "0COMBO" }, Values(lines, "combotxt"));
            Assert.Equal(grade != "Good", ShownAt(lines, graded, "backquad: back3"));
        }
    }

    // Two charts of well-spaced blue notes at 6.857008, 10.10407, 12.22461, 14.54394, 15.90241 and
    // 19.05102, with no red note before 23.7.
    [Theory]
    [InlineData(8)]
    [InlineData(16)]
    public void PerfectsBuildTheComboOtherGradesResetItAndTheJudgementClearsAfterOneSecond(int level)
    {
        List<string> lines = Play(level, "6.877 left", "10.124 left", "12.31 left", "14.564 right", "18.751 left", "20 quit");

        Assert.Equal(new[] { "Perfect", "", "Perfect", "", "Good", "", "Miss", "", "Miss", "", "Bad", "" }, Values(lines, "hittext"));
        Assert.Equal(new[] { "0", "100", "200", "250" }, Values(lines, "ScoreTxt"));
        Assert.Equal(new[] { "0COMBO", "1COMBO", "2COMBO", "0COMBO" }, Values(lines, "combotxt"));
        Assert.InRange(When(lines, "hittext: ") - When(lines, "hittext: Perfect"), 1, 1.03);
        // The right press takes the blue note at 14.54 as a Miss, the note at 15.90 passes the
        // line as the next Miss, and the Bad flashes the background.
        Assert.Equal(14.57, When(lines, "hittext: Miss"));
        Assert.Equal(2, Shown(lines, "hittext", 14.5, 16.1).Count(s => s.value == "Miss"));
        Assert.True(ShownAt(lines, When(lines, "hittext: Bad"), "backquad: back3"));
    }

    [Fact]
    public void SongScriptHoldsUntilTheFirstLeftClickTakesItsSpeedFromTheSelectionAndRetriesToIndex0()
    {
        List<string> lines = Play(0, "0.5 " + RightArrow, "1.5 " + RightArrow, "2.5 " + RightArrow, "3.5 " + RightArrow,
            "4.5 " + Easy, "9 left", "10 mouse0", "16.78 mouse0", "20.03 mouse1", "158 " + Retry, "158.1 quit");

        Assert.Equal(7.5, When(lines, "level: 10"));
        // The left arrow does not start SongScript; the click at 10 does, and the music follows 5 s later.
        Assert.Equal(10.02, When(lines, "ScoreTxt: 0"));
        Assert.Equal(15, Shown(lines, "main audio", 7.5).First(s => s.value == "playing SummerSea").time);
        // The first blue note, at 6.857008 on the chart clock, is Perfect 0.1 s before it.
        Assert.Equal(16.78, When(lines, "hittext: Perfect"));
        Assert.True(When(lines, "hittext: Miss") > 16.78);
        // The right button on the next blue note is a Miss, and the combo goes back to 0.
        Assert.True(ShownAt(lines, 20.03, "hittext: Miss"));
        Assert.Equal(new[] { "0COMBO", "1COMBO", "0COMBO" }, Values(lines, "combotxt"));
        Assert.True(When(lines, "gui: box 810,465 300x150 CLEAR! \\n Score: \\n 100; button 810,565 100x50 重新挑战") > 155);
        Assert.Equal((158, "0"), Shown(lines, "level").Last());
    }
}
