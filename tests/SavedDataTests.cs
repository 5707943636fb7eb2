using UnityEngine;
using Xunit;

public class SavedDataTests
{
    static UserData User => PersistentSingleton<DataManager>.Instance.User;

    [Fact]
    public void SavedDataIsEncryptedAndReadBackOnlyOnTheSameDevice()
    {
        var id = SystemInfo.deviceUniqueIdentifier;
        PlayerPrefs.DeleteAll();
        try
        {
            SceneBuilder.Build();
            User.Money = 345;
            User.Props[0] = true;
            PersistentSingleton<DataManager>.Instance.SaveUserData();
            var saved = PlayerPrefs.GetString("UserData");
            Assert.DoesNotContain("Money", saved);
            Assert.Equal(JsonUtility.ToJson(User), Encryptor.Decrypt(saved));

            SceneBuilder.Build();
            Assert.Equal((345, true), (User.Money, User.Props[0]));

            SystemInfo.deviceUniqueIdentifier = "another-device";
            SceneBuilder.Build();
            Assert.Equal((100, false), (User.Money, User.Props[0]));

            PlayerPrefs.SetString("UserData", "not saved by the game");
            SceneBuilder.Build();
            Assert.Equal(100, User.Money);
        }
        finally
        {
            SystemInfo.deviceUniqueIdentifier = id;
            PlayerPrefs.DeleteAll();
        }
    }
}
