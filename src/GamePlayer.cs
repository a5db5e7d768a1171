/// <summary>
/// Reads the count of the inventory item whose Id is Lives.
/// </summary>
public class GamePlayer : SingletonSimple<GamePlayer>
{
    public int GetLivesCount()
    {
        return Inventory.Instance.AllItems.Find(i => i.Id == InventoryItemId.Lives).Count;
    }
}
