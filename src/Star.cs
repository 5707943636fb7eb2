/*
 * Star pickup: the first CharacterBehavior to touch it adds one star to LevelManager, then the
 * star is raised and handed to LevelManager.StarGetEff, or deactivated when no positive index is
 * found.
 */
using UnityEngine;
using DG.Tweening;
[System.Serializable]
public class Star : MonoBehaviour
{
    protected bool _FirstRespawn;
    protected Vector2 _startPosition;
    private CircleCollider2D collider;

    //防止碰撞的时候出问题
    private bool valid = true;
    /// <summary>
    /// 星星收集的回调函数
    /// </summary>
    /// <param name="collider"></param>
    public virtual void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.GetComponent<CharacterBehavior>() == null || !valid)
        {
            return;
        }

        valid = false;
        FlyAway();
    }
    /// <summary>
    /// 飘走
    /// </summary>
    public void FlyAway()
    {
        DestroySelf();
    }

    /// <summary>
    /// 销毁自身
    /// </summary>
    private void DestroySelf()
    {
        if(collider != null)
            collider.enabled = false;
        LevelManager.Instance.AddStar(1);
        int id = -1;
        // A star named "3" gets index 3; an unparsable name leaves id at 0 and falls back to
        // LevelManager.StarCount.
        int.TryParse(gameObject.name,out id);
        if (id <= 0) id = LevelManager.Instance.StarCount;
        if (id >0) 
        {
            //先移动，后得到位置
            transform.DOMove(transform.position+Vector3.up*2f, 0.3f);
            // The index is passed zero-based, so star 1 maps to 0.
            LevelManager.Instance.StarGetEff((id - 1), transform);
        }else
        {
            gameObject.SetActive(false);
        }
    }

	// Use this for initialization
	void Start () {
        collider = GetComponent<CircleCollider2D>();	
	}
}
