/*
 * Runs the program in a fresh `dotnet` process for each test, typed commands in and text out,
 * except the last test, which drives `Program` in-process. Each `show` command prints a dump that
 * starts with a "scenes:" line. `Shows` cuts the output at that marker, so `show[0]` is the scene
 * list, `show[1]` the modes line, `show[2]` the main-camera line and `show[3]` the locale line.
 * The rest of a dump is one line per object, starting with its path and tag. Most tests first send
 * `City`, which presses Helsinki and waits ten frames, and then read positions, counters and texts
 * out of those object lines.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static Planner;

/// <summary>
/// One test a job, each typed into the start as its user types it.
/// </summary>
public class JobTests
{
    [Fact]
    public void StartOpensEachCityGoesHomeAndQuits()
    {
        // The first `show` comes before `City`, so the first expected dump is the start scene with
        // Main still active; pressing Home later makes the start scene itself the active one.
        string output = Run("show\n" + City + "show\nui Home\nframes 10\nui Tallinn\nframes 10\nshow\nui Home\nframes 10\nshow\nui Quit\nshow\n");
        Assert.Equal(new[]
        {
            "scenes: Main, VirtualGreenPlanner_Start (active Main)",
            "scenes: Main, VirtualGreenPlanner_UI, VirtualGreenPlanner_Helsinki (active VirtualGreenPlanner_Helsinki)",
            "scenes: Main, VirtualGreenPlanner_UI, VirtualGreenPlanner_Tallinn (active VirtualGreenPlanner_Tallinn)",
            "scenes: Main, VirtualGreenPlanner_Start (active VirtualGreenPlanner_Start)",
        }, Shows(output).Select(show => show[0]));
        // Each city load prints its own message, so both loads must appear somewhere in the
        // output.
        Assert.Contains("Load Helsinki", output);
        Assert.Contains("Load Tallinn", output);
    }

    [Fact]
    public void ModeButtonsSwitchModesAndTools()
    {
        // Browse is held across a `show`, so the first dump catches the press before release:
        // every mode is still 0 and cursorOverUI is True.
        string output = Run(City + "hold Browse\nshow\nrelease Browse\nui Plan\nui ViewMode 1\nshow\nui Vegetation\nshow\nui Demolish\nshow\nui Demolish\nshow\n"
            + "ui Plan\nui Analyze\nshow\nui Browse\nui Comment\nshow\nkey Escape\nshow\n");
        // Pressing Demolish twice turns the planning mode from 3 back to 0, and Escape clears the
        // browsing mode that Comment set to 1.
        Assert.Equal(new[]
        {
            "modes: ActiveMode=0 ActivePlanningMode=0 ActiveBrowsingMode=0 firstPersonMode=False cursorOverUI=True",
            "modes: ActiveMode=2 ActivePlanningMode=1 ActiveBrowsingMode=0 firstPersonMode=False cursorOverUI=False",
            "modes: ActiveMode=2 ActivePlanningMode=2 ActiveBrowsingMode=0 firstPersonMode=False cursorOverUI=False",
            "modes: ActiveMode=2 ActivePlanningMode=3 ActiveBrowsingMode=0 firstPersonMode=False cursorOverUI=False",
            "modes: ActiveMode=2 ActivePlanningMode=0 ActiveBrowsingMode=0 firstPersonMode=False cursorOverUI=False",
            "modes: ActiveMode=3 ActivePlanningMode=0 ActiveBrowsingMode=0 firstPersonMode=False cursorOverUI=False",
            "modes: ActiveMode=1 ActivePlanningMode=0 ActiveBrowsingMode=1 firstPersonMode=False cursorOverUI=False",
            "modes: ActiveMode=1 ActivePlanningMode=0 ActiveBrowsingMode=0 firstPersonMode=False cursorOverUI=False",
        }, Shows(output).Select(show => show[1]));
        // The text "Start commenting" shows up in the output once Comment is pressed in browse
        // mode.
        Assert.Contains("Start commenting", output);
    }

    [Fact]
    public void KeysDragsWheelAndButtonsMoveTheTopView()
    {
        string[][] shows = Shows(Run(City + "hold W\nframes 59\nrelease W\nshow\nmouse 960 540\nhold Mouse0\nmouse 560 540\nrelease Mouse0\nshow\n"
            + "hold Mouse1\nmouse 660 540\nrelease Mouse1\nshow\nscroll 1\nshow\nhold Forward\nframes 30\nrelease Forward\nframes 10\nshow\n"));
        // `Line` matches the path followed by " [", so "CameraRig" picks the rig's own line and
        // never its child "CameraRig/TopCamera".
        Vector3[] rig = shows.Select(show => Position(Line(show, "CameraRig"))).ToArray();
        Vector3[] camera = shows.Select(show => Position(Line(show, "CameraRig/TopCamera"))).ToArray();
        Assert.Equal("(0.00, 0.00, 20.00)", rig[0].ToString());
        // A left drag from x=960 to x=560, which is 400 pixels, is expected to move the rig from
        // x=0 to x=200.
        Assert.Equal("(200.00, 0.00, 20.00)", rig[1].ToString());
        // After a right drag the rig's line carries a forward= part, which marks it as turned.
        Assert.Contains("forward=", Line(shows[2], "CameraRig"));
        // The scroll moves the camera itself by about 0.83 units, checked as a distance between
        // the two dumps so the direction does not matter.
        Assert.Equal(0.83, Vector3.Distance(camera[2], camera[3]), 2);
        Assert.Equal(10.3, Vector3.Distance(rig[3], rig[4]), 1);
    }

    [Fact]
    public void PlanButtonsShowPlansAndFocusMovesThere()
    {
        // PlanButton1 is pressed twice, so the second dump expects Plan1 hidden again; Focus then
        // moves the view to Plan2.
        string[][] shows = Shows(Run(City + "ui PlanButton1\nframes 10\nshow\nui PlanButton1\nframes 10\nshow\nui PlanButton2\nframes 10\nui Focus\nframes 2\nshow\n"));
        Assert.NotNull(Line(shows[0], "PlanController/Plan1"));
        Assert.Null(Line(shows[1], "PlanController/Plan1"));
        Assert.NotNull(Line(shows[2], "PlanController/Plan2"));
        Assert.StartsWith("CameraRig [Untagged] (1900.00, 0.00, 0.00)", Line(shows[2], "CameraRig"));
        // An offset of 282.84 up and 282.84 back puts the camera 400 units from the rig, on a
        // 45-degree line.
        Assert.StartsWith("CameraRig/TopCamera [MainCamera] (1900.00, 282.84, -282.84)", Line(shows[2], "CameraRig/TopCamera"));
    }

    [Fact]
    public void BuildingsArePlacedWhereThePointerIsAndCounted()
    {
        // The first click in Plan mode comes before any building is chosen, so it must place
        // nothing.
        string[][] shows = Shows(Run(City + "ui Plan\nmouse 960 540\nkey Mouse0\nshow\nui Building1\nframes 10\nshow\nhold Z\nframes 9\nrelease Z\nkey Mouse0\nshow\n"
            + "ui Building3\nframes 10\nshow\nmouse 700 540\nkey Mouse0\nshow\nui ClearPlacer\nframes 10\nshow\nui Building2\nframes 10\nshow\n"));
        Assert.Equal("\"0\"", Counter(shows[0], "BuildingsAdded"));
        Assert.StartsWith("BuildingPrefab01(Clone) [Untagged] (0.00, 0.00, 0.00)", Line(shows[1], "BuildingPrefab01(Clone)"));
        // Clicking clones the placer, which gives the "(Clone)(Clone)" name and the NewBuilding
        // tag. Holding Z for nine frames first turns it: forward (-0.17, 0, 0.98) is about ten
        // degrees about the vertical axis.
        Assert.StartsWith("BuildingPrefab01(Clone)(Clone) [NewBuilding] (0.00, 0.00, 0.00) forward=(-0.17, 0.00, 0.98)", Line(shows[2], "BuildingPrefab01(Clone)(Clone)"));
        // After one placement the area added and the balance agree, because nothing has been
        // demolished yet.
        Assert.Equal(new[] { "\"1\"", "\"1600\"", "\"1600\"" }, new[] { "BuildingsAdded", "SqmAdded", "SqmBalance" }.Select(name => Counter(shows[2], name)));
        Assert.Equal("\"1\"", Counter(shows[3], "BuildingsAdded"));
        // The pointer 260 pixels left of centre lands at x=-157.25, and the second building adds
        // 4480-1600=2880 to SqmAdded.
        Assert.StartsWith("BuildingPrefab03(Clone)(Clone) [NewBuilding] (-157.25, 0.00, 0.00)", Line(shows[4], "BuildingPrefab03(Clone)(Clone)"));
        Assert.Equal(new[] { "\"2\"", "\"4480\"" }, new[] { "BuildingsAdded", "SqmAdded" }.Select(name => Counter(shows[4], name)));
        // ClearPlacer removes the held Building3 placer, and choosing Building2 afterwards creates
        // a new one.
        Assert.Null(Line(shows[5], "BuildingPrefab03(Clone)"));
        Assert.NotNull(Line(shows[6], "BuildingPrefab02(Clone)"));
    }

    [Fact]
    public void VegetationIsPlantedAndItsRemovalTakesTheCountBack()
    {
        string[][] shows = Shows(Run(City + "ui Plan\nui Building1\nframes 10\nui Vegetation\nframes 10\nmouse 960 540\nkey Mouse0\nshow\n"
            + "ui Vegetation1\nframes 10\nkey Mouse0\nmouse 700 540\nkey Mouse0\nshow\nui Demolish\nmouse 960 540\nkey Mouse0\nshow\n"));
        // With no vegetation chosen yet, the building placer is gone and nothing is planted.
        Assert.Null(Line(shows[0], "BuildingPrefab01(Clone)"));
        Assert.Equal("\"0\"", Counter(shows[0], "TreesPlanted"));
        // The prefix includes the NewTree tag, so the placer itself, which has no such tag, is
        // left out of the planted trees.
        string[] trees = Lines(shows[1], "VegetationPrefab01(Clone)(Clone) [NewTree]");
        Assert.StartsWith("VegetationPrefab01(Clone)(Clone) [NewTree] (0.00, 0.00, 0.00)", trees[0]);
        Assert.StartsWith("VegetationPrefab01(Clone)(Clone) [NewTree] (-157.25, 0.00, 0.00)", trees[1]);
        Assert.Equal("\"2\"", Counter(shows[1], "TreesPlanted"));
        // Demolishing at the centre leaves one of the two planted trees and takes TreesPlanted
        // from 2 back to 1.
        Assert.Single(Lines(shows[2], "VegetationPrefab01(Clone)(Clone) [NewTree]"));
        Assert.Equal("\"1\"", Counter(shows[2], "TreesPlanted"));
    }

    [Fact]
    public void DemolitionHighlightsRemovesAndCounts()
    {
        // A `mouse` command given an object name instead of coordinates points at that object.
        string[][] shows = Shows(Run(City + "ui Plan\nui Demolish\nmouse Buildings_675496.087\nshow\nmouse 960 540\nshow\nmouse Buildings_675496.087\nkey Mouse0\nshow\n"
            + "mouse Buildings_675496.236\nkey Mouse0\nmouse Buildings_675496.100\nkey Mouse0\nshow\nmouse TreeMesh\nkey Mouse0\nshow\n"));
        Assert.EndsWith("color=(1.00, 0.00, 0.00)", Line(shows[0], "Buildings_675496.087"));
        // The highlight lasts only while the pointer is over the building: red while hovering,
        // grey again once the pointer moves to the screen centre.
        Assert.EndsWith("color=(0.80, 0.80, 0.80)", Line(shows[1], "Buildings_675496.087"));
        Assert.Null(Line(shows[2], "Buildings_675496.087"));
        // Nothing was added before, so SqmBalance is just the negative of SqmDemolished.
        Assert.Equal(new[] { "\"1\"", "\"16036\"", "\"-16036\"" }, new[] { "BuildingsDemolished", "SqmDemolished", "SqmBalance" }.Select(name => Counter(shows[2], name)));
        Assert.NotNull(Line(shows[3], "Buildings_675496.236"));
        Assert.Null(Line(shows[3], "Buildings_675496.100"));
        // After two more clicks, .100 is gone and .236 is still there, yet SqmDemolished still
        // holds the first building's area.
        Assert.Equal("\"16036\"", Counter(shows[3], "SqmDemolished"));
        // Clicking the tree mesh leaves exactly one object named Tree under Trees/TreeTile.
        Assert.Single(Lines(shows[4], "Trees/TreeTile/Tree ["));
        Assert.Equal("\"1\"", Counter(shows[4], "TreesRemoved"));
    }

    [Fact]
    public void CommentsArePlacedEditedAndRemoved()
    {
        // W is held while typing into the comment; the rig must not move, so the key goes to the
        // field and not to the camera.
        string output = Run(City + "ui Browse\nui Comment\nmouse 960 540\nframes 1\nkey Mouse0\nshow\ntype More trees here\nhold W\nframes 10\nrelease W\nkey Return\nshow\ntype x\n"
            + "ui Comment\nmouse 1200 540\nframes 1\nkey Mouse0\ntype Bench\nkey Return\nmouse Comment(Clone)\nkey Mouse0\ntype Fewer cars\nkey Return\nshow\n"
            + "mouse 960 300\nkey Delete\nshow\nmouse Comment(Clone)\nkey Delete\nshow\nui Comment(Clone)/Close\nshow\n");
        string[][] shows = Shows(output);
        // The comment stands 10 units above the ground point under the pointer.
        Assert.StartsWith("Comment(Clone) [Comment] (0.00, 10.00, 0.00) forward=", Line(shows[0], "Comment(Clone)"));
        Assert.Contains("ActiveBrowsingMode=2", shows[0][1]);
        // Return ends the edit: the browsing mode drops from 2 to 0 and the Comment toggle turns
        // off.
        Assert.Contains("ActiveBrowsingMode=0", shows[1][1]);
        Assert.StartsWith("CameraRig [Untagged] (0.00, 0.00, 0.00)", Line(shows[1], "CameraRig"));
        Assert.EndsWith("isOn=False", Line(shows[1], "Canvas/Comment"));
        Assert.Equal("\"More trees here\"", Text(shows[1], "Comment(Clone)/InputField"));
        // The "type x" after Return finds no field to type into, and the program prints this
        // message.
        Assert.Contains("no input field selected", output);
        // Clicking the first comment and typing replaces its text, so its line comes first, ahead
        // of the newer "Bench" comment.
        Assert.Equal(new[] { "\"Fewer cars\"", "\"Bench\"" }, Lines(shows[2], "Comment(Clone)/InputField").Select(line => line.Split(" text=")[1]));
        // Delete with the pointer away from any comment removes nothing.
        Assert.Equal(2, Lines(shows[3], "Comment(Clone) [").Length);
        Assert.Equal("\"Bench\"", Text(shows[4], "Comment(Clone)/InputField"));
        // The Close button removes the last comment and also resets the browsing mode.
        Assert.Null(Line(shows[5], "Comment(Clone)"));
        Assert.Contains("ActiveBrowsingMode=0", shows[5][1]);
    }

    [Fact]
    public void FirstPersonIsPlacedOnTheGroundJumpsAndLeavesOnEscape()
    {
        string output = Run(City + "ui ViewMode 1\nmouse 960 540\nframes 1\nshow\nkey Mouse0\nshow\nkey Space\nframes 120\nshow\nkey Escape\nshow\n");
        string[][] shows = Shows(output);
        Assert.Contains("firstPersonMode=True", shows[0][1]);
        // In view mode 1 a PlayerPlacer follows the pointer. The click then swaps the main camera
        // to FirstPersonCamera, removes TopCamera and adds a MapCamera 500 units up.
        Assert.StartsWith("PlayerPlacer [Untagged] (0.00, 0.00, 0.00)", Line(shows[0], "PlayerPlacer"));
        Assert.Equal("main camera: FirstPersonCamera (0.00, 0.00, 0.00)", shows[1][2]);
        Assert.Null(Line(shows[1], "CameraRig/TopCamera"));
        Assert.StartsWith("MapCamera [Untagged] (0.00, 500.00, 0.00)", Line(shows[1], "MapCamera"));
        // The Jump sound must be played exactly once for one Space press.
        Assert.Single(output.Split('\n'), line => line == "AudioSource on FirstPersonCamera plays Jump");
        // After 120 frames the camera is back at the ground height it started from.
        Assert.Equal("main camera: FirstPersonCamera (0.00, 0.00, 0.00)", shows[2][2]);
        Assert.Contains("firstPersonMode=False", shows[3][1]);
        Assert.StartsWith("main camera: TopCamera", shows[3][2]);
    }

    [Fact]
    public void TreeBrushPlantsAndFellsTreesAndGrowsToItsLimit()
    {
        // B toggles the brush, Delete switches it to felling, and six KeypadPlus presses widen it.
        // The 310 frames let the felled trees disappear.
        string[][] shows = Shows(Run(City + "key B\nmouse 960 540\nshow\nkey Mouse0\nshow\nkey Delete\nkey Mouse0\nshow\nframes 310\n"
            + string.Concat(Enumerable.Repeat("key KeypadPlus\n", 6)) + "show\nkey B\nshow\n"));
        Assert.StartsWith("TreeBrush [Untagged] (0.00, 100.00, 0.00) color=(0.00, 1.00, 0.00)", Line(shows[0], "TreeBrush"));
        Assert.StartsWith("TreeBrush/BrushArea [Untagged] (0.00, 0.00, 0.00)", Line(shows[0], "TreeBrush/BrushArea"));
        Assert.Equal(69, Lines(shows[1], "BrushTree(Clone)/TreeMesh [NewTree]").Length);
        Assert.Equal("\"69\"", Counter(shows[1], "TreesPlanted"));
        Assert.EndsWith("color=(1.00, 0.00, 0.00)", Line(shows[2], "TreeBrush"));
        // Felling retags the same 69 trees as DeadTree instead of removing them at once, and
        // TreesPlanted drops back to 0.
        Assert.Equal(69, Lines(shows[2], "BrushTree(Clone)/TreeMesh [DeadTree]").Length);
        Assert.Equal("\"0\"", Counter(shows[2], "TreesPlanted"));
        Assert.Empty(Lines(shows[3], "BrushTree(Clone)/TreeMesh"));
        // Six presses take the brush light's spot angle to 110.
        Assert.EndsWith("spotAngle=110.00", Line(shows[3], "TreeBrush/BrushLight"));
        Assert.Null(Line(shows[4], "TreeBrush"));
    }

    [Fact]
    public void YearScalesTheShownTrees()
    {
        string[][] shows = Shows(Run(City + "ui Year 2030\nshow\nui Year 2000\nshow\n"));
        Assert.Equal("\"2030\"", Text(shows[0], "Canvas/Year/YearText"));
        // Every tree mesh under Trees/ must share the 2030 scale; lines that are not meshes pass
        // the check unchecked.
        Assert.All(Lines(shows[0], "Trees/"), line => Assert.True(!line.Contains("TreeMesh") || line.Contains("scale=(1.08, 1.08, 1.08)")));
        Assert.Equal("\"2000\"", Text(shows[1], "Canvas/Year/YearText"));
        Assert.Contains("scale=(0.86, 0.86, 0.86)", Line(shows[1], "Trees/TreeTile/Tree/TreeMesh"));
    }

    [Fact]
    public void EachSeasonNamesItselfAndColoursTheTrees()
    {
        // Seasons are picked by index 1, 2, 3 and then 0, so the expected names and colours follow
        // that order.
        string[][] shows = Shows(Run(City + "ui Season 1\nshow\nui Season 2\nshow\nui Season 3\nshow\nui Season 0\nshow\n"));
        Assert.Equal(new[] { "\"Summer\"", "\"Autumn\"", "\"Winter\"", "\"Spring\"" }, shows.Select(show => Text(show, "Canvas/Season/SeasonText")));
        Assert.Equal(new[] { "(0.20, 0.60, 0.20)", "(0.80, 0.40, 0.10)", "(0.90, 0.90, 0.90)", "(0.50, 0.80, 0.30)" },
            shows.Select(show => Line(show, "Trees/FarTrees/Tree/TreeMesh").Split("color=")[1]));
    }

    [Fact]
    public void TreesFarFromTheViewAreHidden()
    {
        // The 70 frames let visibility settle near the start point. Focusing on Plan2 moves the
        // view far away, and the near and far tree groups swap.
        string[][] shows = Shows(Run(City + "frames 70\nshow\nui PlanButton2\nframes 10\nui Focus\nframes 40\nshow\n"));
        Assert.Null(Line(shows[0], "Trees/FarTrees/Tree"));
        Assert.NotNull(Line(shows[0], "Trees/TreeTile/Tree"));
        Assert.NotNull(Line(shows[1], "Trees/FarTrees/Tree"));
        Assert.Null(Line(shows[1], "Trees/TreeTile/Tree"));
    }

    [Fact]
    public void ScreenshotsAreWrittenFromEachCamera()
    {
        // The temporary folder becomes the process's working directory, and the screenshots are
        // read back from there.
        string folder = Directory.CreateTempSubdirectory().FullName;
        string[][] shows = Shows(Run(City + "ui Screenshot\nframes 2\nshow\nframes 130\nshow\n", folder));
        Assert.EndsWith("value=12.00", Line(shows[0], "Canvas/Time"));
        Assert.NotNull(Line(shows[0], "Canvas/Screenshot/ScreenshotsTaken"));
        // The ScreenshotsTaken notice is there two frames after the press and gone 130 frames
        // later.
        Assert.Null(Line(shows[1], "Canvas/Screenshot/ScreenshotsTaken"));
        byte[][] files = { File.ReadAllBytes(Path.Combine(folder, "Screenshot0.jpg")), File.ReadAllBytes(Path.Combine(folder, "Screenshot1.jpg")) };
        foreach (byte[] jpeg in files)
        {
            // Finds the JPEG baseline frame marker FF C0. It is followed by a two-byte length and
            // a one-byte precision, then a big-endian height and width.
            int frame = Enumerable.Range(0, jpeg.Length - 1).First(i => jpeg[i] == 0xFF && jpeg[i + 1] == 0xC0);
            Assert.Equal(new byte[] { 0xFF, 0xD8 }, jpeg.Take(2));
            // The height comes before the width, so a 1920×1080 image reads 1080 at offsets 5–6
            // and 1920 at offsets 7–8.
            Assert.Equal(1080, jpeg[frame + 5] << 8 | jpeg[frame + 6]);
            Assert.Equal(1920, jpeg[frame + 7] << 8 | jpeg[frame + 8]);
        }
        // Each camera has to produce a different image, so the two files must not be equal byte
        // for byte.
        Assert.NotEqual(files[0], files[1]);
    }

    [Fact]
    public void LanguageDropdownSelectsTheLocale()
    {
        // No city is loaded here; the locale line is `show[3]`, and dropdown value 1 picks
        // Finnish.
        string[][] shows = Shows(Run("frames 2\nshow\nui Language 1\nshow\n"));
        Assert.Equal("locale: English (en)", shows[0][3]);
        Assert.EndsWith("value=0 \"English (en)\"", Line(shows[0], "Language"));
        Assert.Equal("locale: Finnish (fi)", shows[1][3]);
    }

    [Fact]
    public void TerrainSurfaceWeighsTheLayersAtAPoint()
    {
        // Runs in this process instead of a child process, so the terrain component can be read
        // directly.
        Program.Start();
        Program.Run("ui Helsinki");
        Program.Run("frames 10");
        Terrain terrain = Program.Find("Terrain").GetComponent<Terrain>();
        // At x=-500 the first layer's weight is 1 and the second's is 0.
        Assert.Equal(new[] { 1f, 0f }, TerrainSurface.GetTextureMix(terrain, new Vector3(-500, 0, 0)));
        Assert.Equal("Rock", TerrainSurface.GetMainTexture(terrain, new Vector3(500, 0, 0)).name);
        Assert.Equal("Grass", TerrainSurface.GetMainTexture(terrain, new Vector3(1500, 0, 0)).name);
    }
}
