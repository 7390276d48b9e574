using UnityEngine;
using Xunit;

// Each test runs the example's own scenes through the stand-in engine's frame loop; the engine's state is
// shared, so the tests stay in this one class and run one after the other.
public class job_tests
{
    [Fact]
    public void title_screen_loads_the_match_after_three_seconds()
    {
        program.register_levels();
        Application.LoadLevel(0);
        program.run(2.98f, 0, 0, false);
        Assert.Equal(0, Application.loadedLevel);

        program.run(0.02f, 0, 0, false);
        Assert.Equal(1, Application.loadedLevel);
        program.run(0.02f, 0, 0, false);
        Assert.Equal("89.99", program._text_time.text);
    }
}
