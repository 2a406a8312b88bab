/// <summary>
/// Holds one item's fixed data: id, a full and a short name, two description texts and a price, all
/// set by the constructor.
/// </summary>
public class Item {
    public int id;
    public string name;
    public string shortname;
    public string intro;
    public string intro_add;
    public int price;

    public Item(int id, string name, string shortname, string intro, string intro_add, int price) {
        this.id = id;
        this.name = name;
        this.shortname = shortname;
        this.intro = intro;
        this.intro_add = intro_add;
        this.price = price;
    }
}
