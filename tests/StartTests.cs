using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class StartTests
{
    [Fact]
    public void EmptyGoesToSplashWhereGameManagerStarts()
    {
        Host.Boot(System.IO.Path.Combine(System.IO.Path.GetTempPath(), "spoon-tests", System.Guid.NewGuid().ToString()));
        SceneManager.LoadScene("Empty");
        Engine.Run(0.2f);
        Assert.Equal("Splash", Engine.ActiveScene);
        Assert.NotNull(GameManager.GetInstance());
    }
}
