using System.IO;
using UnityEngine;
using Xunit;

public class StartTests : Play
{
    [Fact]
    public void progress_lasts_in_the_prefs_file_from_one_launch_to_the_next()
    {
        string file = Path.GetTempFileName();
        File.WriteAllLines(file, new[] { "coin=50", "range1=0.6", "time=12/01/2026 10:00:00" });
        launch(file);
        Assert.Equal("50", text("Menu/ctext"));
        Assert.Equal(0.6f, PlayerPrefs.GetFloat("range1"));
        run("Menu.testcoin");
        Assert.Contains("coin=1050", File.ReadAllLines(file));
        Engine.Reset();
        launch(file);
        Assert.Equal("1050", text("Menu/ctext"));
        Assert.Equal(2, pref("Played"));
        Assert.Equal("12/01/2026 10:00:00", PlayerPrefs.GetString("time"));
        File.Delete(file);
        clean();
    }

    [Fact]
    public void a_press_needs_an_active_object_with_that_button()
    {
        launch();
        run("gunpanel.playpressed", "Menu.nosuchbutton", "Menu.playpressed");
        Assert.Contains("no active object for gunpanel.playpressed", console.ToString());
        Assert.Contains("no button nosuchbutton on Menu", console.ToString());
        Assert.True(open("Menu/locationpanel"));
        clean();
    }
}
