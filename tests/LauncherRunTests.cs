/*
 * Whole-launcher checks: each starts a CDN, builds a game folder and reads what the player
 * printed, covering settings, the choice among built-in, saved and web code copies (printed as
 * type:1, type:2 and type:3, going by the test names), what is saved under hmlResources, and the
 * tip shown when a load fails.
 */
using System.IO;
using System.Text;
using Xunit;

/** Whole launcher runs, each in a player process of its own. */
public class LauncherRunTests
{
    const string entered = "GameEnter: the game is entered";

    static string config(Cdn cdn, string more = "") => "{\"cdn_server\": \"" + cdn.host + "\"" + more + "}";

    [Fact]
    public void settingsAndResPathPickTheServerFolderOfTheChannel()
    {
        using Cdn cdn = new Cdn();
        // Only the r3 folder gets code, so reaching GameEnter shows the launcher picked that line
        // of res_path.txt.
        cdn.files["/hmlResources/res_path.txt"] = Encoding.UTF8.GetBytes("9999,other\n1001,r4,2.0\n1001,r3,1.0.0\n1001,r2\n1001,0,1.0.0");
        cdn.serveCode("/r3/hmlResources", 5);
        GameFolder game = new GameFolder(config(cdn, ", \"channel\": \"ljhg\", \"market\": 3, \"platform\": \"android\""));

        string output = game.run();

        Assert.Contains("channel = ljhg", output);
        Assert.Contains("market = 3", output);
        Assert.Contains("platform = ANDROID", output);
        Assert.Contains("type:3", output);
        Assert.Contains(entered, output);
    }

    [Fact]
    public void webCopyIsEnteredAndSavedThenTheNextRunTakesTheLocalCopy()
    {
        using Cdn cdn = new Cdn();
        cdn.serveCode("/hmlResources", 5);
        GameFolder game = new GameFolder(config(cdn));

        string first = game.run();
        Assert.Contains("type:3", first);
        Assert.Contains(entered, first);
        Assert.Equal("5", File.ReadAllText(game.saveRoot + "/dllVersion.txt"));
        Assert.Equal(GameFolder.code, File.ReadAllBytes(game.saveRoot + "/message_protobuf.unity3d"));
        Assert.Equal(GameFolder.code, File.ReadAllBytes(game.saveRoot + "/work.unity3d"));

        // With the web bundles gone but the version still 5, the second run can only enter through
        // the copies the first run saved.
        cdn.files.Remove("/hmlResources/message_protobuf.unity3d");
        cdn.files.Remove("/hmlResources/work.unity3d");
        string second = game.run();
        Assert.Contains("type:2", second);
        Assert.Contains(entered, second);
    }

    [Fact]
    public void builtInCopyIsTakenWhenNoneIsNewerAndAMissingBundleFallsBackToTheWeb()
    {
        using Cdn cdn = new Cdn();
        // The built-in version file reads {"dll": 1}, as the loader test shows, so web version 1
        // is not newer; the deleted built-in work bundle must then come from the web and be saved.
        cdn.serveCode("/hmlResources", 1);
        GameFolder game = new GameFolder(config(cdn));
        File.Delete(game.streaming + "/work.unity3d");

        string output = game.run();

        Assert.Contains("type:1", output);
        Assert.Contains(entered, output);
        Assert.Equal(GameFolder.code, File.ReadAllBytes(game.saveRoot + "/work.unity3d"));
        Assert.Equal("1", File.ReadAllText(game.saveRoot + "/dllVersion.txt"));
        Assert.Equal(GameFolder.code, File.ReadAllBytes(game.saveRoot + "/message_protobuf.unity3d"));
    }

    [Fact]
    public void cdnThatDoesNotAnswerEndsOnTheTipInTheChannelsLanguage()
    {
        Cdn cdn = new Cdn();
        GameFolder game = new GameFolder(config(cdn, ", \"channel\": \"ljhg\""));
        // The listener is closed before the run, so the version request is refused at once and 3
        // seconds suffice.
        cdn.Dispose();

        string output = game.run(3);

        Assert.Contains("window TipsWindowC", output);
        Assert.Contains("서버 연결 실패!Err：902\nhttp://" + cdn.host + "/hmlResources/version_android.txt\nConnection refused", output);
    }

    [Theory]
    [InlineData(903, "/uiatlas/heiti_font.ab")]
    [InlineData(905, "/../unPackageVersion.txt")]
    [InlineData(906, "/message_protobuf.unity3d")]
    [InlineData(907, "/work.unity3d")]
    public void eachFailedLoadShowsItsTipWithUrlAndError(int code, string file)
    {
        using Cdn cdn = new Cdn();
        cdn.serveCode("/hmlResources", 5);
        GameFolder game = new GameFolder(config(cdn));
        // From 906 the files are web bundles, removed from the CDN; below it they are built-in
        // files, deleted from the folder and reported by file url, where GetFullPath folds the
        // /../ of 905.
        string url = code >= 906 ? "http://" + cdn.host + "/hmlResources" + file : "file://" + Path.GetFullPath(game.streaming + file);
        if (code >= 906) cdn.files.Remove("/hmlResources" + file);
        else File.Delete(game.streaming + file);

        string output = game.run(3);

        Assert.Contains("window TipsWindowC", output);
        // The shown error number is two below the case number, e.g. 907 for work.unity3d shows
        // Err：905.
        Assert.Contains("连接服务器失败！Err：" + (code - 2) + "\n" + url + "\n", output);
    }
}
