public class EndScreen
{
	// Consecutive from experimentInSlotEnded0: one per experiment slot.
	public enum NotificationType
	{
		experimentInSlotEnded0,
		experimentInSlotEnded1,
		experimentInSlotEnded2
	}
}
