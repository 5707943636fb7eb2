/// <summary>
/// Bullet kinds with fixed values: simple is 0, cannonball 1.
/// </summary>
public enum EBulletType{
	E_BULLET_TYPE_SIMPLE = 0,
	E_BULLET_TYPE_CANNONBALL = 1
}
