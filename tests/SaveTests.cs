/*
 * Checks the save layer directly: the encrypted pet data, the coin shuffle, the age derived from
 * the birthday, the device-keyed SecurePlayerPrefs and the CSV splitter. Only the first test
 * starts the game; the others work on a Data loaded from the data folder.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class SaveTests : GameTest
{
    [Fact]
    public void ThePetIsSavedEncryptedAndLoadsOnTheNextStart()
    {
        StartMain();
        Tap("DebugCheat");
        Start("cthulhu");
        Assert.Equal((70, 50), (Pet.Life, Pet.Fun));
        // The field name is absent from prefs.json because the pet is written encrypted.
        Assert.DoesNotContain("Hunger", File.ReadAllText(Path.Combine(DataFolder, "prefs.json")));
    }

    [Fact]
    public void CoinsKeepTheirValueThroughEveryReshuffle()
    {
        var pet = new Data();
        pet.Load();
        SetCoins(pet, 90);
        int shuffle = pet.shuffle;
        // Coins are held scaled by shuffle, which a save may change. Up to five saves are tried
        // until it changes, and the value must come through unchanged.
        for (int i = 0; i < 5 && pet.shuffle == shuffle; i++) pet.Save();
        Assert.NotEqual(shuffle, pet.shuffle);
        Assert.Equal(90, pet.GetCoins());
    }

    [Fact]
    public void AgeFollowsTheBirthdayAndADeadPetIs99()
    {
        var pet = new Data();
        pet.Load();
        long day = TimeSpan.TicksPerDay;
        // Age steps up at 3, 10 and 17 days after the birthday; for example, 9.9 days gives 1 and
        // 10.1 gives 2. Save recomputes it.
        foreach (var (days, age) in new[] { (2.9, 0), (3.1, 1), (9.9, 1), (10.1, 2), (16.9, 2), (17.1, 3) })
        {
            pet.birthday = DateTime.Now.Ticks - (long)(days * day);
            pet.Save();
            Assert.Equal(age, pet.age);
        }
        pet.Life = 0;
        pet.Save();
        Assert.Equal(99, pet.age);
    }

    [Fact]
    public void ASaveReadWithAnotherDevicePasswordIsNotThePet()
    {
        SecurePlayerPrefs.SetString("data", "the pet", SystemInfo.deviceModel);
        Assert.Equal("the pet", SecurePlayerPrefs.GetString("data", SystemInfo.deviceModel));
        // The device model is the password, so reading with a different one yields something other
        // than the stored text.
        Assert.NotEqual("the pet", SecurePlayerPrefs.GetString("data", "Another Phone"));
    }

    [Fact]
    public void CsvQuotedFieldsKeepCommasAndQuotesAndShortLinesArePadded()
    {
        // The grid is indexed [line, field]. The quoted field keeps its comma and each doubled
        // quote becomes one, and the short second line is padded with an empty field.
        var grid = new CSVReader().SplitCsvGrid("a,\"b, \"\"c\"\"\",d\r\ne\n");
        Assert.Equal((2, 3), (grid.GetLength(0), grid.GetLength(1)));
        Assert.Equal("b, \"c\"", grid[0, 1]);
        Assert.Equal(("e", ""), (grid[1, 0], grid[1, 2]));
    }
}
