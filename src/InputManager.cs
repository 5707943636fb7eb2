/*
 * Reads cross-platform input each frame and forwards it to the player character held by
 * GameManager as horizontal and vertical moves, jump start and stop, and skill down and up. Start
 * caches that character and its AgentController in static fields, and Update re-reads them from
 * GameManager whenever the cached player is missing. Update stops early, in order, for
 * controlDelay, no player, pause, showMaster (which also zeroes horizontal move) and CanMove being
 * false. The Guide methods make the same character calls without input and need a cached player.
 */
using UnityEngine;
using UnitySampleAssets.CrossPlatformInput;

public class InputManager : PersistentSingleton<InputManager>
{
	public bool InDialogueZone;
	protected static CharacterBehavior _player;
	protected static AgentController _controller;
	public bool controlDelay = false;

	protected virtual void Start()
	{
		InDialogueZone = false;
		if (PersistentSingleton<GameManager>.Instance.Player != null)
		{
			_player = PersistentSingleton<GameManager>.Instance.Player;
			if (PersistentSingleton<GameManager>.Instance.Player.GetComponent<AgentController>() != null)
			{
				_controller = PersistentSingleton<GameManager>.Instance.Player.GetComponent<AgentController>();
			}
		}
	}

	// Update is called once per frame
	protected virtual void Update()
	{
		if (controlDelay)
		{
			return;
		}
		// While the level is not running the player is cleared and then re-fetched below in the
		// same frame, so a swapped player is picked up.
		if (_player && LevelManager.Instance.LevelState != ELevelState.E_LEVEL_S_RUNING)
		{
			_player = null;
		}

		if (_player == null)
		{
			if (PersistentSingleton<GameManager>.Instance.Player != null)
			{
				if (PersistentSingleton<GameManager>.Instance.Player.GetComponent<CharacterBehavior>() != null)
				{
					_player = PersistentSingleton<GameManager>.Instance.Player;
				}
				// Assigned even when the CharacterBehavior check fails, and may be null if the
				// object has no AgentController.
				_controller = PersistentSingleton<GameManager>.Instance.Player.GetComponent<AgentController>();
			}
			else
			{
				return;
			}
		}

		if (PersistentSingleton<GameManager>.Instance.Paused)
		{
			return;
		}

		if (LevelManager.Instance.showMaster)
		{
			_player.SetHorizontalMove(0.0F);
			return;
		}

		if (
			_player.BehaviorState.InDialogueZone && _player.BehaviorState.CurrentDialogueZone != null
			&& _player.BehaviorState.IsDead == false
			&& _controller.State.IsGrounded
			&& _player.BehaviorState.Dashing == false
			&& CrossPlatformInputManager.GetButtonDown("Jump")
		)
		{
		}

		if (PersistentSingleton<GameManager>.Instance.CanMove == false)
		{
			return;
		}



		_player.SetHorizontalMove(CrossPlatformInputManager.GetAxis("Horizontal"));
		_player.SetVerticalMove(CrossPlatformInputManager.GetAxis("Vertical"));


		// Jump is not started while inside a dialogue zone.
		if (CrossPlatformInputManager.GetButtonDown("Jump") && _player.BehaviorState.InDialogueZone == false)
		{
			_player.JumpStart();
		}

		if (CrossPlatformInputManager.GetButtonUp("Jump"))
		{
			_player.JumpStop();
		}

		if (CrossPlatformInputManager.GetButtonDown("Fire"))
		{
			LevelManager.Instance.TutorialSkill = false;
			_player.SkillInputDown();
		}
		// Holding Fire with the glide role calls SkillInputDown every frame until Glideing is
		// true, so on the press frame it is called twice.
		if (CrossPlatformInputManager.GetButton("Fire") && PersistentSingleton<GameManager>.Instance.CurrentPlayerIndex == RoleType.E_ROLE_GLIDE && _player.BehaviorState.Glideing == false)
		{
			LevelManager.Instance.TutorialSkill = false;
			_player.SkillInputDown();
		}
		if (CrossPlatformInputManager.GetButtonUp("Fire"))
		{
			_player.SkillInputUp();
		}
	}

	public void GuideJump()
	{
		_player.JumpStart();
	}

	public void GuideSkill()
	{
		_player.SkillInputDown();
		_player.UnFreezePlayer();
	}

	public void GuideSkillUp()
	{
		_player.SkillInputUp();
		LevelManager.Instance.GuideState = 1000;
	}

	public void GuideMove()
	{
		_player.SkillInputDown();
		_player.SetHorizontalMove(3.0f);
	}
}
