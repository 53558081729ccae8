public class ItemBullet : Item
{
}
