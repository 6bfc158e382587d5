using System.Linq;
using UnityEngine;
using Xunit;

public class HuntTests : Play
{
    [Fact]
    public void a_shot_at_a_duck_kills_it_and_scores()
    {
        hunt(0);
        var duck = shoot();
        run("wait 0.1");
        Assert.False(duck.GetComponent<BoxCollider>().enabled);
        Assert.Equal("1/5", text("Canvas/target_text"));
        Assert.Equal("5", text("Canvas/ammo_text"));
        Assert.Equal("5", text("Canvas/scores_text"));
        Assert.Equal("15", text("Canvas/coin_text"));
        clean();
    }
}
