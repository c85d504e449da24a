/// <summary>
/// Names three actions: none, walking and attacking.
/// </summary>
public enum NPCAction
{
	None,
	Walking,
	Attacking
}
