public class ItemStar : Item
{
}
