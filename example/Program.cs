// Plays the engine's part for one scene: creates the components, sets their Inspector fields,
// calls AuthManager's Awake and then UserDataFetcher's Start, and prints what they hold.
using System;
using System.Reflection;
using TMPro;
using UnityEngine.UI;

AuthManager auth = new AuthManager { jwtToken = args.Length > 0 ? args[0] : null };
UserDataFetcher fetcher = new UserDataFetcher { usernameText = new TextMeshProUGUI(), myButton = new Button() };
Call(auth, "Awake");
Call(fetcher, "Start");
Console.WriteLine($"text: {fetcher.usernameText.text} | email: {fetcher.email} | level: {fetcher.currentLevel} | badges: {fetcher.badgesEarned}"
    + $" | wpm: {fetcher.wpm} | last update: {fetcher.lastUpdated} | button: {(fetcher.myButton.interactable ? "enabled" : "disabled")}");

// As the engine does, the private Awake and Start are called by reflection.
static void Call(object component, string method) =>
    component.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(component, null);
