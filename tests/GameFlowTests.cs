using DraraTra;
using UnityEngine;
using Xunit;

public class GameFlowTests : EngineTest {
    [Fact]
    public void StartReachesMenuWithStoredBestScore() {
        StartExample("bestScore\t42\n");
        EngineLoop.Run(5f);
        Assert.Equal(GameState.Menu, Object.FindObjectOfType<UIController>().uiGameState);
        Assert.Equal("42", Shown("BestScore"));
    }
}
