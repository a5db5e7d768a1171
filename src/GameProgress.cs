using UnityEngine;

/// <summary>
/// The saved progress of each location, and the gifts given to the inventory.
/// </summary>
public class GameProgress : SingletonSimple<GameProgress>
{
    private const string c_locationProgressKey = "GameProgress.Location";

    public int GetLocationProgress(int locationIndex)
    {
        return PlayerPrefs.GetInt(c_locationProgressKey + locationIndex, 0);
    }

    public void AddGifts(string source, GiftItem[] gifts)
    {
        foreach (GiftItem gift in gifts)
        {
            gift.Item.Count += gift.Count;
            Debug.LogFormat("Gift from {0}: {1} x{2}", source, gift.Item.Id, gift.Count);
        }
    }
}
