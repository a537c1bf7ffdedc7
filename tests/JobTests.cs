using Xunit;
using static Planner;

public class JobTests
{
    [Fact]
    public void PlanButtonTogglesPlanningAndLocksTheViewMode()
    {
        string[] show = Show(City + "ui Plan\nui ViewMode 1");
        Assert.Contains("modes: ActiveMode=2 ActivePlanningMode=1 ActiveBrowsingMode=0 firstPersonMode=False", show[1]);
        Assert.StartsWith("modes: ActiveMode=0 ActivePlanningMode=0", Show(City + "ui Plan\nui Plan")[1]);
    }
}
