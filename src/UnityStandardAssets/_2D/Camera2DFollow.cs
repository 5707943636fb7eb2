/*
 * Moves this object toward the player at a capped rate on x and y. On the first frame a player
 * exists, it takes the player as target, records the depth gap and detaches from its parent. Each
 * frame it aims at the target plus a facing-side offset and steps toward it. Movement stops while
 * the player is dead.
 */
using UnityEngine;

namespace UnityStandardAssets._2D
{
    public class Camera2DFollow : MonoBehaviour
    {
        public Transform target;
		public float damping = 0.5f;
        public float lookAheadFactor = 3f;
        public float lookAheadReturnSpeed = 0.5f;
        public float lookAheadMoveThreshold = 0.1f;

		public float Speed = 0.5f;

        private float m_OffsetZ;
        private Vector3 m_LastTargetPosition;
        private Vector3 m_CurrentVelocity;
        private Vector3 m_LookAheadPos;
        private Vector3 CameraOffset;
		
		SuperPandaCharacter panda;
        // Use this for initialization
        private void Start()
        {
        }
        // Update is called once per frame
        private void Update()
        {
			if (target == null && PersistentSingleton<GameManager>.Instance.Player) {
					target =  PersistentSingleton<GameManager>.Instance.Player.transform;
					m_LastTargetPosition = target.position;
					// Kept so the aim point stays at the camera's own depth and the z offset is
					// zero.
					m_OffsetZ = (transform.position - target.position).z;
					// Detaching keeps a parent's motion from moving the camera.
					transform.parent = null;
			}
			
			if (target == null){
				return;
			
			}

            if (PersistentSingleton<GameManager>.Instance.Player && PersistentSingleton<GameManager>.Instance.Player.BehaviorState.IsDead) {
				
				return;
			}
			
			float xMoveDelta = (target.position - m_LastTargetPosition).x;
			if(panda == null)
				panda = target.GetComponent<SuperPandaCharacter>();
			if(panda)
				CameraOffset = panda.ToRight() ? new Vector3(1, 1, 0):new Vector3(-1, 1, 0);
            Vector3 aheadTargetPos = target.position + m_LookAheadPos + Vector3.forward * m_OffsetZ + CameraOffset;
			Vector3 movePos = transform.position;	
	
	        float speedX = 0, speedY = 0;
	        Vector3 offset = aheadTargetPos - transform.position;
			float offsetY = aheadTargetPos.y - movePos.y;
			AgentTools.DebugLogTime(			"aheadTargetPos.y = " + aheadTargetPos.y +
				                   "// transform.position.y = " + transform.position.y + 
				                   " /offset.y " + offset.y +
				                   "/ offsetY = " + offsetY);
	        if (offset.x != 0) speedX = offset.x > 0 ? Speed : -Speed;
	        if (offset.y != 0) speedY = offset.y > 0 ? Speed : -Speed;
	        // Speed is a per-second cap: with Speed 0.5, offset 3 gives 0.5, offset 0.2 gives 0.2,
	        // which times deltaTime 0.02 moves only 0.004, so the approach slows near the target.
	        if ((offset.x > 0 && offset.x < speedX) || (offset.x < 0 && offset.x > speedX)) speedX = offset.x;
	        if ((offset.y > 0 && offset.y < speedY) || (offset.y < 0 && offset.y > speedY)) speedY = offset.y;

			AgentTools.DebugLogTime("_speedY = " + speedY);

	        movePos.x = transform.position.x + speedX * Time.deltaTime;
	        movePos.y = transform.position.y + speedY * Time.deltaTime;
	        transform.position = movePos;

			// Baseline for the next frame's horizontal delta.
			m_LastTargetPosition = target.position;
        }
    }
}
