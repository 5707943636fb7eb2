/*
 * Runs Program.Main three times on a tiny map with frame-numbered command scripts, checking that a
 * purchase survives in the prefs file, is stored encrypted, and is not loaded under another device
 * identifier. The finally block restores the device identifier, calls PlayerPrefs.Load(null) and
 * deletes the temporary folder.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class SavedDataTests
{
    static UserData User => PersistentSingleton<DataManager>.Instance.User;

    [Fact]
    public void APurchaseOutlivesTheRunInThePrefsFileEncryptedAndOnlyOnTheSameDevice()
    {
        var id = SystemInfo.deviceUniqueIdentifier;
        var dir = Directory.CreateTempSubdirectory().FullName;
        string Write(string name, string text) { File.WriteAllText(Path.Combine(dir, name), text); return Path.Combine(dir, name); }
        var map = Write("map.json", "{\"mapName\":\"test\",\"startPos\":\"start=1=1=\",\"dnsPos\":\"Hide=5=3=a#b=\"}");
        var idle = Write("idle.txt", "40 end");
        var prefs = Path.Combine(dir, "prefs.json");
        try
        {
            Program.Main(new[] { map, Write("buy.txt", "40 ui BtnBuyCoin onClick\n41 ui BtnBuyCoin onClick\n42 end"), "--prefs", prefs });
            // Money starts at 100, as the other-device run shows, so the one purchase cost 50.
            Assert.Equal((50, true), (User.Money, User.Props[0])); // the second tap is refused: owned
            // The saved file never holds the field name Money as plain text.
            Assert.DoesNotContain("Money", File.ReadAllText(prefs));

            Program.Main(new[] { map, idle, "--prefs", prefs });
            Assert.Equal((50, true), (User.Money, User.Props[0]));
            Assert.Equal(0.5f, GameObject.Find("Hide").GetComponent<SpriteRenderer>().color.a);
            // The stored record decrypts to exactly the current user's JSON.
            Assert.Equal(JsonUtility.ToJson(User), Encryptor.Decrypt(PlayerPrefs.GetString("UserData")));

            SystemInfo.deviceUniqueIdentifier = "another-device";
            Program.Main(new[] { map, idle, "--prefs", prefs });
            Assert.Equal((100, false), (User.Money, User.Props[0]));

            // A stored string the game did not write leaves money at 100 after the scene is
            // rebuilt.
            PlayerPrefs.SetString("UserData", "not saved by the game");
            SceneBuilder.Build();
            Assert.Equal(100, User.Money);
        }
        finally
        {
            SystemInfo.deviceUniqueIdentifier = id;
            PlayerPrefs.Load(null);
            Directory.Delete(dir, true);
        }
    }
}
