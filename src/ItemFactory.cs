/// <summary>
/// Items 1 to 6, indexed by id. Equipped, item n shields the player once from the trap of
/// TrapType n-1 and is spent doing so; item 1 is also spent to revive on the dying screen.
/// </summary>
public static class ItemFactory {
    static Item[] items;

    public static void CreateItems() {
        items = new Item[] {
            null,
            new Item ( 1 , "Revive Heart" , "Revive" , "Revive once where you fell." , "Equipped: blocks one death trap, and is used up." , 300 ),
            new Item ( 2 , "Ice Shield" , "Ice" , "Blocks one freeze trap." , "Works while equipped, and is used up." , 80 ),
            new Item ( 3 , "Mist Lantern" , "Lantern" , "Blocks one mist trap." , "Works while equipped, and is used up." , 50 ),
            new Item ( 4 , "Steady Boots" , "Boots" , "Blocks one speed trap." , "Works while equipped, and is used up." , 100 ),
            new Item ( 5 , "Front Anchor" , "Anchor" , "Blocks one forward push trap." , "Works while equipped, and is used up." , 120 ),
            new Item ( 6 , "Back Anchor" , "Brake" , "Blocks one backward push trap." , "Works while equipped, and is used up." , 120 )
        };
    }

    public static Item GetItem(int id) {
        return items[id];
    }
}
