/*
 * Each test appends commands to the City script, passes it through Run, and checks the snapshots
 * that each "show" command yields. Values are read from a snapshot's lines by counter name or
 * object path.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Planner;

/// <summary>
/// The rules and branches the jobs rest on.
/// </summary>
public class RuleTests
{
    [Fact]
    public void AreaFollowsTheBuildingNameAndDemolitionMirrorsIt()
    {
        string[][] shows = Shows(Run(City + "ui Plan\nui Building1\nframes 10\nmouse 960 540\nkey Mouse0\nui Building2\nframes 10\nmouse 700 540\nkey Mouse0\n"
            + "ui Building3\nframes 10\nmouse 1220 540\nkey Mouse0\nshow\nui Demolish\nmouse BuildingPrefab02(Clone)(Clone)\nkey Mouse0\nshow\n"
            + "mouse BuildingPrefab01(Clone)(Clone)\nkey Mouse0\nmouse BuildingPrefab03(Clone)(Clone)\nkey Mouse0\nmouse Buildings_675496.237\nkey Mouse0\nshow\n"));
        string[] names = { "BuildingsAdded", "SqmAdded", "BuildingsDemolished", "SqmDemolished" };
        // Three placed buildings total 9680. Demolishing the second leaves 2 and 4480, so removing
        // a placed building lowers the added counters and is not counted as a demolition.
        Assert.Equal(new[] { "\"3\"", "\"9680\"", "\"0\"", "\"0\"" }, names.Select(name => Counter(shows[0], name)));
        Assert.Equal(new[] { "\"2\"", "\"4480\"", "\"0\"", "\"0\"" }, names.Select(name => Counter(shows[1], name)));
        // Only the pre-existing Buildings object counts as demolished, with 7960.
        Assert.Equal(new[] { "\"0\"", "\"0\"", "\"1\"", "\"7960\"" }, names.Select(name => Counter(shows[2], name)));
    }

    [Fact]
    public void EscapeLeavesCommentingBeforeFirstPerson()
    {
        string[][] shows = Shows(Run(City + "ui Browse\nui Comment\nui ViewMode 1\nkey Escape\nshow\nkey Escape\nshow\n"));
        // The first Escape ends commenting but keeps first person, and the second Escape ends
        // first person.
        Assert.Contains("ActiveBrowsingMode=0 firstPersonMode=True", shows[0][1]);
        Assert.Contains("firstPersonMode=False", shows[1][1]);
    }

    [Fact]
    public void TreeBrushStopsShrinkingAtTen()
    {
        string[] show = Show(City + "key B\n" + string.Concat(Enumerable.Repeat("key KeypadMinus\n", 6)));
        Assert.EndsWith("spotAngle=20.00", Line(show, "TreeBrush/BrushLight"));
        Assert.Contains("scale=(20.00, 20.00, 20.00)", Line(show, "TreeBrush/BrushArea"));
    }

    [Fact]
    public void WheelZoomStopsAtItsBoundButTheButtonDoesNot()
    {
        // Six hundred wheel steps push the zoom to its bound, just under 100. Holding the button
        // for 29 frames then moves about 25 units further.
        string[][] shows = Shows(Run(City + string.Concat(Enumerable.Repeat("scroll 1\n", 600)) + "show\nhold ZoomIn\nframes 29\nrelease ZoomIn\nshow\n"));
        float[] zoom = shows.Select(show => Vector3.Distance(Position(Line(show, "CameraRig")), Position(Line(show, "CameraRig/TopCamera")))).ToArray();
        Assert.InRange(zoom[0], 99.1f, 100);
        Assert.Equal(zoom[0] - 25, zoom[1], 1);
    }
}
