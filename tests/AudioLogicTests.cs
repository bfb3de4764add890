using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class AudioLogicTests : EngineTest {
    [Fact]
    public void PlayByNameEndsWithOnPlayEnd() {
        Logic(Clip("beep", 1f));
        List<string> ended = new List<string>();
        AudioLogic.OnPlayEnd handler = (id, what) => ended.Add(id + " " + what);
        AudioLogic.onPlayEnd += handler;
        try {
            int id = AudioLogic.Play("beep", 0f, false);
            Assert.True(id > 0);
            Assert.True(AudioLogic.IsPlaying(id));
            EngineLoop.Run(0.5f);
            Assert.Empty(ended);
            EngineLoop.Run(0.6f);
            Assert.Equal(new[] { id + " beep" }, ended);
            Assert.False(AudioLogic.IsPlaying(id));
        }
        finally {
            AudioLogic.onPlayEnd -= handler;
        }
    }
}
