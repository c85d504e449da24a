/// <summary>
/// Anything that can attack an entity, as Gun and Stick do.
/// </summary>
public interface IWeapon
{
	void Attack(Entity entity);
}
