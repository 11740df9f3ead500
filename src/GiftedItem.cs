/// <summary>
/// A type with no members of its own.
/// </summary>
public class GiftedItem
{
}
