using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// 简单实现动画效果
/// </summary>
public class ImageAnim : MonoBehaviour
{
    /// <summary>
    /// 挂载播放动画图片
    /// </summary>
    public Image image;
    /// <summary>
    /// 动画播放速度
    /// </summary>
    public float playSpeed;
    //动画播放样式
    public AnimPalyStyle playStyle;
    /// <summary>
    /// 定义最大帧率
    /// </summary>
    public int MaxFrame;
    /// <summary>
    /// 是否自动开始动画
    /// </summary>
    public bool autoStart;
    /// <summary>
    ///  是否播放待机动画
    /// </summary>
    public bool player;
    /// <summary>
    /// 存储所有动画Sprite
    /// </summary>
    public Sprite[] m_sprites;
    public Sprite[] m_sprites1;
    /// <summary>
    /// 待机动画延迟
    /// </summary>
    public float delay;
	private int times;
    public bool delayAni;
    public Sprite jump;
	/// <summary>
	/// Cached once, so repeated waits do not allocate a new object each time.
	/// </summary>
	private WaitForSeconds startpagewait = new WaitForSeconds (0.25f);
    private IEnumerator coroutine;
    public bool destroyWhenFinish;
    /// <summary>
    /// When set, a Once run hides the image at its last frame; when cleared the last frame stays.
    /// </summary>
    public bool timeVisible = true;
    WaitForSeconds shortWait;
    WaitForSeconds longWait;
    void Start ()
    {
        shortWait = new WaitForSeconds(playSpeed);
        // Together with the shortWait that comes just before it, the total idle pause equals
        // delay.
        longWait = new WaitForSeconds(delay-playSpeed);
    }

    private void OnEnable()
    {
        // Stops any run left over from before the object was disabled, so two animations never run
        // on the same image.
        StopAnim();
        coroutine = LoadSprites(MaxFrame);
        if (autoStart)
        {            
            StartCoroutine(coroutine);
        }
    }
    /// <summary>
    /// 手动开启动画 放在OnEnable之后调用
    /// </summary>
    public void ManualStart()
    {
        StopAnim();
        // Shows the first frame right away; the coroutine then starts at index 1 in Once mode.
        image.sprite = m_sprites[0];
        image.SetNativeSize();
        StartCoroutine(coroutine = LoadSprites(MaxFrame));
    }

    /// <summary>
    /// Starts a run like ManualStart and calls OnComplete once the delay and every frame are over.
    /// </summary>
    public void Play(System.Action OnComplete = null)
    {
        ManualStart();
        if (OnComplete != null)
        {
            StartCoroutine(WaitComplete(OnComplete));
        }
    }

    IEnumerator WaitComplete(System.Action OnComplete)
    {
        yield return new WaitForSeconds(MaxFrame * playSpeed + delay);
        OnComplete();
    }

    /// <summary>
    /// Shows the given frame, clamped to the sprites there are.
    /// </summary>
    public void Goto(int frame)
    {
        image.sprite = m_sprites[Mathf.Clamp(frame, 0, m_sprites.Length - 1)];
        image.SetNativeSize();
    }

	private bool becamevis = false;

    private void OnDisable()
    {
        StopAllCoroutines();
    }

    //反转图集方便首屏角色动画复用
    public void ReverseSprites()
    {
        Sprite[] tmp = m_sprites;
        m_sprites = m_sprites1;
        m_sprites1 = tmp;
        // After the swap, the frame count follows the new sprite array.
        MaxFrame = m_sprites.Length;
    }

    /// <summary>
    /// 停止动画播放，一般动画使用时需要传入0
    /// </summary>
    public void StopAnim(int index = 0)
    {
        if (coroutine != null) StopCoroutine(coroutine);
        if (index != 0)//不为零 则抛弃掉该对象
        {           
            gameObject.SetActive(false);
        }
    }
    void Update()
    {
            

    }

    IEnumerator LoadSprites(int max)
    {
        // Once mode waits delay seconds before the first frame is shown.
        if (playStyle == AnimPalyStyle.Once)
        {
            yield return new WaitForSeconds (delay);
        }
        int i = 1;//因为0张和立即开用户肯定知道是什么 所有从1开始
        image.color = new Color(1, 1, 1, 1);
        //由0～最大帧 -图集首次展示的动画
        if (playStyle == AnimPalyStyle.Once)
        {
            while (i < m_sprites.Length)
            {
                //真实的播放速度   多久播一帧
                yield return shortWait;
                image.sprite = m_sprites[i];
                image.SetNativeSize();
                // When the last frame is reached, the image is hidden (unless timeVisible is
                // cleared) and, if destroyWhenFinish is set, the object is destroyed.
                if (i == max - 1 && playStyle == AnimPalyStyle.Once && transform.name != "selectlevel")
                {                
                    image.color = new Color(1, 1, 1, timeVisible ? 0 : 1);
                    if (destroyWhenFinish)
                        Destroy(this.gameObject);
                }
                // The object named "selectlevel" switches to looping over the second sprite set
                // after its first frame; the new run takes over from this one.
                if (transform.name == "selectlevel")
                {
                    ReverseSprites();
                    playStyle = AnimPalyStyle.Loop;
                    ManualStart();
                    yield break;
                }              
                i++;
            }           
        }
        //循环播放 间隔时间播放 -待机播放
        i = 0;
        if (playStyle == AnimPalyStyle.Loop)
        {
            while (i < m_sprites.Length)
            {
                //真实的播放速度   多久播一帧
                yield return shortWait;
                image.sprite = m_sprites[i];//在swape精灵中动态修改imag.sprite也可以动态演示精灵动画
                image.SetNativeSize();
                // Setting i to -1 marks the end of a cycle; i++ below then wraps it back to frame
                // 0.
                if (i == max - 1)
                {                  
                    i = -1;
                }
                if (i == -1)
                {
					times++;
					// On every 7th full cycle, if delay is not zero, the loop pauses, and when
					// delayAni is set it plays the jump frame and the stomp effect.
					if (delay != 0 && times % 7 == 0) {
						yield return shortWait;
						if (delayAni) {
							image.sprite = jump;
							image.SetNativeSize ();
							StartCoroutine (CaiTaEffect ());
						}
						yield return longWait;
					}
                }
                i++ ;
            }
        }
        //往复来回播放 -不会间隔播放    角色奔跑动画
        else if (playStyle == AnimPalyStyle.Poop)
        {
            // Plays forward to max-1 and then back down to 0, over and over, until the coroutine
            // is stopped.
            while (true)
            {
                while (i < max)
                {
                    if (i == -1)
                    {
                        i = 0;
                    }
                    //真实的播放速度   多久播一帧
                    yield return shortWait;
                    image.sprite = m_sprites[i];//在swape精灵中动态修改imag.sprite也可以动态演示精灵动画                    
                    i++;
                }
                while (i > -1)
                {
                    if (i == max)
                    {
                        i = max - 1;
                    }
                    //真实的播放速度   多久播一帧
                    yield return shortWait;
                    image.sprite = m_sprites[i];//在swape精灵中动态修改imag.sprite也可以动态演示精灵动画
                    i--;
                }              
            }
        }
    }

    IEnumerator CaiTaEffect()
    {
		GetComponent<RectTransform>().DOLocalMoveY(-738, 0.25f).SetEase(Ease.OutSine);
		yield return startpagewait;
		// Needs m_sprites to hold at least 6 frames, and a sibling named "Eff" that has an
		// ImageAnim.
		image.sprite = m_sprites [5];
		image.SetNativeSize ();
		GetComponent<RectTransform>().DOLocalMoveY(-831, 0.25f).SetEase(Ease.InSine);
		yield return startpagewait;
		transform.parent.Find("Eff").GetComponent<ImageAnim>().ManualStart();
    }

    private void OnBecameVisible()
    {
        // Restarts only when the image was hidden earlier, so the first time it becomes visible it
        // does not start a second time.
        if (becamevis)
        {
            ManualStart();
            becamevis = false;
        }
    }

    //隐藏后
    private void OnBecameInvisible()
    {
        StopAnim();
        becamevis = true;
    }
}
