/*
 * Keeps the list of shop items and their amounts. They load from an encrypted file in writable
 * storage when that file exists, and otherwise from the bundled Databases/shop_config JSON.
 * UseItem and ReceivedItem change an item's amount both in the list and in the parsed JSON tree,
 * then encrypt the whole tree and write it over the file, so the bundled JSON only seeds the first
 * run. GetInstance runs Init once, when the instance is created.
 */
using UnityEngine;
using System.Collections.Generic;
using SimpleJSON;
using System.IO;

public class ShopModel
{
    private static ShopModel sInstance = null;

    public static ShopModel GetInstance()
    {
        if (sInstance == null)
        {
            sInstance = new ShopModel();
            sInstance.Init();
        }

        return sInstance;
    }

    private datamanager.Setting mSetting;

    private List<ShopItem> mListItem;
    private JSONNode mDataJson;

    private string mPathFileConfig;
    public void Init()
    {
        this.mPathFileConfig = Porting.GetWritablePath() + "/shop_config.txt";
        this.mListItem = new List<ShopItem>();
        this.mListItem.Clear();

        if (System.IO.File.Exists(mPathFileConfig))
        {
			StreamReader reader = new StreamReader (this.mPathFileConfig);
			// The saved file holds encrypted text, so it is decrypted before parsing.
			string contents = BaseUtils.DecryptString(reader.ReadToEnd());

			mDataJson = JSONNode.Parse(contents);

			reader.Close ();
        }

        // Falls back to the bundled resource when no saved file exists or when parsing it gave
        // null.
        if (mDataJson == null)
        {
			TextAsset jsonFile = Resources.Load<TextAsset>("Databases/shop_config");
			mDataJson = JSONNode.Parse(jsonFile.text);
        }
        
        if (mDataJson != null)
        {
            JSONNode achievments = mDataJson["Shop"];

            for (int i = 0; i < achievments.Count; i++)
            {
                ShopItem item = new ShopItem();
                // Records the item's position in the JSON array so amount changes are written back
                // to the matching entry.
                item.index = i;
                item.id = achievments[i]["id"].AsInt;
                item.name = achievments[i]["name"];
                item.amount = achievments[i]["amount"].AsInt;

                this.mListItem.Add(item);
            }
        }
    }

    public List<ShopItem> GetListAchievement()
    {
        return this.mListItem;
    }

    public void UseItem(int itemId)
    {
        for (int i = 0; i < this.mListItem.Count; i++)
        {
            if (this.mListItem[i].id == itemId)
            {
                this.mListItem[i].amount--;

                var obj = this.mDataJson["Shop"];
                // The JSON tree is updated along with the list, so that BackupData saves the new
                // amount.
                obj[this.mListItem[i].index]["amount"].AsInt = this.mListItem[i].amount;
                this.BackupData();
                break;
            }
        }
    }

    public ShopItem GetItem(int itemId)
    {
        for (int i = 0; i < this.mListItem.Count; i++)
        {
            if (this.mListItem[i].id == itemId)
            {
                return this.mListItem[i];
            }
        }

        // Returns null when no item has that id.
        return null;
    }

    public void ReceivedItem(int itemId)
    {
        for (int i = 0; i < this.mListItem.Count; i++)
        {
            if (this.mListItem[i].id == itemId)
            {
                this.mListItem[i].amount++;

                var obj = this.mDataJson["Shop"];
                obj[this.mListItem[i].index]["amount"].AsInt = this.mListItem[i].amount;
                this.BackupData();
                break;
            }
        }
    }

    public int RandomGiftId()
    {
        // Picks uniformly among all items; the int overload of Random.Range excludes the upper
        // bound.
        return this.mListItem[Random.Range(0, this.mListItem.Count)].id;
    }

	private void BackupData()
	{
		var encryptedStr = BaseUtils.EncryptString(this.mDataJson.ToString());
		// Passing false overwrites the file rather than appending to it.
		StreamWriter writer = new StreamWriter (this.mPathFileConfig, false);
		writer.Write (encryptedStr);
		writer.Close ();
	}
    public class ShopItem
    {
        public int index;
        public int id;
        public string name;
        public int amount;
    }
}
