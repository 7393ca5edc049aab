using UnityEngine;
using Xunit;

// The engine and the game's singletons are shared, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class SettingsTests
{
    static SettingsScript NewSettings()
    {
        Host.Reset();
        return new GameObject("Settings").AddComponent<SettingsScript>();
    }

    [Fact]
    public void UpdateCheckVarsReplacesSharedLabelsAndAddsNewOnes()
    {
        SettingsScript settings = NewSettings();
        var target = new VarsClass();
        target.f.Add(new FloatElement("playerMaxNumJumps", 2f));
        target.f.Add(new FloatElement("tileSize", 4f));
        var update = new VarsClass();
        update.f.Add(new FloatElement("playerMaxNumJumps", 3.7f));
        update.s.Add(new StringElement("scoreMode", "time"));

        settings.UpdateCheckVars(target, update);

        Assert.Equal(2, target.f.Count);
        Assert.Equal(4f, target.f.Find(x => x.label == "tileSize").value);
        Assert.Equal("time", target.s.Find(x => x.label == "scoreMode").value);
        settings.currPreset.vars = target;
        // A float var read through (int), as PlayerController.pullVars does.
        int jumps = (int)settings.GetVar("f", "playerMaxNumJumps");
        Assert.Equal(3, jumps);
        string mode = settings.GetVar("s", "scoreMode");
        Assert.Equal("time", mode);
    }
}
