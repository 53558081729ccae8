public class ItemLife : Item
{
}
