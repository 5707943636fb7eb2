/*
 * Keeps the main camera framing the player's rigidbody inside a small dead zone and inside the
 * level limits. Init must run first: it finds the character, its Rigidbody2D, the main camera and
 * the level limits, then shrinks those limits by half the view size. Until a rigidbody is found,
 * Update does nothing. While the level runs, the camera moves only when the player crosses a
 * dead-zone edge in the direction of travel. During revive it snaps to the player plus the offset
 * saved on the last running frame.
 */
using UnityEngine;

public class CamBox : MonoBehaviour {

	private bool canUpdate;

	private float WidSize=1f;
	/// <summary>
	/// Vertical half-height of the dead zone, used with a further 0.6 margin around the player's
	/// position.
	/// </summary>
	private int HgtSize=2;

	CharacterBehavior character;
	Rigidbody2D rigid;
	Vector3 lastPlayerPos;
	Camera camera;
	
	public void Init()
	{
		character = FindObjectOfType<CharacterBehavior>();
        if (character)
        {
			rigid = character.GetComponent<Rigidbody2D>();
        }

		camera = Camera.main;

		_levelBounds = LevelManager.Instance.Limits;

		GetLevelBounds();
	}

	LevelLimits _levelBounds;
	protected float _xMin;
	protected float _xMax;
	protected float _yMin;
	protected float _yMax;
    /// <summary>
    /// Clamp range for the camera centre, so the view never shows past the limits; e.g.
    /// orthographicSize 5 and aspect 1.6 give a 10 by 16 view, so LeftLimit 0 yields _xMin 8.
    /// </summary>
    protected virtual void GetLevelBounds()
    {        
        // we get the height and width of the camera view
        float cameraHeight = Camera.main.orthographicSize * 2;
        float cameraWidth = cameraHeight * Camera.main.aspect;

        // we set the boundaries
		_xMin = _levelBounds.LeftLimit + cameraWidth / 2;
		_xMax = _levelBounds.RightLimit - cameraWidth / 2;
		_yMin = _levelBounds.BottomLimit + cameraHeight / 2;
		_yMax = _levelBounds.TopLimit - cameraHeight / 2;
    }
	
    private Vector3 playerCamOff;
	
	void Update () {	
	
		if(rigid == null)
			return;

		if(LevelManager.Instance.LevelState != ELevelState.E_LEVEL_S_RUNING)
		{
            if (PersistentSingleton<GameManager>.Instance.Player 
			    && (LevelManager.Instance.LevelState == ELevelState.E_LEVEL_S_REVIVE)) 
            {
				// Reuses the offset saved on the last running frame, so the revived player
				// reappears at the same framing.
				Vector3 desPos = playerCamOff + PersistentSingleton<GameManager>.Instance.Player.transform.position;
				desPos.z=-100f;

				 // if there are any boundaries      
		            // we clamp our x value
				if ((_xMax - _xMin) > 20f) {
					desPos.x = Mathf.Clamp (desPos.x, _xMin, _xMax);
				}
				 // if there are any boundaries        
		            // we clamp our y value
				if ((_yMax - _yMin) > 15f ) {
					desPos.y = Mathf.Clamp (desPos.y, _yMin, _yMax);
				}
				camera.transform.position = desPos;
			}
			return;
		}
		
		
        float camPosY = camera.transform.position.y;
        float camPosX = camera.transform.position.x; 
		// The direction of this combined speed decides which dead-zone edge is tested, so a still
		// player never moves the camera.
		Vector2 playerSpeed = rigid.velocity + character.RelativeSpeed;
		
		if(playerSpeed.y > 0f)
		{
			// E.g. camera y 10, HgtSize 2, player y 11.5 rising: 12.1 > 12, so the camera moves to
			// y 10.1.
			if(rigid.transform.position.y + 0.6f > camera.transform.position.y + HgtSize)
				camPosY = rigid.transform.position.y+0.6f - HgtSize;
		}
		if(playerSpeed.y < 0f)
		{
			if(rigid.transform.position.y - 0.6f < camera.transform.position.y - HgtSize)
				camPosY = rigid.transform.position.y-0.6f + HgtSize;
		}
		
		if(playerSpeed.x < 0f)
		{
			if(rigid.transform.position.x < camera.transform.position.x - WidSize)
				camPosX = rigid.transform.position.x + WidSize;
		}
		
		if(playerSpeed.x > 0f)
		{
			if(rigid.transform.position.x > camera.transform.position.x + WidSize)
				camPosX = rigid.transform.position.x - WidSize;
		}
		
        // if there are any boundaries      
            // we clamp our x value
		if ((_xMax - _xMin) > 20f) {
			camPosX = Mathf.Clamp (camPosX, _xMin, _xMax);
		}
        // if there are any boundaries        
            // we clamp our y value
		if ((_yMax - _yMin) > 15f ) {
			camPosY = Mathf.Clamp (camPosY, _yMin, _yMax);
		}
        
		// Depth is forced to -100 every frame, whatever z the camera had before.
		camera.transform.position = new Vector3(camPosX, camPosY, -100f);
		// Saved for the revive branch above.
		playerCamOff = camera.transform.position - rigid.transform.position;
	}
}
