/*
 * Drives the achievement and shop models through their singletons and checks the results. A score
 * unlocks achievements, records them in the saved setting string, and opens a popup whose items
 * switch from locked to unlocked icons. Saved unlocks load back after the data manager is rebuilt.
 * Shop counts are written to a file without their plain field name and read back by Init. A file
 * in plain JSON leaves the bundled table in place. Each test calls Play.Start before touching any
 * singleton.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class ProgressTests
{
    [Fact]
    public void AScoreUnlocksEveryAchievementItReachesAndShowsThePopup()
    {
        Play.Start();
        // A score of 10 reaches the first three achievements, so SubmitScore returns true; the
        // same score again reaches nothing new and returns false.
        Assert.True(AchievementModel.GetInstance().SubmitScore(10));
        // Unlocked ids are kept as one string of bracketed ids in order, for example 1, 2 and 3
        // give "[1][2][3]".
        Assert.Equal("[1][2][3]", datamanager.DataMgr.GetInstance().mSetting.list_achievement_unlock);
        Assert.False(AchievementModel.GetInstance().SubmitScore(10));
        // The popup only exists once the engine has advanced.
        Engine.Run(0.1f);
        AchievementPopup popup = GameObject.Find("AchievementPopup").GetComponent<AchievementPopup>();
        List<AchievementObject> items = new List<AchievementObject>();
        popup.GetComponentsInChildren(false, items);
        // Five active items are listed, which is more than the three that were unlocked.
        Assert.Equal(5, items.Count);
        Assert.Equal("はじめの一歩", items[0].mTitle.text);
        Assert.Equal(new Vector3(200, 400, 0).ToString(), items[1].transform.localPosition.ToString());
        Assert.Equal(new Vector3(-200, -100, 0).ToString(), items[4].transform.localPosition.ToString());
        // Just after opening, even a newly unlocked item still shows its plain icon.
        Assert.Equal("Achievement_icon_1", items[0].mIcon.sprite.name);
        Engine.Run(1.6f);
        // After 1.6 more seconds the newly unlocked item shows its unlock sprite, while item 3,
        // which a score of 10 does not reach, keeps its plain icon.
        Assert.Equal("Achievement_icon_unlock_1", items[0].mIcon.sprite.name);
        Assert.Equal("Achievement_icon_4", items[3].mIcon.sprite.name);
        Assert.Contains("SetBool AnimationEnd True", items[0].mIcon.GetComponent<Animator>().history);
        Assert.Contains("[sound] play win", Play.Output.ToString());
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void SavedAchievementsLoadUnlocked()
    {
        Play.Start();
        AchievementModel.GetInstance().SubmitScore(5);
        // Clearing the private static sInstance by reflection forces DataMgr to be built again, so
        // Init must read the saved data rather than the setting held in memory.
        typeof(datamanager.DataMgr).GetField("sInstance", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
        AchievementModel.GetInstance().Init();
        AchievementModel.AchievementItem first = AchievementModel.GetInstance().GetListAchievement()[0];
        Assert.True(first.isUnlock);
        // Unlocks loaded from storage have isUnlock set but not isJusUnlock.
        Assert.False(first.isJusUnlock);
        Assert.False(AchievementModel.GetInstance().GetListAchievement()[2].isUnlock);
    }

    [Fact]
    public void ShopCountsAreSavedEncryptedAndReadBack()
    {
        Play.Start();
        ShopModel shop = ShopModel.GetInstance();
        Assert.Equal(4, shop.GetListAchievement().Count);
        // Two receives and one use leave item 2 with an amount of 1.
        shop.ReceivedItem(2);
        shop.ReceivedItem(2);
        shop.UseItem(2);
        shop.ReceivedItem(4);
        string file = Path.Combine(Application.persistentDataPath, "shop_config.txt");
        // The saved text never holds the field name "amount", so the counts are stored encoded
        // rather than as plain JSON.
        Assert.DoesNotContain("amount", File.ReadAllText(file));
        shop.Init();
        Assert.Equal(1, shop.GetItem(2).amount);
        Assert.Equal(1, shop.GetItem(4).amount);
        Assert.Equal(0, shop.GetItem(1).amount);
        Assert.Null(shop.GetItem(9));
        Assert.InRange(shop.RandomGiftId(), 1, 4);
    }

    [Fact]
    public void AShopFileThatDoesNotParseFallsBackOnTheBundledTable()
    {
        Play.Start();
        // This is plain JSON, not the encoded form, so Init drops it: item 1 stays at 0, not 5,
        // and the table keeps four items.
        File.WriteAllText(Path.Combine(Application.persistentDataPath, "shop_config.txt"), "{\"Shop\":[{\"id\":1,\"amount\":5}]}");
        ShopModel.GetInstance().Init();
        Assert.Equal(4, ShopModel.GetInstance().GetListAchievement().Count);
        Assert.Equal(0, ShopModel.GetInstance().GetItem(1).amount);
    }
}
