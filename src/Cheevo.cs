/// <summary>
/// One achievement: what it asks, how far it goes and the coins it pays.
/// </summary>
public class Cheevo
{
    public int id;
    public string title;
    public string description;
    public int goal;
    public int coins;
    public int group;

    public Cheevo(int id, string title, string description, int goal, int coins, int group)
    {
        this.id = id;
        this.title = title;
        this.description = description;
        this.goal = goal;
        this.coins = coins;
        this.group = group;
    }
}
