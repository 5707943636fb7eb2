/// <summary>
/// Values 0 to 4 are explicit, so inserting members cannot shift them.
/// </summary>
public enum RoleType{
	//普通角色
	E_ROLE_NOMAIL = 0,
	//加速角色
	E_ROLE_ROLL = 1,
	//悬浮
	E_ROLE_GLIDE = 2,
	//护盾
	E_ROLE_SHIELD = 3,
	//下落
	E_ROLE_DROP = 4,
}
