/*
 * Feeds scripted lines to Example.Main through Console.In, captures what it prints, and checks for
 * four non-empty lines: the first with the player in level1, the last in level2 after level1 was
 * completed.
 */
using System;
using System.IO;
using Xunit;

public class ExampleTests
{
    [Fact]
    public void ExampleWalksToTheLevelEndElevatorAndRidesToTheNextLevel()
    {
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetIn(new StringReader("100 w\n1 e\n20 w\n100\n"));
        Console.SetOut(output);
        try { Example.Main(); }
        finally { Console.SetOut(console); }
        string[] lines = output.ToString().Split('\n', StringSplitOptions.RemoveEmptyEntries);
        Assert.Equal(4, lines.Length);
        Assert.Equal("level1: player at (5.00, 0.50, 6.00); last completed level 0", lines[0]);
        Assert.Equal("level2: player at (5.00, 0.50, -0.80); loaded level2; last completed level 1", lines[3]);
    }
}
