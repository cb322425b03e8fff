using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using TMPro;
using UnityEngine.UI;
using Xunit;

// Starts the backend stand-in on the shipped users file once for all tests, and stops it at the end.
public sealed class Backend : IDisposable
{
    readonly Process process;

    public Backend()
    {
        string dir = AppContext.BaseDirectory;
        process = Process.Start(new ProcessStartInfo("dotnet", [Path.Combine(dir, "UsersApi.dll"), Path.Combine(dir, "users.json")]) { RedirectStandardOutput = true });
        // Blocks until the server logs that it is listening, so no test sends a request before the
        // port is open; if the process ends first, ReadLine gives null and the loop stops.
        while (process.StandardOutput.ReadLine() is string line && !line.Contains("Now listening")) { }
    }

    public void Dispose() => process.Kill();
}

public class UserDataFetcherTests : IClassFixture<Backend>
{
    // As the engine does: AuthManager's Awake with the token, then UserDataFetcher's Start.
    static UserDataFetcher Start(string token, UserDataFetcher fetcher)
    {
        // Awake sets the static AuthManager.Instance, so this test's token replaces the previous
        // test's before the fetcher's Start reads it.
        Call(new AuthManager { jwtToken = token }, "Awake");
        Call(fetcher, "Start");
        return fetcher;
    }

    static void Call(object component, string method) =>
        component.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(component, null);

    [Fact]
    public void SignedInUserFillsFieldsAndEnablesButton()
    {
        UserDataFetcher fetcher = Start("token-ana", new UserDataFetcher { usernameText = new TextMeshProUGUI(), myButton = new Button { interactable = false } });

        Assert.Equal("ana!", fetcher.usernameText.text);
        Assert.Equal(("ana", "ana@example.com", 3, 5, 42.5f, "2026-12-01 10:00"),
            (fetcher.username, fetcher.email, fetcher.currentLevel, fetcher.badgesEarned, fetcher.wpm, fetcher.lastUpdated));
        Assert.True(fetcher.myButton.interactable);
    }

    [Fact]
    public void LevelZeroDisablesButton()
    {
        // A held level of 2 leaves the button enabled in the refused-token test, so a disabled
        // button here shows that the level fetched for this token replaced it.
        UserDataFetcher fetcher = Start("token-leo", new UserDataFetcher { currentLevel = 2, myButton = new Button() });

        Assert.False(fetcher.myButton.interactable);
    }

    [Fact]
    public void RefusedTokenKeepsFieldsAndButtonFollowsHeldLevel()
    {
        UserDataFetcher fetcher = Start("token-unknown", new UserDataFetcher
        {
            username = "old", currentLevel = 2, usernameText = new TextMeshProUGUI { text = "old!" }, myButton = new Button { interactable = false }
        });

        Assert.Equal(("old", "old!"), (fetcher.username, fetcher.usernameText.text));
        Assert.True(fetcher.myButton.interactable);
    }

    [Fact]
    public void NoTokenFetchesNothing()
    {
        UserDataFetcher fetcher = Start(null, new UserDataFetcher
        {
            currentLevel = 2, usernameText = new TextMeshProUGUI { text = "Inspector" }, myButton = new Button { interactable = false }
        });

        Assert.Equal("Inspector", fetcher.usernameText.text);
        Assert.False(fetcher.myButton.interactable);
    }
}
