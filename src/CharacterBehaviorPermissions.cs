/*
 * Serializable set of per-ability switches for a character: crouching, wall jumping and wall
 * clinging start off, and every other ability starts on.
 */
using System;

[Serializable]
public class CharacterBehaviorPermissions
{
	public bool CrouchEnabled;

	public bool WallJumpEnabled;

	public bool WallClingingEnabled;

	public bool JumpEnabled = true;

	public bool JumpDropEnabled = true;

	public bool GlideEnabled = true;

	public bool ShieldEnabled = true;

	public bool PandaRollEnabled = true;

	public bool RunEnabled = true;

	public bool DashEnabled = true;

	public bool JetpackEnabled = true;

	public bool ShootEnabled = true;

	public bool MeleeAttackEnabled = true;
}
